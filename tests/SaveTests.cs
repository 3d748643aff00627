/*
 * Wins the first level after taking the GetCoins reward, then quits through the taps 2, 8 and 6.
 * It then starts again with keepSave set and checks what comes back: no first install, 500 gold,
 * level 1 unlocked, stars and a mission on level 0, the gift index and time, and music off.
 */
using UnityEngine;
using Xunit;

public class SaveTests
{
    [Fact]
    public void QuitSavesWhatWasEarnedAndARestartReadsItBack()
    {
        Play.Start();
        Play.ToSelectPlane();
        Play.Tap("GetCoins");
        Play.Tap("Confirm");
        Play.Tap("Confirm", 2);
        Play.Tap("Start");
        UIManager.scoreTemp = 9000;
        UIManager.goldsTemp = 300;
        UIManager.UIManagerScript.BossDead();
        Play.Wait(6);
        Play.Tap("Return", 2);
        Play.Tap("2");
        Play.Tap("8");
        Play.Tap("6");
        Assert.True(Application.quitting);

        Play.Start(keepSave: true);
        Assert.Equal(0, UIManager.intFirstInstall);
        Assert.Equal(500, (int)UIManager.golds);
        Assert.Equal(1, UIManager.levelUnlock[1]);
        Assert.Equal(3, UIManager.LevelStars[0]);
        Assert.Equal(1, UIManager.LevelMissionList[0, 1]);
        Assert.Equal(1, UIManager.getGiftIndex);
        Assert.InRange(UIManager.giftTime, 1, 59);
        Assert.False(UIManager.playMusic);
        Assert.False(UIManager.UIManagerScript.audio.isPlaying);
    }
}
