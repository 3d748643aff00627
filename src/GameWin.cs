/*
 * Runs the level-won screen. On start it adds the level's earnings (scoreTemp, goldsTemp) to the
 * saved totals, unlocks the next level, rates the stars, marks finished missions and saves. The
 * intro tweens run with UIManager.isClickButton set as an input lock. Their finish reaches
 * AnimaFinish, which clears the lock and sets IsFinish. Update then ticks the kill counters up in
 * ChangeEnemy, and AddScore and AddGold count the labels up to their targets. Return and Next set
 * the lock again, load the "Null" scene and open a menu. OnDestroy puts Time.timeScale back to 1.
 */
using UnityEngine;
using System.Collections;

public class GameWin : IgnoreTimeScale
{

    public LevelMission[] levelMission;
    public GameObject[] StarsObj;
    public UITweener[] tween;
    public UILabel curScoreLabel;
    public UILabel curGoldLabel;
    public UILabel scoreLabel;
    public UILabel goldLabel;
    public UISprite[] enemySprite;
    public UISprite[] xSprite;
    public UILabel[] enemeLabel;
    public AudioClip clip;

    private string curButton;
    /// <summary>
    /// Kill counts on display, one slot for each of the six entries of UIManager.enemyNum.
    /// ChangeEnemy raises each slot by one per tick until it matches its target.
    /// </summary>
    private int[] curEnemyNum = new int[6] { 0, 0, 0, 0, 0, 0 };
    private int curScore;
    private int curGold;
    /// <summary>
    /// Displayed grand totals. They start at the saved values from before this level and climb
    /// toward UIManager.score and UIManager.golds.
    /// </summary>
    private int TotleScore;
    private int TotleGold;
    private int curLevelID;
    /// <summary>
    /// Each timer gathers deltaTime scaled by the amount still to count. When a timer passes 1, one
    /// step is added and the timer goes back to 0.
    /// </summary>
    private float curScoreTime;
    private int curScoreStep;
    private float totleScoreTime;
    private int totleScoreStep;
    private float curGoldTime;
    private int curGoldStep;
    private float totleGoldTime;
    private int totleGoldStep;
    private int curLevelStars;
    /// <summary>
    /// Accumulator for ChangeEnemy's ticks, fed with real time instead of scaled time.
    /// </summary>
    private float t;
    /// <summary>
    /// Turned on by AnimaFinish. Turned off once both grand totals reach their targets.
    /// </summary>
    private bool IsFinish;
    private AsyncOperation async;

    void Start()
    {
        // Cached before any other step because SetLevelMissionData indexes levelMission and
        // LevelMissionList with it.
        curLevelID = UIManager.curLevelID;
        UIManager.UIManagerScript.PlayMusic(4);

        //情报部门 & 特工
        if (curLevelID >= 7)
        {
            // From level 7 on, FacilityValue moves up one step only when the difficulty just
            // played equals its current value. Clearing at 1 while it is 1 gives 2, and clearing
            // at 2 while it is 2 gives 3. Any other pair leaves it as it is.
            if (UIManager.gameFacilityValue == 1 && UIManager.FacilityValue == 1)
            {
                UIManager.FacilityValue = 2;
            }
            else if (UIManager.gameFacilityValue == 2 && UIManager.FacilityValue == 2)
            {
                UIManager.FacilityValue = 3;
            }
        }

        curGoldLabel.text = "0";
        curScoreLabel.text = "0";

        // The labels and the Totle fields take the totals from before the level's earnings are
        // added below, so the count-up starts from the old values.
        scoreLabel.text = UIManager.score.ToString();
        goldLabel.text = UIManager.golds.ToString();
        TotleScore = UIManager.score;
        TotleGold = UIManager.golds;

        curButton = "init";
        // Blocks ButtonMessage and ChangeEnemy until the intro tweens finish and AnimaFinish's
        // "init" case clears the flag.
        UIManager.isClickButton = true;

        for (int i = 0; i < tween.Length; i++)
        {
            tween[i].Toggle();
        }

        //解锁下一关
        UIManager.levelUnlock[UIManager.curLevelID + 1] = 1;

        //计算最终得分
        UIManager.golds += UIManager.goldsTemp;
        // After this line score is larger than TotleScore by exactly scoreTemp, and AddScore
        // closes that gap. SetStars and the missions read scoreTemp, so the per-level score is
        // what they judge.
        UIManager.score += UIManager.scoreTemp;

        //返回得分按动画进行
        StartCoroutine(SetStars());

        //任务
        SetLevelMissionData();

        //保存游戏数据
        UIManager.UIManagerScript.SaveData();
    }

    /// <summary>
    /// ChangeEnemy runs every frame but does nothing until the input lock is cleared.
    /// </summary>
    void Update()
    {
        ChangeEnemy();
        if (IsFinish)
        {
            AddScore();
            AddGold();
        }
    }

    /// <summary>
    /// 设置当前任务是否完成
    /// </summary>
    public void SetLevelMissionData()
    {
        // Each level has exactly four mission slots, so missionList must hold at least four
        // entries. Slots are only ever set to 1, so a mission done in an earlier play stays done.
        for (int i = 0; i < 4; i++)
        {
            MissionType missionType = levelMission[curLevelID].missionList[i].missionType;
            int missionValue = levelMission[curLevelID].missionList[i].MissionNumber;

            //未击中次数
            if (missionType == MissionType.NotHit)
            {
                // The check is strictly greater: a MaxComboPoint equal to the target does not
                // complete the mission.
                if (UIManager.MaxComboPoint > missionValue)
                {
                    UIManager.LevelMissionList[curLevelID, i] = 1;
                }
            }
            //最终分数＞designer给的数字
            else if (missionType == MissionType.HardScoreMore)
            {
                // Counts only on difficulty 3, Hard (the same check as HardPass), unlike ScoreMore.
                if (UIManager.gameFacilityValue == 3 && UIManager.scoreTemp > missionValue)
                {
                    UIManager.LevelMissionList[curLevelID, i] = 1;
                }
            }
            //最终分数＞designer给的数字
            else if (missionType == MissionType.ScoreMore)
            {
                if (UIManager.scoreTemp > missionValue)
                {
                    UIManager.LevelMissionList[curLevelID, i] = 1;
                }
            }
            //最终分数＜designer给的数字
            else if (missionType == MissionType.ScoreLess)
            {
                if (UIManager.scoreTemp < missionValue)
                {
                    UIManager.LevelMissionList[curLevelID, i] = 1;
                }
            }
            //被击中的次数＜designer给的数字
            else if (missionType == MissionType.HurtLess)
            {
                if (UIManager.HurtNumber < missionValue)
                {
                    UIManager.LevelMissionList[curLevelID, i] = 1;
                }
            }
            //摧毁地面单位的次数有多余编辑器后面填的数值
            else if (missionType == MissionType.DestroyLandUnitsMore)
            {
                // Land units are counted as enemyNum[2] plus enemyNum[3]. Slot 3 alone is what the
                // Battery missions count.
                if (UIManager.enemyNum[2] + UIManager.enemyNum[3] > missionValue)
                {
                    UIManager.LevelMissionList[curLevelID, i] = 1;
                }
            }
            //摧毁敌机的次数有多余编辑器后面填的数值
            else if (missionType == MissionType.DestroyPlaneMore)
            {
                // Planes are enemyNum[0] plus enemyNum[1]. Slot 1 alone is what
                // DestroyLargeAircraftMore counts.
                if (UIManager.enemyNum[0] + UIManager.enemyNum[1] > missionValue)
                {
                    UIManager.LevelMissionList[curLevelID, i] = 1;
                }
            }
            //摧毁大型飞机的次数有多余编辑器后面填的数值
            else if (missionType == MissionType.DestroyLargeAircraftMore)
            {
                if (UIManager.enemyNum[1] > missionValue)
                {
                    UIManager.LevelMissionList[curLevelID, i] = 1;
                }
            }
            //摧毁炮塔的次数有多余编辑器后面填的数值
            else if (missionType == MissionType.DestroyBatteryMore)
            {
                if (UIManager.enemyNum[3] > missionValue)
                {
                    UIManager.LevelMissionList[curLevelID, i] = 1;
                }
            }
            //摧毁炮塔的次数有小于编辑器后面填的数值
            else if (missionType == MissionType.DestroyBatteryLess)
            {
                if (UIManager.enemyNum[3] < missionValue)
                {
                    UIManager.LevelMissionList[curLevelID, i] = 1;
                }
            }
            //摧毁炮艇的次数有多余编辑器后面填的数值
            else if (missionType == MissionType.DestroyBoatMore)
            {
                if (UIManager.enemyNum[4] > missionValue)
                {
                    UIManager.LevelMissionList[curLevelID, i] = 1;
                }
            }
            //关卡难度
            else if (missionType == MissionType.HardPass)
            {
                if (UIManager.gameFacilityValue == 3)
                {
                    UIManager.LevelMissionList[curLevelID, i] = 1;
                }
            }
        }
    }

    /// <summary>
    /// A step fires when the timer passes 1, and each step adds a tenth of scoreTemp (at least 1).
    /// The level score therefore finishes in about ten steps. For example, with scoreTemp 500 at 60
    /// fps, 0.0167 × 500 ≈ 8.3, so a step of 50 fires every frame and 500 is reached in ten frames.
    /// </summary>
    private void AddScore()
    {
        if (curScore != UIManager.scoreTemp)
        {
            curScoreTime += Time.deltaTime * UIManager.scoreTemp;
            if (curScoreTime > 1)
            {
                curScoreStep = UIManager.scoreTemp / 10;
                if (curScoreStep < 1)
                {
                    curScoreStep = 1;
                }
                curScore += curScoreStep;
                if (curScore > UIManager.scoreTemp)
                {
                    curScore = UIManager.scoreTemp;
                }
                curScoreTime = 0;
                curScoreLabel.text = curScore.ToString();
            }
        }

        if (TotleScore != UIManager.score)
        {
            totleScoreTime += Time.deltaTime * (UIManager.score - TotleScore);
            if (totleScoreTime > 1)
            {
                // The step is a tenth of the gap still left, with a minimum of 2, and the timer
                // also scales with that gap. The total therefore slows as it nears the target. A
                // gap of 1000 steps by 100, then by 90 and so on, and the clamp below stops it
                // from overshooting.
                totleScoreStep = (UIManager.score - TotleScore) / 10;
                if (totleScoreStep < 2)
                {
                    totleScoreStep = 2;
                }
                TotleScore += totleScoreStep;
                if (TotleScore > UIManager.score)
                {
                    TotleScore = UIManager.score;
                }
                totleScoreTime = 0;
                scoreLabel.text = TotleScore.ToString();
            }
        }
        else
        {
            // IsFinish goes off only when both totals match. AddGold makes the mirror check, so
            // whichever total finishes last turns counting off.
            if (TotleGold == UIManager.golds)
            {
                IsFinish = false;
            }
        }
    }

    /// <summary>
    /// Uses the same pacing as AddScore, applied to goldsTemp for the level label and to golds for
    /// the total.
    /// </summary>
    private void AddGold()
    {
        if (curGold != UIManager.goldsTemp)
        {
            curGoldTime += Time.deltaTime * UIManager.goldsTemp;
            if (curGoldTime > 1)
            {
                curGoldStep = UIManager.goldsTemp / 10;
                if (curGoldStep < 1)
                {
                    curGoldStep = 1;
                }
                curGold += curGoldStep;
                if (curGold > UIManager.goldsTemp)
                {
                    curGold = UIManager.goldsTemp;
                }
                curGoldTime = 0;
                curGoldLabel.text = curGold.ToString();
            }
        }

        if (TotleGold != UIManager.golds)
        {
            totleGoldTime += Time.deltaTime * (UIManager.golds - TotleGold);
            if (totleGoldTime > 1)
            {
                totleGoldStep = (UIManager.golds - TotleGold) / 10;
                if (totleGoldStep < 2)
                {
                    totleGoldStep = 2;
                }
                TotleGold += totleGoldStep;
                if (TotleGold > UIManager.golds)
                {
                    TotleGold = UIManager.golds;
                }
                totleGoldTime = 0;
                goldLabel.text = TotleGold.ToString();
            }
        }
        else
        {
            if (TotleScore == UIManager.score)
            {
                IsFinish = false;
            }
        }
    }

    /// <summary>
    /// After two seconds of scaled time, jumps both total labels straight to their final values.
    /// </summary>
    IEnumerator NumberAnimation()
    {
        yield return new WaitForSeconds(2f);

        scoreLabel.text = UIManager.score.ToString();
        goldLabel.text = UIManager.golds.ToString();
    }

    /// <summary>
    /// The star count comes from the PCManager star table for this level. The two checks are not
    /// nested, so reaching ThreeStar alone gives 3. For example, with TwoStar 1000 and ThreeStar
    /// 2000, a score of 1500 gives 2 stars.
    /// </summary>
    IEnumerator SetStars()
    {
        //计算星星等级
        curLevelStars = 1;
        if (UIManager.scoreTemp >= PCManager.PCManagerScript.star[UIManager.curLevelID].TwoStar)
        {
            curLevelStars = 2;
        }
        if (UIManager.scoreTemp >= PCManager.PCManagerScript.star[UIManager.curLevelID].ThreeStar)
        {
            curLevelStars = 3;
        }
        //替换星星等级
        if (UIManager.LevelStars[UIManager.curLevelID] < curLevelStars)
        {
            // Only a better result replaces the stored stars. This part runs before the first
            // yield, so it finishes before Start goes on to SaveData.
            UIManager.LevelStars[UIManager.curLevelID] = curLevelStars;
            UIManager.UIManagerScript.SaveData();
        }

        //开启星星
        yield return new WaitForSeconds(0.5f);
        // Stars appear half a second apart. The first star is always shown, and the others only if
        // they were earned.
        StarsObj[0].SetActive(true);
        yield return new WaitForSeconds(0.5f);
        if (curLevelStars >= 2)
        {
            StarsObj[1].SetActive(true);
        }
        yield return new WaitForSeconds(0.5f);
        if (curLevelStars == 3)
        {
            StarsObj[2].SetActive(true);
        }
    }

    /// <summary>
    /// 敌机变化动画
    /// </summary>
    private void ChangeEnemy()
    {
        // Each tick needs 0.05 of t. Real time is multiplied by 8, so a tick needs only about
        // 0.006 s, which in practice means one tick per frame. Each tick raises every lagging
        // counter by one.
        if (!UIManager.isClickButton)
        {
            t += UpdateRealTimeDelta() * 8f;
            if (t > 0.05f)
            {
                t = 0;
                for (int i = 0; i < 6; i++)
                {
                    if (curEnemyNum[i] < UIManager.enemyNum[i])
                    {
                        curEnemyNum[i]++;
                    }
                }
            }
            // enemeLabel must not hold more than six labels, because it indexes the six-slot
            // curEnemyNum.
            for (int i = 0; i < enemeLabel.Length; i++)
            {
                enemeLabel[i].text = curEnemyNum[i].ToString();
            }

            for (int i = 0; i < 6; i++)
            {
                if (curEnemyNum[i] < UIManager.enemyNum[i])
                {
                    return;
                }
            }

            // The counting sound started in AnimaFinish stops once every counter matches. The
            // early return above keeps it playing until then.
            audio.Stop();
        }
    }

    /// <summary>
    /// 动画完成
    /// </summary>
    private void AnimaFinish()
    {
        // Called when a tween finishes. The "init" case starts the counting sound if music is on
        // and releases the input lock. Every call sets IsFinish, which starts the score and gold
        // count.
        switch (curButton)
        {
            case "init":
                if (UIManager.playMusic)
                {
                    audio.Play();
                }
                UIManager.isClickButton = false;
                break;
            case "Return":
                break;
            case "Next":
                break;
            default:
                break;
        }

        IsFinish = true;
        curButton = string.Empty;
    }

    void OnDestroy()
    {
        // Runs however the screen closes, so time scale and input are restored even if the lock
        // was set.
        Time.timeScale = 1f;
        UIManager.isClickButton = false;
    }

    IEnumerator Load()
    {
        // Both scene routines wait for the "Null" scene to load, then tear down the game run and
        // this panel. They bring back the menu animation object, put the tagged camera back in its
        // fixed pose and switch menus. The only difference between them is the menu they open.
        async = Application.LoadLevelAsync("Null");
        yield return async;

        // Expects a child named "GameRun(Clone)" under uiParent, which is left from the game run.
        Destroy(UIManager.UIManagerScript.uiParent.FindChild("GameRun(Clone)").gameObject);
        // Destroy takes effect at the end of the frame, so the lines that follow still run.
        Destroy(gameObject);

        UIManager.uiAnimaObj.SetActive(true);
        Transform tra = GameObject.FindGameObjectWithTag("uiAnimaCameraTag").transform;
        tra.position = new Vector3(-342.4666f, -303.0403f, -1037.841f);
        tra.rotation = Quaternion.Euler(334.1082f, 9.640488f, 4.180994f);
        UIManager.UIManagerScript.UpdateMenu(UIManager.UISTATE.SelectPlane);
    }

    IEnumerator Return()
    {
        async = Application.LoadLevelAsync("Null");
        yield return async;

        Destroy(UIManager.UIManagerScript.uiParent.FindChild("GameRun(Clone)").gameObject);
        Destroy(gameObject);

        UIManager.uiAnimaObj.SetActive(true);
        Transform tra = GameObject.FindGameObjectWithTag("uiAnimaCameraTag").transform;
        tra.position = new Vector3(-342.4666f, -303.0403f, -1037.841f);
        tra.rotation = Quaternion.Euler(334.1082f, 9.640488f, 4.180994f);
        UIManager.UIManagerScript.UpdateMenu(UIManager.UISTATE.MainMenu);
    }

    //按钮回调函数
    void ButtonMessage(string name)
    {
        // Clicks are ignored while the lock is set. Return and Next set it again so the scene
        // change cannot start twice.
        if (UIManager.isClickButton)
        {
            return;
        }

        curButton = name;
        switch (name)
        {
            case "Return":
                UIManager.isClickButton = true;
                audio.Stop();

                // The level counters are set to zero here. AddScore and AddGold can still run
                // until Update stops.
                curGold = 0;
                curScore = 0;
                StartCoroutine(Return());

                PaymentUnityDemo.GameGiftAD();
                break;
            case "Next":
                UIManager.isClickButton = true;
                audio.Stop();

                curGold = 0;
                curScore = 0;
                StartCoroutine(Load());

                PaymentUnityDemo.GameGiftAD();
                break;

            case "Rate":
                PaymentUnityDemo.SetRate();
                break;

            case "MoreGame":
                PaymentUnityDemo.MoreGame();
                break;

            case "Share":
                PaymentUnityDemo.Share();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Plays clip through NGUITools, but only while music is on.
    /// </summary>
    private void PlayAudio()
    {
        if (UIManager.playMusic)
        {
            NGUITools.PlaySound(clip);
        }
    }

}
