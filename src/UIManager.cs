/*
 * Runs the menu flow and keeps the game-wide state in statics. Awake registers the instance,
 * clears the click and buy locks and loads the save from PlayerPrefs. The load writes per-plane
 * attributes straight into PCManager's plane array, so PCManager must already be awake; Start then
 * opens the main menu. UpdateMenu maps a UISTATE to its template and copies it under uiParent, and
 * AddToUI places dialogs and messages the same way. The statics split into saved progress, which
 * LoadData and SaveData read and write under matching keys, and per-run counters that Init resets.
 */
using UnityEngine;
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Screen manager: opens one screen per state, holds the progress the screens share and saves it.
/// </summary>
public class UIManager : MonoBehaviour
{
    public enum UISTATE
    {
        MainMenu,
        SelectPlane,
        SelectLevels,
        Loading,
        GameRun,
        GamePause,
        GameSetting,
        GameFail,
        GameWin,
        GameAchievement,
        GameShop
    }

    public static UIManager UIManagerScript;
    /// <summary>
    /// Records the most recently opened screen; the console loop prints it as the header.
    /// </summary>
    public UISTATE uiState;
    public Transform uiParent;
    public GameObject curGiftObj;

    // One prefab per state, in the order of UISTATE.
    public GameObject MainMenuObj;
    public GameObject SelectPlaneObj;
    public GameObject SelectLevelsObj;
    public GameObject LoadingObj;
    public GameObject GameRunObj;
    public GameObject GamePauseObj;
    public GameObject GameSettingObj;
    public GameObject GameFailObj;
    public GameObject GameWinObj;
    public GameObject GameAchievementObj;
    public GameObject GameShopObj;
    /// <summary>
    /// Opened by UpdateMenu alongside SelectPlane, not by a state of its own.
    /// </summary>
    public GameObject GiftObj;
    public GameObject MessageObj;
    public GameObject MessageDialogObj;
    //菜单音乐, 关卡音乐1-3, 胜利音乐
    public AudioClip[] musicClips;

    public static GameObject uiAnimaObj;

    //操作锁
    public static bool isClickButton;
    public static bool stopMove;
    public static bool IsBuyButton;
    public static bool isGameBegin;
    public static int intFirstInstall;
    public static string SDKAffirm = "1";
    public static string UIFocus = "";

    //存档数据
    public static ObscuredInt golds;
    public static ObscuredInt Diamonds;
    public static int score;
    /// <summary>
    /// Two skill counters; a missing save gives each of them 3.
    /// </summary>
    public static ObscuredInt[] skillNum = new ObscuredInt[2];
    public static int[] planeUnlock = new int[4];
    /// <summary>
    /// Ten unlock flags against nine star entries; only level 0 starts unlocked.
    /// </summary>
    public static int[] levelUnlock = new int[10];
    public static int[] LevelStars = new int[9];
    /// <summary>
    /// Indexed [level, mission slot], saved under keys such as LevelMission3_1.
    /// </summary>
    public static int[,] LevelMissionList = new int[9, 4];
    public static int[] EndlessRank = new int[4];
    public static int FacilityValue;
    public static int[] achievement = new int[10];
    public static bool playMusic;
    public static bool playVibrate;
    public static int giftTime;
    public static int getGiftIndex;
    public static int[] getGiftTime = new int[3];
    public static int[] getGiftCoins = new int[3];

    //本局数据
    public static int curLevelID;
    public static int gameFacilityValue = 1;
    public static int goldsTemp;
    public static int scoreTemp;
    public static int comboPoint;
    public static int MaxComboPoint;
    public static int Fire1Number;
    public static int HurtNumber;
    public static int ScreenNpcNum;
    public static int[] enemyNum = new int[6];
    public static bool bossOver;
    public static bool IsGameWin;
    public static bool isGameFail;
    public static bool isGameRunUIShack;
    public static int skillPropType;
    public static float GameRunStartTime;
    public static ObscuredInt EndlessTime;

    /// <summary>
    /// Fraction of a second carried between frames for the gift countdown.
    /// </summary>
    private float giftSecond;

    void Awake()
    {
        UIManagerScript = this;
        // Survives scene loads together with PCManager, so the statics and the screens stay in one
        // instance.
        DontDestroyOnLoad(gameObject);
        isGameBegin = true;
        isGameFail = false;
        isClickButton = false;
        IsBuyButton = false;
        stopMove = false;
        // Must run after PCManager.Awake, because it writes into PCManager.PCManagerScript.pc.
        LoadData();
    }

    void Start()
    {
        UpdateMenu(UISTATE.MainMenu);
    }

    void Update()
    {
        //礼包倒计时
        giftSecond += Time.deltaTime;
        // With 0.4-second frames the sum goes 0.4, 0.8, 1.2; the third frame takes one second off
        // giftTime and carries 0.2 over.
        if (giftSecond >= 1f)
        {
            giftSecond -= 1f;
            // The countdown stops at 0 and never goes negative.
            if (giftTime > 0)
            {
                giftTime--;
            }
        }
    }

    /// <summary>
    /// 打开界面
    /// </summary>
    public void UpdateMenu(UISTATE state)
    {
        uiState = state;
        // Listed in UISTATE order, so (int)state picks the template; GameShop is index 10.
        GameObject[] menus = { MainMenuObj, SelectPlaneObj, SelectLevelsObj, LoadingObj, GameRunObj, GamePauseObj, GameSettingObj, GameFailObj, GameWinObj, GameAchievementObj, GameShopObj };
        // Does not remove any screen already open; this only adds the new copy.
        AddToUI(menus[(int)state]);
        // The check on curGiftObj uses Unity's object test, so a destroyed gift screen counts as
        // absent and a new one opens on the next SelectPlane, unless the run ended in failure.
        if (state == UISTATE.SelectPlane && !isGameFail && !curGiftObj)
        {
            curGiftObj = AddToUI(GiftObj);
        }
    }

    public GameObject AddToUI(GameObject prefab)
    {
        GameObject obj = (GameObject)Instantiate(prefab);
        obj.transform.parent = uiParent;
        // Setting the parent keeps the world position, so local position and scale are reset to
        // sit on the UI camera.
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localScale = Vector3.one;
        return obj;
    }

    /// <summary>
    /// 每局开始时重置
    /// </summary>
    public void Init()
    {
        ScreenNpcNum = 0;
        // A fresh array of six zeros, one per enemy label on the win screen.
        enemyNum = new int[6];
        bossOver = false;
        IsGameWin = false;
        isGameFail = false;
        isGameRunUIShack = false;
        goldsTemp = 0;
        scoreTemp = 0;
        comboPoint = 0;
        MaxComboPoint = 0;
        Fire1Number = 0;
        HurtNumber = 0;
        // Health is refilled here as well as on birth; lives are not reset.
        PCManager.blood = 30;
        // Birth makes PCManager.Update refill health and switch to fly on its next frame.
        PCManager.PCManagerScript.pcState = PCManager.PCSTATE.birth;
    }

    /// <summary>
    /// 读取存档, 没有存档时是新安装的数值
    /// </summary>
    private void LoadData()
    {
        // The presence of the golds key alone decides a first install.
        intFirstInstall = PlayerPrefs.HasKey("golds") ? 0 : 1;
        golds = PlayerPrefs.GetInt("golds", 0);
        Diamonds = PlayerPrefs.GetInt("Diamonds", 0);
        score = PlayerPrefs.GetInt("score", 0);
        FacilityValue = PlayerPrefs.GetInt("FacilityValue", 1);
        // The lives carry over between runs through the save.
        PCManager.life = PlayerPrefs.GetInt("life", 2);
        playMusic = PlayerPrefs.GetInt("playMusic", 1) == 1;
        playVibrate = PlayerPrefs.GetInt("playVibrate", 1) == 1;
        giftTime = PlayerPrefs.GetInt("giftTime", 0);
        getGiftIndex = PlayerPrefs.GetInt("getGiftIndex", 0);
        // Defaults for the three gift steps: 60, 120 and 300 seconds, paired with 200, 500 and
        // 1000 coins.
        int[] giftTimes = { 60, 120, 300 };
        int[] giftCoins = { 200, 500, 1000 };
        for (int i = 0; i < 3; i++)
        {
            getGiftTime[i] = PlayerPrefs.GetInt("getGiftTime" + i, giftTimes[i]);
            getGiftCoins[i] = PlayerPrefs.GetInt("getGiftCoins" + i, giftCoins[i]);
        }
        for (int i = 0; i < skillNum.Length; i++)
        {
            skillNum[i] = PlayerPrefs.GetInt("skillNum" + i, 3);
        }
        for (int i = 0; i < planeUnlock.Length; i++)
        {
            // Plane 0 starts unlocked; planes 1 to 3 start locked, and each plane's three
            // attribute levels start at 0.
            planeUnlock[i] = PlayerPrefs.GetInt("planeUnlock" + i, i == 0 ? 1 : 0);
            PCManager.PCManagerScript.pc[i].fireAtt = PlayerPrefs.GetInt("fireAtt" + i, 0);
            PCManager.PCManagerScript.pc[i].dodgeAtt = PlayerPrefs.GetInt("dodgeAtt" + i, 0);
            PCManager.PCManagerScript.pc[i].armorAtt = PlayerPrefs.GetInt("armorAtt" + i, 0);
        }
        for (int i = 0; i < levelUnlock.Length; i++)
        {
            levelUnlock[i] = PlayerPrefs.GetInt("levelUnlock" + i, i == 0 ? 1 : 0);
        }
        for (int i = 0; i < LevelStars.Length; i++)
        {
            LevelStars[i] = PlayerPrefs.GetInt("LevelStars" + i, 0);
            for (int j = 0; j < 4; j++)
            {
                LevelMissionList[i, j] = PlayerPrefs.GetInt("LevelMission" + i + "_" + j, 0);
            }
        }
        for (int i = 0; i < EndlessRank.Length; i++)
        {
            EndlessRank[i] = PlayerPrefs.GetInt("EndlessRank" + i, 0);
        }
        for (int i = 0; i < achievement.Length; i++)
        {
            achievement[i] = PlayerPrefs.GetInt("achievement" + i, 0);
        }
    }

    /// <summary>
    /// 保存游戏数据
    /// </summary>
    public void SaveData()
    {
        PlayerPrefs.SetInt("golds", golds);
        PlayerPrefs.SetInt("Diamonds", Diamonds);
        PlayerPrefs.SetInt("score", score);
        PlayerPrefs.SetInt("FacilityValue", FacilityValue);
        PlayerPrefs.SetInt("life", PCManager.life);
        PlayerPrefs.SetInt("playMusic", playMusic ? 1 : 0);
        PlayerPrefs.SetInt("playVibrate", playVibrate ? 1 : 0);
        PlayerPrefs.SetInt("giftTime", giftTime);
        PlayerPrefs.SetInt("getGiftIndex", getGiftIndex);
        for (int i = 0; i < 3; i++)
        {
            PlayerPrefs.SetInt("getGiftTime" + i, getGiftTime[i]);
            PlayerPrefs.SetInt("getGiftCoins" + i, getGiftCoins[i]);
        }
        for (int i = 0; i < skillNum.Length; i++)
        {
            PlayerPrefs.SetInt("skillNum" + i, skillNum[i]);
        }
        for (int i = 0; i < planeUnlock.Length; i++)
        {
            PlayerPrefs.SetInt("planeUnlock" + i, planeUnlock[i]);
            PlayerPrefs.SetInt("fireAtt" + i, PCManager.PCManagerScript.pc[i].fireAtt);
            PlayerPrefs.SetInt("dodgeAtt" + i, PCManager.PCManagerScript.pc[i].dodgeAtt);
            PlayerPrefs.SetInt("armorAtt" + i, PCManager.PCManagerScript.pc[i].armorAtt);
        }
        for (int i = 0; i < levelUnlock.Length; i++)
        {
            PlayerPrefs.SetInt("levelUnlock" + i, levelUnlock[i]);
        }
        for (int i = 0; i < LevelStars.Length; i++)
        {
            PlayerPrefs.SetInt("LevelStars" + i, LevelStars[i]);
            for (int j = 0; j < 4; j++)
            {
                PlayerPrefs.SetInt("LevelMission" + i + "_" + j, LevelMissionList[i, j]);
            }
        }
        for (int i = 0; i < EndlessRank.Length; i++)
        {
            PlayerPrefs.SetInt("EndlessRank" + i, EndlessRank[i]);
        }
        for (int i = 0; i < achievement.Length; i++)
        {
            PlayerPrefs.SetInt("achievement" + i, achievement[i]);
        }
        // Writes the values set above to storage; QuitGame calls this before quitting.
        PlayerPrefs.Save();
    }

    /// <summary>
    /// 播放音乐, -1 按 playMusic 重新设置当前的音乐
    /// </summary>
    public void PlayMusic(int index)
    {
        // A non-negative index switches the track; -1 keeps the current clip.
        if (index >= 0)
        {
            audio.clip = musicClips[index];
        }
        // With music off, any call stops playback, whatever the index.
        if (!playMusic)
        {
            audio.Stop();
        }
        else if (index >= 0 || !audio.isPlaying)
        {
            // A new track always restarts, while -1 starts the current track only if it is silent,
            // so turning music on does not restart a track that is already playing.
            audio.Play();
        }
    }

    public static void PlaySound(AudioClip clip, float volume)
    {
        // Sound effects share the playMusic flag with the music.
        if (playMusic)
        {
            NGUITools.PlaySound(clip, volume, 1f);
        }
    }

    public void QuitGame()
    {
        SaveData();
        Application.Quit();
    }

    /// <summary>
    /// Boss 死亡, 关卡胜利
    /// </summary>
    public void BossDead()
    {
        IsGameWin = true;
        // Marks the win before the win screen is opened.
        UpdateMenu(UISTATE.GameWin);
    }

    public static void AddGold(int num)
    {
        golds += num;
    }

    public static void AddDiamond(int num)
    {
        Diamonds += num;
    }

    /// <summary>
    /// 扣除金币, 不够时不扣并返回 false
    /// </summary>
    public static bool LessGold(int num)
    {
        // For example, with 50 gold, a cost of 60 returns false and leaves 50, while a cost of 50
        // leaves 0 and returns true.
        if (golds < num)
        {
            return false;
        }
        golds -= num;
        return true;
    }

    public static bool LessDiamonds(int num)
    {
        if (Diamonds < num)
        {
            return false;
        }
        Diamonds -= num;
        return true;
    }

    /// <summary>
    /// 屏幕上显示提示约两秒
    /// </summary>
    public static void SetMessage(string text)
    {
        Debug.Log("message: " + text);
        // Each call makes its own label copy, so messages can stack.
        GameObject message = UIManagerScript.AddToUI(UIManagerScript.MessageObj);
        message.GetComponent<UILabel>().text = text;
        // The coroutine runs on the manager rather than on the label, and removes the label after
        // two seconds.
        UIManagerScript.StartCoroutine(UIManagerScript.HideMessage(message));
    }

    private IEnumerator HideMessage(GameObject message)
    {
        yield return new WaitForSeconds(2f);
        Destroy(message);
    }

    /// <summary>
    /// 达成成就
    /// </summary>
    public static void ChangeAchievement(int id)
    {
        // id must be 0 to 9, the length of achievement; SaveData writes the flag.
        achievement[id] = 1;
    }
}
