/*
 * Gift panel driven by UIManager.giftTime in seconds. When the time is at or below zero the "get"
 * object shows; otherwise "wait" shows with an mm:ss countdown. GetCoins pays out and sets the
 * next wait from getGiftTime and getGiftCoins, using getGiftIndex for the first three collects and
 * then a rolling sum.
 */
using UnityEngine;

public class Gift : MonoBehaviour
{

    public GameObject wait;
    public GameObject get;
    public UILabel timeLabel;

    private int m;
    private int s;
    private string ml;
    private string sl;

    private int coins;
    private int coins1;

    void Start()
    {
        Init();
    }

    private void Init()
    {
        if (UIManager.giftTime <= 0)
        {
            NGUITools.SetActive(wait, false);
            NGUITools.SetActive(get, true);
        }
        else
        {
            NGUITools.SetActive(wait, true);
            NGUITools.SetActive(get, false);
        }
    }

    void Update()
    {
        // Update checks the state again only when the time is exactly 0. Init itself treats any
        // value at or below 0 as ready.
        if (UIManager.giftTime == 0)
        {
            Init();
        }
        // The minutes wrap at 60, so hours are dropped. For example, 3725 s gives m = 62 % 60 = 2
        // and s = 5, shown as "02:05".
        m = UIManager.giftTime / 60 % 60;
        s = UIManager.giftTime % 60;
        if (m < 10)
        {
            ml = "0" + m;
        }
        else
        {
            ml = m.ToString();
        }
        if (s < 10)
        {
            sl = "0" + s;
        }
        else
        {
            sl = s.ToString();
        }
        timeLabel.text = ml + ":" + sl;
    }

    private void GetCoins()
    {
        // The first three collects pay the table entries in order. The message names the next
        // payout, which after the third collect is the sum of all three coin entries.
        if (UIManager.getGiftIndex < 3)
        {
            UIManager.giftTime = UIManager.getGiftTime[UIManager.getGiftIndex];

            coins = UIManager.getGiftCoins[UIManager.getGiftIndex];
            UIManager.AddGold(coins);
            UIManager.getGiftIndex++;

            if (UIManager.getGiftIndex == 3)
            {
                coins1 = UIManager.getGiftCoins[0] + UIManager.getGiftCoins[1] + UIManager.getGiftCoins[2];
                UIManager.SetMessage("恭喜获得" + coins + "金币,下次可以获得" + coins1 + "金币");
            }
            else
            {
                coins1 = UIManager.getGiftCoins[UIManager.getGiftIndex];
                UIManager.SetMessage("恭喜获得" + coins + "金币,下次可以获得" + coins1 + "金币");
            }
        }
        else
        {
            // Once the summed wait passes 3599, every collect waits 3599 and pays 20000 coins;
            // the rolling step below no longer runs.
            if (UIManager.getGiftTime[0] + UIManager.getGiftTime[1] + UIManager.getGiftTime[2] > 3599)
            {
                UIManager.giftTime = 3599;
                UIManager.AddGold(20000);
                UIManager.SetMessage("恭喜获得20000金币,下次可以获得20000金币");
                Init();
                return;
            }

            //时间向前
            UIManager.giftTime = UIManager.getGiftTime[0] + UIManager.getGiftTime[1] + UIManager.getGiftTime[2];
            UIManager.getGiftTime[0] = UIManager.getGiftTime[1];
            UIManager.getGiftTime[1] = UIManager.getGiftTime[2];
            UIManager.getGiftTime[2] = UIManager.giftTime;

            coins = UIManager.getGiftCoins[0] + UIManager.getGiftCoins[1] + UIManager.getGiftCoins[2];
            UIManager.AddGold(coins);
            UIManager.getGiftCoins[0] = UIManager.getGiftCoins[1];
            UIManager.getGiftCoins[1] = UIManager.getGiftCoins[2];
            UIManager.getGiftCoins[2] = coins;

            coins1 = UIManager.getGiftCoins[0] + UIManager.getGiftCoins[1] + UIManager.getGiftCoins[2];
            UIManager.SetMessage("恭喜获得" + coins + "金币,下次可以获得" + coins1 + "金币");
        }

        Init();
    }
}
