using UnityEngine;
using Xunit;

public class SaveTests
{
    [Fact]
    public void ProgressIsKeptAcrossARestart()
    {
        Play.Start();
        UIManager.golds = 45000;
        Play.ToSelectPlane();
        Play.Tap("HintArrowsR");
        Play.Tap("Buy");
        Play.Tap("GetCoins");
        UIManager.levelUnlock[1] = 1;
        UIManager.LevelMissionList[0, 2] = 1;
        UIManager.EndlessRank[0] = 77;
        UIManager.playMusic = false;
        UIManager.UIManagerScript.SaveData();

        Play.Start(keepSave: true);
        Assert.Equal(0, UIManager.intFirstInstall);
        Assert.Equal(200, (int)UIManager.golds);
        Assert.Equal(1, UIManager.planeUnlock[1]);
        Assert.Equal(1, UIManager.levelUnlock[1]);
        Assert.Equal(1, UIManager.LevelMissionList[0, 2]);
        Assert.Equal(77, UIManager.EndlessRank[0]);
        Assert.Equal(1, UIManager.getGiftIndex);
        Assert.InRange(UIManager.giftTime, 55, 60);
        Assert.False(UIManager.playMusic);
        Assert.False(UIManager.UIManagerScript.audio.isPlaying);
    }
}
