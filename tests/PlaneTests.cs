/*
 * Exercises the plane-selection screen: browsing the four planes, buying with gold or diamonds,
 * falling back to the payment SDK when money is short, the beginner gift, the upgrade panel, and
 * the exits to the menu, level selection and shop. Purchases and upgrades are checked in
 * UIManager's statics, the PCManager plane records and PlayerPrefs. Payment answers come from
 * PaymentUnityDemo.AnswerForTests, which Play.Start sets to Negative.
 */
using UnityEngine;
using Xunit;

public class PlaneTests
{
    [Fact]
    public void ArrowsBrowseThePlanes()
    {
        Play.Start();
        Play.ToSelectPlane();
        // Plane 0 has no left arrow.
        Assert.Null(Play.Find("HintArrowsL"));
        Assert.NotNull(Play.Find("PlaneName0"));
        Play.Tap("HintArrowsR");
        Assert.Equal(1, SelectPlane.curPlane);
        Assert.NotNull(Play.Find("PlaneName1"));
        Assert.Null(Play.Find("PlaneName0"));
        Assert.Equal("lightPoint", Play.Find("Point1").GetComponent<UISprite>().spriteName);
        Assert.Equal("45000", Play.Label("PlanePrice"));
        Assert.NotNull(Play.Find("Star2"));
        Play.Tap("HintArrowsR");
        Play.Tap("HintArrowsR");
        Assert.Equal(3, SelectPlane.curPlane);
        // Plane 3 is the last plane, so the right arrow hides.
        Assert.Null(Play.Find("HintArrowsR"));
        Play.Tap("HintArrowsL");
        Assert.Equal(2, SelectPlane.curPlane);
        // Plane 2 is priced 40, and the Confirm test pays those 40 in diamonds.
        Assert.Equal("40", Play.Label("PlanePrice"));
    }

    [Fact]
    public void BuyingAPlaneWithGoldUnlocksItAndTooLittleGoesToTheStore()
    {
        Play.Start();
        UIManager.golds = 45000 - 1;
        Play.ToSelectPlane();
        Play.Tap("HintArrowsR");
        Play.Tap("Buy");
        // One gold short of the 45000 price, Buy goes to the payment SDK, which answers Negative,
        // so nothing is bought or spent.
        Assert.Contains("PaymentUnityDemo.Buy fighter -> BuyPlane1: Negative", Debug.lines);
        Assert.Equal(0, UIManager.planeUnlock[1]);
        Assert.Equal(44999, (int)UIManager.golds);
        // IsBuyButton is cleared, so the next Buy is handled.
        Assert.False(UIManager.IsBuyButton);
        UIManager.AddGold(1);
        Play.Tap("Buy");
        Assert.Equal(1, UIManager.planeUnlock[1]);
        // Exactly 45000 gold buys plane 1 and leaves 0, and the unlock is also written to
        // PlayerPrefs.
        Assert.Equal(0, (int)UIManager.golds);
        Assert.Equal(1, PlayerPrefs.GetInt("planeUnlock1"));
        Assert.Null(Play.Find("Lock"));
    }

    [Fact]
    public void ConfirmOnALockedPlaneBuysItAndGoesOn()
    {
        Play.Start();
        UIManager.golds = 45000;
        UIManager.Diamonds = 40;
        Play.ToSelectPlane();
        Play.Tap("HintArrowsR");
        Play.Tap("Confirm");
        Assert.Equal(1, UIManager.planeUnlock[1]);
        Assert.Equal(UIManager.UISTATE.SelectLevels, Play.State);
        Play.Tap("Return");
        // Back on the plane screen no NewHandGift button shows.
        Assert.Null(Play.Find("NewHandGift"));
        // The screen kept plane 1 selected, so one right arrow reaches plane 2.
        Play.Tap("HintArrowsR");
        Play.Tap("Confirm");
        Assert.Equal(1, UIManager.planeUnlock[2]);
        // Plane 2 costs its 40 diamonds, leaving 0, and becomes the current plane.
        Assert.Equal(0, (int)UIManager.Diamonds);
        Assert.Equal(2, PCManager.PCManagerScript.currentPC);
        Assert.Equal(UIManager.UISTATE.SelectLevels, Play.State);
    }

    [Fact]
    public void StorePurchasesUnlockPlaneThreeTheNewHandGiftAndThePowerfulUpgrade()
    {
        Play.Start();
        Play.ToSelectPlane();
        Play.Tap("NewHandGift");
        Play.Tap("BuyGift");
        Assert.Equal(0, UIManager.planeUnlock[1]);
        // The first BuyGift, answered Negative, changed nothing; now the SDK answers Positive.
        PaymentUnityDemo.AnswerForTests = "Positive";
        Play.Tap("BuyGift");
        Assert.Equal(1, UIManager.planeUnlock[1]);
        // The gift unlocks plane 1 and raises skill 0 to 6, where a fresh save's HUD shows 3 per
        // skill.
        Assert.Equal(6, (int)UIManager.skillNum[0]);
        Assert.Null(Play.Find("NewHandGiftPlane"));
        Assert.Null(Play.Find("NewHandGift"));
        for (int i = 0; i < 3; i++)
        {
            Play.Tap("HintArrowsR");
        }
        // Three right arrows reach plane 3; with the Positive answer, Buy unlocks it and sets
        // achievement[4].
        Play.Tap("Buy");
        Assert.Equal(1, UIManager.planeUnlock[3]);
        Assert.Equal(1, UIManager.achievement[4]);
        // Buy on an owned plane opens the upgrade panel, as in the next test.
        Play.Tap("Buy");
        Play.Tap("PowerfulUpgrade");
        PCAttribute plane = PCManager.PCManagerScript.pc[3];
        // PowerfulUpgrade sets fire, armor and dodge to 5 and saves dodge under dodgeAtt3;
        // UpCommon1 then hides and LevelMax shows.
        Assert.Equal(5, plane.fireAtt);
        Assert.Equal(5, plane.armorAtt);
        Assert.Equal(5, PlayerPrefs.GetInt("dodgeAtt3"));
        Assert.Null(Play.Find("UpCommon1"));
        Assert.NotNull(Play.Find("LevelMax"));
    }

    [Fact]
    public void UpgradePanelRaisesThePlaneForGoldThenDiamonds()
    {
        Play.Start();
        UIManager.golds = 9000;
        UIManager.Diamonds = 30;
        Play.ToSelectPlane();
        // Plane 0 is owned, so Buy opens the upgrade panel (focus UpAtt) and hides the plane list.
        Play.Tap("Buy");
        Assert.Equal("UpAtt", UIManager.UIFocus);
        Assert.Null(Play.Find("SelectPlanes"));
        Assert.Equal("3000", Play.Label("UpPrice"));
        Play.Tap("UpCommon1");
        Play.Tap("UpCommon1");
        // Two upgrades spend all 9000 gold: 3000 for the first, so 6000 for the second.
        Assert.Equal(0, (int)UIManager.golds);
        Assert.Equal("30", Play.Label("UpPrice"));
        // The third step is priced 30 in diamonds, which uses up all 30.
        Assert.Equal("Diamond", Play.Find("UpMoney").GetComponent<UISprite>().spriteName);
        Play.Tap("UpCommon1");
        Assert.Equal(0, (int)UIManager.Diamonds);
        Assert.Equal(3, PCManager.PCManagerScript.pc[0].fireAtt);
        // Three steps of UpCommon1 raise both fire and dodge from 0 to 3.
        Assert.Equal(3, PCManager.PCManagerScript.pc[0].dodgeAtt);
        Play.Tap("Return1");
        Assert.Equal("selectPlane", UIManager.UIFocus);
        Assert.Equal("2", Play.Label("UpPromptDotLabel"));
    }

    [Fact]
    public void UpgradesTooDearFallBackToTheStore()
    {
        Play.Start();
        Play.ToSelectPlane();
        Play.Tap("Buy");
        Play.Tap("UpCommon1");
        // With no gold, the gold step goes to the SDK, and the Negative answer leaves fire at 0.
        Assert.Contains("PaymentUnityDemo.Buy fighter -> UpCommonGold1: Negative", Debug.lines);
        Assert.Equal(0, PCManager.PCManagerScript.pc[0].fireAtt);
        PaymentUnityDemo.AnswerForTests = "Positive";
        Play.Tap("UpCommon1");
        Assert.Equal(1, PCManager.PCManagerScript.pc[0].fireAtt);
        // The Positive purchase pays for the step and leaves 97000 gold.
        Assert.Equal(97000, (int)UIManager.golds);
        PCManager.PCManagerScript.pc[0].fireAtt = 3;
        // At fire 3 the next step needs diamonds, so the SDK is asked for diamonds50; after the
        // step, 10 diamonds remain.
        Play.Tap("UpCommon1");
        Assert.Contains("PaymentUnityDemo.Buy diamonds50 -> UpCommonDiamonds50: Positive", Debug.lines);
        Assert.Equal(4, PCManager.PCManagerScript.pc[0].fireAtt);
        Assert.Equal(10, (int)UIManager.Diamonds);
    }

    [Fact]
    public void ReturnGoesBackToTheMainMenu()
    {
        Play.Start();
        Play.ToSelectPlane();
        // Return from plane selection reaches the main menu and drops the gift object.
        Play.Tap("Return", 2);
        Assert.Equal(UIManager.UISTATE.MainMenu, Play.State);
        Assert.Null(Play.Find("SelectPlane(Clone)"));
        Assert.False(UIManager.UIManagerScript.curGiftObj);
    }

    [Fact]
    public void ConfirmOpensLevelSelectionAndHidesThePlanes()
    {
        Play.Start();
        Play.ToSelectPlane();
        Play.Tap("Confirm");
        Assert.Equal(UIManager.UISTATE.SelectLevels, Play.State);
        Assert.Null(Play.Find("SelectPlane(Clone)"));
        // Confirm destroys the plane screen, hides the menu animation object and clears
        // isClickButton.
        Assert.False(UIManager.uiAnimaObj.activeSelf);
        Assert.False(UIManager.isClickButton);
    }

    [Fact]
    public void ShopButtonOpensTheShop()
    {
        Play.Start();
        Play.ToSelectPlane();
        Play.Tap("Pay");
        Assert.Equal(UIManager.UISTATE.GameShop, Play.State);
        Assert.NotNull(Play.Find("GameShop(Clone)"));
        Play.Tap("Return");
        Assert.Equal(UIManager.UISTATE.SelectPlane, Play.State);
        Assert.Null(Play.Find("GameShop(Clone)"));
        // Back from the shop, the plane screen opens at plane 0 and its arrows respond.
        Play.Tap("HintArrowsR");
        Assert.Equal(1, SelectPlane.curPlane);
    }
}
