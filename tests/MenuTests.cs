/*
 * Checks the main menu after a fresh start: music, the settings group with its sound toggle, the
 * buttons that only call the payment SDK, the achievements panel, the timed move to plane
 * selection, and the path through level selection and loading into the HUD.
 */
using UnityEngine;
using Xunit;

public class MenuTests
{
    [Fact]
    public void StartsAtTheMainMenu()
    {
        Play.Start();
        Assert.Equal(UIManager.UISTATE.MainMenu, Play.State);
        Assert.NotNull(Play.Find("1"));
        // After a first start intFirstInstall reads 1.
        Assert.Equal(1, UIManager.intFirstInstall);
        Assert.True(UIManager.UIManagerScript.audio.isPlaying);
    }

    [Fact]
    public void SettingsGroupTurnsTheSoundOffAndOn()
    {
        Play.Start();
        // Button 8 lives in the settings group, which button 2 opens and closes.
        Assert.Null(Play.Find("8"));
        Play.Tap("2");
        Play.Tap("8");
        Assert.False(UIManager.playMusic);
        Assert.False(UIManager.UIManagerScript.audio.isPlaying);
        // VoideSlash marks the sound as off and goes away when the sound comes back.
        Assert.NotNull(Play.Find("VoideSlash"));
        Play.Tap("8");
        Assert.True(UIManager.playMusic);
        Assert.True(UIManager.UIManagerScript.audio.isPlaying);
        Assert.Null(Play.Find("VoideSlash"));
        Play.Tap("2");
        Assert.Null(Play.Find("8"));
    }

    [Fact]
    public void ShareMoreGamesRateAndGiftAdReachTheSdk()
    {
        Play.Start();
        // Each of these taps only logs its SDK call, and none of them leaves the main menu.
        foreach (string button in new[] { "4", "5", "9", "Gift" })
        {
            Play.Tap(button);
        }
        Assert.Contains("PaymentUnityDemo.Share", Debug.lines);
        Assert.Contains("PaymentUnityDemo.MoreGame", Debug.lines);
        Assert.Contains("PaymentUnityDemo.SetRate", Debug.lines);
        Assert.Contains("PaymentUnityDemo.GameGiftAD", Debug.lines);
        Assert.Equal(UIManager.UISTATE.MainMenu, Play.State);
    }

    [Fact]
    public void AchievementsPanelOpensAndReturns()
    {
        Play.Start();
        Play.Tap("3");
        Assert.Equal(UIManager.UISTATE.GameAchievement, Play.State);
        Assert.Null(Play.Find("1"));
        Play.Tap("Return");
        Assert.Equal(UIManager.UISTATE.MainMenu, Play.State);
        Assert.Null(Play.Find("GameAchievement(Clone)"));
        // Tapping 1 and waiting 5 s shows the menu still works after the panel closes.
        Play.Tap("1", 5);
        Assert.Equal(UIManager.UISTATE.SelectPlane, Play.State);
    }

    [Fact]
    public void StartButtonOpensPlaneSelectionWithTheGift()
    {
        Play.Start();
        // Two seconds after tapping 1 the menu is still up; by five the plane screen has replaced
        // it, which is why ToSelectPlane waits 5 s.
        Play.Tap("1", 2);
        Assert.Equal(UIManager.UISTATE.MainMenu, Play.State);
        Play.Wait(3);
        Assert.Equal(UIManager.UISTATE.SelectPlane, Play.State);
        Assert.Null(Play.Find("MainMenu(Clone)"));
        // The gift object exists once the planes show, and isClickButton is cleared for the next
        // tap.
        Assert.True(UIManager.UIManagerScript.curGiftObj);
        Assert.False(UIManager.isClickButton);
    }

    [Fact]
    public void ConfirmLoadingAndStartReachTheHud()
    {
        Play.Start();
        Play.ToSelectLevels();
        Assert.Equal(UIManager.UISTATE.SelectLevels, Play.State);
        // Half a second after Confirm the loading state is on, but Start is not yet shown.
        Play.Tap("Confirm", 0.5f);
        Assert.Equal(UIManager.UISTATE.Loading, Play.State);
        Assert.Null(Play.Find("Start"));
        Play.Wait(1.5f);
        // Loading holds the game at timeScale 0 until Start, which sets it back to 1 and clears
        // the gift object.
        Assert.Equal(0f, Time.timeScale);
        Play.Tap("Start");
        Assert.Equal(UIManager.UISTATE.GameRun, Play.State);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(UIManager.UIManagerScript.curGiftObj);
        // A fresh save starts the HUD with 2 lives and 3 of each skill.
        Assert.Equal("2", Play.Label("Life"));
        Assert.Equal("3", Play.Label("SkillNum01"));
        Assert.Equal("3", Play.Label("SkillNum02"));
    }
}
