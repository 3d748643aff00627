/*
 * Drives the timed coin gift on the plane-selection screen and checks gold, the message label, the
 * countdown label and UIManager's gift fields. Each test starts from a fresh save, so the gift
 * sequence begins from whatever index and tables are set just before the screen opens.
 */
using UnityEngine;
using Xunit;

public class GiftTests
{
    [Fact]
    public void TimedGiftPaysThenCountsDownToTheNext()
    {
        Play.Start();
        Play.ToSelectPlane();
        // No Wait object shows before the first claim.
        Assert.Null(Play.Find("Wait"));
        Play.Tap("GetCoins");
        Assert.Equal(200, (int)UIManager.golds);
        Assert.Equal("恭喜获得200金币,下次可以获得500金币", Play.Label("Message(Clone)"));
        Assert.Null(Play.Find("GetCoins"));
        // The label is read after Tap's 1.5 s of frames, so the countdown is already under a
        // minute.
        Assert.Equal("00:59", Play.Label("GiftTime"));
        Play.Wait(60);
        Assert.Equal(0, UIManager.giftTime);
        Play.Tap("GetCoins");
        // 700 is the 200 already held plus the 500 that the first message announced.
        Assert.Equal(700, (int)UIManager.golds);
        Assert.StartsWith("01:5", Play.Label("GiftTime"));
    }

    [Fact]
    public void AfterThreeStepsTheGiftRollsTheSums()
    {
        Play.Start();
        UIManager.getGiftIndex = 2;
        Play.ToSelectPlane();
        Play.Tap("GetCoins");
        Assert.Equal("恭喜获得1000金币,下次可以获得1700金币", Play.Label("Message(Clone)"));
        // Zeroing giftTime skips the countdown, so the next claim is accepted.
        UIManager.giftTime = 0;
        Play.Wait(0.1f);
        Play.Tap("GetCoins");
        // 2700 is the 1000 from the first claim plus the 1700 from the second.
        Assert.Equal(2700, (int)UIManager.golds);
        Assert.Equal(new[] { 120, 300, 480 }, UIManager.getGiftTime);
        Assert.Equal(new[] { 500, 1000, 1700 }, UIManager.getGiftCoins);
        Assert.Equal("恭喜获得1700金币,下次可以获得3200金币", Play.Label("Message(Clone)"));
    }

    [Fact]
    public void GiftWaitIsCappedAtAnHourLess1Second()
    {
        Play.Start();
        UIManager.getGiftIndex = 3;
        UIManager.getGiftTime = new[] { 1000, 1500, 1200 };
        Play.ToSelectPlane();
        Play.Tap("GetCoins");
        Assert.Equal(20000, (int)UIManager.golds);
        // The range absorbs frame timing; the label's 59:58 is 3598 s (59 × 60 + 58), under the
        // 3599 s cap.
        Assert.InRange(UIManager.giftTime, 3597, 3599);
        Assert.Equal(new[] { 1000, 1500, 1200 }, UIManager.getGiftTime);
        Assert.Equal("恭喜获得20000金币,下次可以获得20000金币", Play.Label("Message(Clone)"));
        Assert.Equal("59:58", Play.Label("GiftTime"));
    }
}
