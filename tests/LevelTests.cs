/*
 * Covers level selection: which level it opens on, mission texts and dots, stars, the browsing
 * arrows, endless-rank times, difficulty locks, going back, and what loading offers or does past
 * the last level. Progress is written straight into UIManager's static arrays after Play.Start and
 * before the screen opens, so the screen is built from it.
 */
using UnityEngine;
using Xunit;

public class LevelTests
{
    [Fact]
    public void LevelSelectionShowsMissionsStarsAndBrowses()
    {
        Play.Start();
        Play.UnlockLevels(2);
        UIManager.LevelStars[0] = 2;
        UIManager.LevelMissionList[0, 1] = 1;
        Play.ToSelectLevels();
        // With levels 0 and 1 unlocked the screen opens on index 1, the highest unlocked; 9 and 10
        // unlocked give 8 and 9 in the later tests.
        Assert.Equal(1, UIManager.curLevelID);
        Assert.Equal("Cleared without damage", Play.Label("Mission1"));
        Play.Tap("PreLevel");
        Assert.Equal(0, UIManager.curLevelID);
        Assert.Equal("Stage Mission", Play.Label("LevelName"));
        Assert.Equal("Score more than 8000", Play.Label("Mission1"));
        // Dot 1 is lit because LevelMissionList[0, 1] was set to 1; dot 0 stays dark.
        Assert.Equal("lightPoint", Play.Find("MissionDot1").GetComponent<UISprite>().spriteName);
        Assert.Equal("blackPoint", Play.Find("MissionDot0").GetComponent<UISprite>().spriteName);
        Assert.Equal("lightPoint", Play.Find("Point0").GetComponent<UISprite>().spriteName);
        // LevelStars[0] = 2 shows Star1 and hides Star2.
        Assert.NotNull(Play.Find("Star1"));
        Assert.Null(Play.Find("Star2"));
        // The first level has no PreLevel arrow.
        Assert.Null(Play.Find("PreLevel"));
        Play.Tap("NextLevel");
        Play.Tap("NextLevel");
        Assert.Equal(2, UIManager.curLevelID);
        // Level 2 can be browsed but was never unlocked, so Confirm is hidden.
        Assert.Null(Play.Find("Confirm"));
    }

    [Fact]
    public void EndlessLevelShowsTheRanks()
    {
        Play.Start();
        Play.UnlockLevels(9);
        UIManager.EndlessRank[0] = 3725;
        UIManager.EndlessRank[1] = 216000;
        Play.ToSelectLevels();
        Assert.Equal(8, UIManager.curLevelID);
        Assert.Equal("Endless Rank", Play.Label("LevelName"));
        // 3725 s is 1 h 2 min 5 s (3600 + 120 + 5).
        Assert.Equal("NO.1   01:02:05", Play.Label("Mission0").Trim());
        // 216000 s is 60 h, shown as 59:59:59, the largest value the format shows.
        Assert.Equal("NO.2   59:59:59", Play.Label("Mission1").Trim());
        // The endless level has no difficulty group and no next arrow.
        Assert.Null(Play.Find("GameFacility"));
        Assert.Null(Play.Find("NextLevel"));
    }

    [Fact]
    public void HarderDifficultiesOpenOnlyOnceUnlocked()
    {
        Play.Start();
        Play.ToSelectLevels();
        Play.Tap("Normal");
        // The default FacilityValue keeps Normal closed: the value stays 1 and a message names the
        // unlock condition.
        Assert.Equal(1, UIManager.gameFacilityValue);
        Assert.Equal("Open after simple mode stage 8 cleared", Play.Label("Message(Clone)"));
        UIManager.FacilityValue = 2;
        Play.Tap("Normal");
        Assert.Equal(2, UIManager.gameFacilityValue);
        Assert.Equal("Light", Play.Find("Facility1").GetComponent<UISprite>().spriteName);
        Assert.Equal("Dark", Play.Find("Facility0").GetComponent<UISprite>().spriteName);
        Play.Tap("Hard");
        // FacilityValue 2 opens Normal only, so Hard is refused and the value stays 2.
        Assert.Equal(2, UIManager.gameFacilityValue);
        UIManager.FacilityValue = 3;
        Play.Tap("Hard");
        Assert.Equal("Light", Play.Find("Facility2").GetComponent<UISprite>().spriteName);
        Assert.Equal("Dark", Play.Find("Facility1").GetComponent<UISprite>().spriteName);
        Play.Tap("Easy");
        Assert.Equal(1, UIManager.gameFacilityValue);
        // After two seconds no message object remains.
        Play.Wait(2);
        Assert.Null(Play.Find("Message(Clone)"));
    }

    [Fact]
    public void ReturnAndEscapeGoBackToPlaneSelection()
    {
        Play.Start();
        Play.ToSelectLevels();
        Play.Tap("Return");
        Assert.Equal(UIManager.UISTATE.SelectPlane, Play.State);
        Assert.Null(Play.Find("SelectLevels(Clone)"));
        Assert.NotNull(Play.Find("SelectPlane(Clone)"));
        Assert.True(UIManager.uiAnimaObj.activeSelf);
        Play.Tap("Confirm");
        Assert.Equal(UIManager.UISTATE.SelectLevels, Play.State);
        // Releasing Escape does what Return does.
        Engine.ReleaseKey(KeyCode.Escape);
        Play.Wait(1);
        Assert.Equal(UIManager.UISTATE.SelectPlane, Play.State);
        Assert.NotNull(Play.Find("HintArrowsR"));
    }

    [Fact]
    public void LoadingOffersTheLastPlaneFromLevelThreeOn()
    {
        Play.Start();
        Play.UnlockLevels(4);
        Play.ToSelectLevels();
        // Two seconds into loading, level index 3 offers the last plane but not the gift.
        Play.Tap("Confirm", 2);
        Assert.NotNull(Play.Find("PlaneOffer"));
        Assert.Null(Play.Find("GiftOffer"));
        // The default Negative payment answer leaves plane 3 locked.
        Play.Tap("Buy");
        Assert.Equal(0, UIManager.planeUnlock[3]);
        PaymentUnityDemo.AnswerForTests = "Positive";
        Play.Tap("Buy");
        Assert.Contains("PaymentUnityDemo.Buy 11 -> BuyPlaneLast: Positive", Debug.lines);
        Assert.Equal(1, UIManager.planeUnlock[3]);
        Assert.Equal(3, PCManager.PCManagerScript.currentPC);
        // Once plane 3 is bought and made current, the gift offer shows instead.
        Assert.NotNull(Play.Find("GiftOffer"));
        Play.Tap("Start");
        Assert.Equal(UIManager.UISTATE.GameRun, Play.State);
    }

    [Fact]
    public void PastTheLastLevelLoadingReturnsToTheMainMenu()
    {
        Play.Start();
        Play.UnlockLevels(10);
        Play.ToSelectLevels();
        Assert.Equal(9, UIManager.curLevelID);
        Play.Tap("Confirm", 2);
        // Past the last level the loader logs a null level, and Start leads back to the main menu
        // with time running and the menu animation object shown.
        Assert.Contains("load level Null", Debug.lines);
        Play.Tap("Start");
        Assert.Equal(UIManager.UISTATE.MainMenu, Play.State);
        Assert.Equal(1f, Time.timeScale);
        Assert.True(UIManager.uiAnimaObj.activeSelf);
    }
}
