/*
 * Drives the game through the Play helper to check how a level ends. A boss kill leads to the win
 * screen, with its totals, stars, missions, unlocks and saved progress. Losing the last life leads
 * to the fail screen and its revive, restart, return and upgrade paths. Each test starts with
 * Play.Start, reaches a running level, then sets the static UIManager and PCManager fields that
 * the run would have filled. LoseLastLife is used by every fail test and needs a level already
 * running.
 */
using UnityEngine;
using Xunit;

public class ResultTests
{
    /// <summary>
    /// Stands in for the level: the player's plane is hit down to 0 health on its last life.
    /// </summary>
    static void LoseLastLife()
    {
        // Life goes to 1 before blood goes to 0, so this hit costs the last life, and the 1.5
        // second wait gives the game frames in which to react.
        PCManager.life = 1;
        PCManager.blood = 0;
        Play.Wait(1.5f);
    }

    [Fact]
    public void WinningCountsUpUnlocksTheNextLevelAndGoesOn()
    {
        Play.Start();
        Play.ToGameRun();
        UIManager.scoreTemp = 9000;
        UIManager.goldsTemp = 300;
        UIManager.MaxComboPoint = 1200;
        UIManager.enemyNum[0] = 5;
        // The totals are set before BossDead because the win screen shows them. After six seconds
        // the labels show the final numbers and the win sound has stopped.
        UIManager.UIManagerScript.BossDead();
        Play.Wait(6);
        Assert.Equal(UIManager.UISTATE.GameWin, Play.State);
        Assert.Equal(1, UIManager.levelUnlock[1]);
        Assert.Equal(300, (int)UIManager.golds);
        Assert.Equal(3, UIManager.LevelStars[0]);
        Assert.NotNull(Play.Find("Star2"));
        Assert.Equal("9000", Play.Label("CurScore"));
        Assert.Equal("300", Play.Label("Gold"));
        Assert.Equal("5", Play.Label("Enemy0"));
        Assert.False(Play.Find("GameWin(Clone)").GetComponent<AudioSource>().isPlaying);
        // The unlock must also reach PlayerPrefs under levelUnlock1, so that a later start can
        // read it back.
        Assert.Equal(1, PlayerPrefs.GetInt("levelUnlock1"));
        Play.Tap("Next");
        Assert.Equal(UIManager.UISTATE.SelectPlane, Play.State);
        Assert.Null(Play.Find("GameRun(Clone)"));
        Play.Tap("Confirm");
        Assert.Equal(1, UIManager.curLevelID);
    }

    [Fact]
    public void WinMissionsAndStarsKeepTheBestAndOpenHarderModes()
    {
        Play.Start();
        // Unlocking eight levels makes ToGameRun start level 7, which already has three stars
        // here.
        Play.UnlockLevels(8);
        UIManager.LevelStars[7] = 3;
        UIManager.FacilityValue = 2;
        UIManager.gameFacilityValue = 2;
        Play.ToGameRun();
        Assert.Equal(7, UIManager.curLevelID);
        UIManager.scoreTemp = 7000;
        UIManager.MaxComboPoint = 2000;
        UIManager.HurtNumber = 0;
        // With a score of 7000, a combo of 2000 and no hits taken, the win raises FacilityValue
        // from 2 to 3 and keeps the three stars. Of the four missions, it sets only mission 1.
        UIManager.UIManagerScript.BossDead();
        Play.Wait(1);
        Assert.Equal(3, UIManager.FacilityValue);
        Assert.Equal(3, UIManager.LevelStars[7]);
        Assert.Equal(0, UIManager.LevelMissionList[7, 0]);
        Assert.Equal(1, UIManager.LevelMissionList[7, 1]);
        Assert.Equal(0, UIManager.LevelMissionList[7, 2]);
        Assert.Equal(0, UIManager.LevelMissionList[7, 3]);
        Play.Tap("Return", 2);
        Assert.Equal(UIManager.UISTATE.MainMenu, Play.State);
        Assert.Equal(1, UIManager.levelUnlock[8]);
        Play.ToSelectLevels();
        // PreLevel steps back to level 7 so that the same level is replayed in Hard mode, where
        // the win fills missions 2 and 3.
        Play.Tap("PreLevel");
        Play.Tap("Hard");
        Play.Tap("Confirm", 2);
        Play.Tap("Start");
        UIManager.scoreTemp = 7000;
        UIManager.UIManagerScript.BossDead();
        Play.Wait(1);
        Assert.Equal(1, UIManager.LevelMissionList[7, 2]);
        Assert.Equal(1, UIManager.LevelMissionList[7, 3]);
    }

    [Fact]
    public void OnlyTheLastLifeOpensTheFailScreen()
    {
        Play.Start();
        Play.ToGameRun();
        // With the starting lives, emptying blood costs one life: life drops to 1, blood refills
        // to 30 and the run goes on.
        PCManager.blood = 0;
        Play.Wait(0.5f);
        Assert.Equal(1, (int)PCManager.life);
        Assert.Equal(30, (int)PCManager.blood);
        Assert.Equal(UIManager.UISTATE.GameRun, Play.State);
        LoseLastLife();
        Assert.Equal(UIManager.UISTATE.GameFail, Play.State);
        Assert.Equal(PCManager.PCSTATE.dead, PCManager.PCManagerScript.pcState);
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void ReviveWithDiamondsPlaysOn()
    {
        Play.Start();
        UIManager.Diamonds = 25;
        Play.ToGameRun();
        LoseLastLife();
        // Reviving with 25 diamonds costs 20 and leaves 5. It brings life from 1 to 2, restores
        // full blood at normal speed and sets achievement 3.
        Play.Tap("Resurgence");
        Assert.Equal(5, (int)UIManager.Diamonds);
        Assert.Equal(UIManager.UISTATE.GameRun, Play.State);
        Assert.Null(Play.Find("GameFail(Clone)"));
        Assert.Equal(2, (int)PCManager.life);
        Assert.Equal(30, (int)PCManager.blood);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(1, UIManager.achievement[3]);
    }

    [Fact]
    public void ReviveThroughTheStore()
    {
        Play.Start();
        Play.ToGameRun();
        LoseLastLife();
        // Without enough diamonds, the revive asks the store for item 1. A Negative reply keeps
        // the fail screen open with its countdown running, and when the countdown ends, plane
        // selection opens by itself.
        Play.Tap("Resurgence");
        Assert.Contains("PaymentUnityDemo.Buy 1 -> ResurgenceMessage: Negative", Debug.lines);
        int timer = int.Parse(Play.Label("Timer"));
        Play.Wait(2);
        Assert.Equal(UIManager.UISTATE.GameFail, Play.State);
        Assert.True(int.Parse(Play.Label("Timer")) < timer);
        Play.Wait(10);
        Assert.Equal(UIManager.UISTATE.SelectPlane, Play.State);
        Play.Tap("Confirm");
        Play.Tap("Confirm", 2);
        Play.Tap("Start");
        LoseLastLife();
        // A Positive reply completes the revive, leaving 10 diamonds and time running again.
        PaymentUnityDemo.AnswerForTests = "Positive";
        Play.Tap("Resurgence");
        Assert.Equal(10, (int)UIManager.Diamonds);
        Assert.Equal(UIManager.UISTATE.GameRun, Play.State);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void FailRestartGoesToPlaneSelectionAndReturnToTheMainMenu()
    {
        Play.Start();
        Play.ToGameRun();
        LoseLastLife();
        // Restart leads to plane selection with time unfrozen and the HintArrowsR hint shown. The
        // same hint appears when plane selection is reached from the main menu after Return.
        Play.Tap("Restart");
        Assert.Equal(UIManager.UISTATE.SelectPlane, Play.State);
        Assert.Null(Play.Find("GameRun(Clone)"));
        Assert.Equal(1f, Time.timeScale);
        Assert.NotNull(Play.Find("HintArrowsR"));
        Play.Tap("Confirm");
        Play.Tap("Confirm", 2);
        Play.Tap("Start");
        LoseLastLife();
        Play.Tap("Return");
        Assert.Equal(UIManager.UISTATE.MainMenu, Play.State);
        Play.ToSelectPlane();
        Assert.Equal(UIManager.UISTATE.SelectPlane, Play.State);
        Assert.NotNull(Play.Find("HintArrowsR"));
    }

    [Fact]
    public void FailUpgradeOpensTheUpgradePanelAndComesBack()
    {
        Play.Start();
        UIManager.golds = 3000;
        Play.ToGameRun();
        LoseLastLife();
        // With 3000 gold the prompt reads 5. After one attack upgrade it reads 4, so the label is
        // recounted when Return1 brings the fail screen back.
        Assert.Equal("5", Play.Label("UpPromptDotLabel"));
        Play.Tap("Up");
        Assert.Equal(UIManager.UISTATE.SelectPlane, Play.State);
        Assert.Equal("UpAtt", UIManager.UIFocus);
        Assert.Null(Play.Find("SelectPlanes"));
        Assert.False(UIManager.UIManagerScript.curGiftObj);
        Play.Tap("UpCommon1");
        Assert.Equal(1, PCManager.PCManagerScript.pc[0].fireAtt);
        Play.Tap("Return1");
        Assert.Equal(UIManager.UISTATE.GameFail, Play.State);
        Assert.Equal("4", Play.Label("UpPromptDotLabel"));
    }

    [Fact]
    public void EndlessFailEntersTheTimeIntoTheRanks()
    {
        Play.Start();
        Play.UnlockLevels(9);
        Play.ToGameRun();
        UIManager.EndlessRank = new int[] { 50, 40, 30, 20 };
        LoseLastLife();
        // The start time is moved back 45 seconds only after the fail screen opens, so the run
        // time is taken when Restart is tapped. The value 45 enters the descending ranks between
        // 50 and 40 and pushes 20 off the end, and index 1 is saved as EndlessRank1.
        UIManager.GameRunStartTime = Time.time - 45;
        Play.Tap("Restart");
        Assert.Equal(new[] { 50, 45, 40, 30 }, UIManager.EndlessRank);
        Assert.Equal(45, PlayerPrefs.GetInt("EndlessRank1"));
    }
}
