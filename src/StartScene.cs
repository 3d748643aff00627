/*
 * Builds in code the scene objects and inspector data that the managers and screens expect, then
 * switches them on. Load creates the PCManager object and the UIManager root while both are
 * inactive and fills their public fields. It then builds every screen under a Prefabs holder
 * through small builders that add named nodes, labels, sprites, buttons and tweens. Buttons send
 * their own object name to the screen's script, so the names chosen here are the commands typed at
 * the console. Activation comes last and in a fixed order, PCManager before UIManager, because
 * UIManager's Awake reads the plane array that PCManager holds.
 */
using UnityEngine;

/// <summary>
/// The start scene: the stand-in for the editor-made start scene and its prefabs. Load() builds blank
/// placeholder objects where the scripts look for them, with the inspector data the screens need.
/// The prefabs wait in an inactive holder, so they never run; their copies do.
/// </summary>
public static class StartScene
{
    public static void Load()
    {
        // PCManager wakes first: UIManager reads the saved plane attributes into it.
        GameObject pcObj = new GameObject("PCManager");
        // While inactive, the object's Awake is held back until it is switched on at the end of
        // Load, after ShieldPoint and the plane data exist.
        pcObj.SetActive(false);
        PCManager pcManager = pcObj.AddComponent<PCManager>();
        // PCManager.Awake looks this child up by the name ShieldPoint, and InsShield places
        // shields at its position.
        Node("ShieldPoint", pcObj);
        // Four planes, one per UIManager.planeUnlock entry; LoadData and SaveData index pc[0] to
        // pc[3], so fewer entries would throw.
        pcManager.pc = new PCAttribute[4];
        for (int i = 0; i < 4; i++)
        {
            // Every plane caps fire, dodge and armor at 5; the current levels come from the save,
            // not from here.
            pcManager.pc[i] = new PCAttribute { fireAttFull = 5, dodgeAttFull = 5, armorAttFull = 5, attUpCoins = new int[] { 60, 40, 30, 6000, 3000 } };
        }
        pcManager.star = new LevelStar[9];
        for (int i = 0; i < 9; i++)
        {
            // Thresholds grow per level: level 0 needs 3000 and 6000, level 2 needs 5000 and
            // 10000, and level 8 needs 11000 and 22000.
            pcManager.star[i] = new LevelStar { TwoStar = 3000 + 1000 * i, ThreeStar = 6000 + 2000 * i };
        }

        GameObject root = new GameObject("UIManager");
        // Inactive for the same reason: UIManager's Awake, which loads the save, and its Start,
        // which opens the main menu, wait until every field below is set.
        root.SetActive(false);
        UIManager manager = root.AddComponent<UIManager>();
        // UIManager.PlayMusic plays through this AudioSource on the same object.
        root.AddComponent<AudioSource>();
        // Order is menu, three level tracks, then win, which is the order PlayMusic indexes.
        manager.musicClips = new AudioClip[] { Clip("MenuMusic"), Clip("LevelMusic1"), Clip("LevelMusic2"), Clip("LevelMusic3"), Clip("WinMusic") };
        // Screens copied by UIManager.AddToUI become children of this camera object.
        manager.uiParent = Add<Camera>("Camera", Node("UI Root (2D)", root)).transform;
        GameObject uiAnima = Node("UIAnima", root);
        uiAnima.tag = "UIAnimaTag";
        uiAnima.AddComponent<Animation>();
        GameObject animaCamera = Node("UIAnimaCamera", uiAnima);
        animaCamera.tag = "uiAnimaCameraTag";
        TweenTransform toMenu = animaCamera.AddComponent<TweenTransform>();
        toMenu.to = Node("MenuPose", root).transform;
        // The camera tween toward MenuPose starts disabled, so it moves only when something
        // enables it.
        toMenu.enabled = false;
        Node("CameraA", root).tag = "CameraA";
        // ObjectBuffer.Awake makes this node the pool root, and PCManager.ClearBuffer finds it by
        // this exact name.
        Node("ObjectBuffer", root).AddComponent<ObjectBuffer>();

        GameObject prefabs = Node("Prefabs", root);
        // Setting the holder inactive before any screen script is added means the templates' Awake
        // and Start never run.
        prefabs.SetActive(false);
        // PCManager.InsShield instantiates this node at ShieldPoint.
        pcManager.shieldObj = Node("Shield", prefabs);
        manager.MainMenuObj = MainMenuPrefab(prefabs);
        manager.SelectPlaneObj = SelectPlanePrefab(prefabs);
        manager.SelectLevelsObj = SelectLevelsPrefab(prefabs);
        manager.LoadingObj = LoadingPrefab(prefabs);
        manager.GameRunObj = GameRunPrefab(prefabs);
        manager.GamePauseObj = PausePrefab(prefabs);
        // GameSetting carries no script and no buttons, so opening that state shows an empty
        // screen.
        manager.GameSettingObj = Node("GameSetting", prefabs);
        manager.GameFailObj = GameFailPrefab(prefabs);
        manager.GameWinObj = GameWinPrefab(prefabs);
        manager.GameAchievementObj = HelpPrefab(prefabs);
        manager.GameShopObj = Node("GameShop", prefabs);
        manager.GameShopObj.AddComponent<GameShop>();
        // Return makes GameShop set the state back to SelectPlane and destroy its own copy.
        Button("Return", manager.GameShopObj, manager.GameShopObj);
        manager.GiftObj = GiftPrefab(prefabs);
        // UIManager.SetMessage copies this label, writes the text and removes the copy after two
        // seconds.
        manager.MessageObj = Add<UILabel>("Message", prefabs).gameObject;
        // Message.TipDialog copies this template and fills its Title and Text labels.
        manager.MessageDialogObj = MessageDialogPrefab(prefabs);

        // Switched on first so that PCManager.PCManagerScript is set before UIManager.Awake
        // reaches LoadData.
        pcObj.SetActive(true);
        root.SetActive(true);
    }

    private static GameObject MainMenuPrefab(GameObject prefabs)
    {
        GameObject go = Node("MainMenu", prefabs);
        MainMenu menu = go.AddComponent<MainMenu>();
        // The Top and Bottom tweens report AnimaFinish to MainMenu when they end.
        menu.anima = new UITweener[] { Tween<TweenPosition>(Node("Top", go), go), Tween<TweenPosition>(Node("Bottom", go), go) };
        menu.StartGameObj = Button("1", go, go);
        menu.SetGroupObj = Node("SetGroup", go);
        menu.SetGroupObj.SetActive(false);
        // Button 8 sits inside SetGroup, which starts hidden, so it can only be clicked once
        // SetGroup is shown.
        menu.VoideSlashObj = Node("VoideSlash", Button("8", menu.SetGroupObj, go));
        // These names are the strings MainMenu's ButtonMessage receives; they sit directly on the
        // menu root.
        foreach (string name in new string[] { "2", "3", "4", "5", "6", "7", "9", "Gift" })
        {
            Button(name, go, go);
        }
        // The GlassBroken nodes hang on the holder, not on the menu, so the menu refers to
        // templates.
        menu.GlassBroken = new GameObject[] { Node("GlassBroken0", prefabs), Node("GlassBroken1", prefabs) };
        menu.jiqiang = Clip("jiqiang");
        return go;
    }

    private static GameObject HelpPrefab(GameObject prefabs)
    {
        GameObject go = Node("GameAchievement", prefabs);
        // Help gets a single panel tween that reports AnimaFinish back to the screen.
        go.AddComponent<Help>().tween = new UITweener[] { Tween<TweenPosition>(Node("Panel", go), go) };
        Button("Return", go, go);
        return go;
    }

    private static GameObject SelectPlanePrefab(GameObject prefabs)
    {
        GameObject go = Node("SelectPlane", prefabs);
        go.tag = "SelectPlaneTag";
        SelectPlane select = go.AddComponent<SelectPlane>();
        GameObject panel = Node("Panel", go);
        select.panel = panel.transform;
        select.coinsLabel = Add<UILabel>("CoinsLabel", panel);
        select.DiamondsLabel = Add<UILabel>("DiamondsLabel", panel);
        // Kept in this order: buttonObj[0] is Return and buttonObj[1] is Confirm.
        select.buttonObj = new GameObject[] { Button("Return", panel, go), Button("Confirm", panel, go) };
        Button("Pay", panel, go);
        Button("Coins", panel, go);
        Button("Diamond", panel, go);
        select.NewHandGiftObj = Button("NewHandGift", panel, go);
        // The gift button starts hidden, so it cannot be clicked until SelectPlane shows it.
        select.NewHandGiftObj.SetActive(false);
        select.NewHandGiftPlaneObj = Node("NewHandGiftPlane", panel);
        Button("BuyGift", select.NewHandGiftPlaneObj, go);
        Button("CloseGiftPlane", select.NewHandGiftPlaneObj, go);
        // The gift plane starts hidden too, so its BuyGift and CloseGiftPlane buttons are
        // unreachable until it is shown.
        select.NewHandGiftPlaneObj.SetActive(false);

        //飞机选择
        GameObject planes = Node("SelectPlanes", panel);
        select.SelectPlanesObj = new GameObject[] { planes };
        // Many names them by index, PlaneName0 to PlaneName3; the five fire, dodge and armor steps
        // match the cap of 5 set on every plane.
        select.planeName = Many<UISprite>("PlaneName", 4, planes);
        select.Stars = Many<UISprite>("Star", 5, planes);
        select.Point = Many<UISprite>("Point", 4, planes);
        select.fire = Many<UISprite>("Fire", 5, planes);
        select.dodge = Many<UISprite>("Dodge", 5, planes);
        select.armor = Many<UISprite>("Armor", 5, planes);
        select.arrowObj = new GameObject[] { Button("HintArrowsL", planes, go), Button("HintArrowsR", planes, go) };
        // With no receiver, the arrow tweens send no AnimaFinish.
        select.arrowTP = new TweenPosition[] { Tween<TweenPosition>(select.arrowObj[0], null), Tween<TweenPosition>(select.arrowObj[1], null) };
        GameObject buy = Button("Buy", planes, go);
        // Buy carries both the collider added by Button and a background sprite.
        select.BuyBg = buy.AddComponent<UISprite>();
        select.BuySprite = Add<UISprite>("BuySprite", buy);
        select.UpPromptDotObj = Node("UpPromptDot", buy);
        select.UpPromptDotLable = Add<UILabel>("UpPromptDotLabel", select.UpPromptDotObj);
        select.lockObj = Button("Lock", planes, go);
        select.planePrice = Add<UILabel>("PlanePrice", planes);
        select.planePriceSprite = Add<UISprite>("PlanePriceSprite", planes);
        select.yuanObj = Node("Yuan", planes);

        //升级面板
        GameObject att = Node("AttPanel", panel);
        // The upgrade panel tween reports AnimaFinish to SelectPlane.
        select.attPanelTP = Tween<TweenPosition>(att, go);
        select.attBlackSprite = att.AddComponent<UISprite>();
        select.attBlockCollider = att.AddComponent<BoxCollider>();
        select.AddAttPanelObj = att;
        // PlaneShow hangs on the holder outside the screen, so it is a template reference and is
        // not copied with the screen.
        select.PlaneShowObj = Node("PlaneShow", prefabs);
        select.BuyObj = Node("BuyObj", att);
        // There is a single upgrade button, so the array has one entry.
        select.addAttButton = new GameObject[] { Button("UpCommon1", select.BuyObj, go) };
        select.upLabel01 = Add<UILabel>("UpPrice", select.addAttButton[0]);
        select.GoldsSprite = Add<UISprite>("UpMoney", select.addAttButton[0]);
        select.PowerfulUpgradeObj = Button("PowerfulUpgrade", att, go);
        select.LevelMaxObj = Node("LevelMax", att);
        select.UpStars = Many<UISprite>("UpStar", 5, att);
        select.UpStarsAfter = Many<UISprite>("UpStarAfter", 5, att);
        select.LevelAfter = Add<UISprite>("LevelAfter", att);
        select.LevelLater = Add<UISprite>("LevelLater", att);
        select.Leveljiantou = Add<UISprite>("Leveljiantou", att);
        Button("Return1", att, go);
        select.UpAudio = Clip("UpAudio");
        return go;
    }

    private static GameObject SelectLevelsPrefab(GameObject prefabs)
    {
        GameObject go = Node("SelectLevels", prefabs);
        SelectLevels levels = go.AddComponent<SelectLevels>();
        // Ten grid cells and dots, one past the endless level: with every level unlocked the
        // screen opens on cell 9, whose Confirm leads past the last level.
        levels.Grid = Node("Grid", go);
        // LevelObjs has nine entries for levels 0 to 8, while levelTex has ten, one per cell.
        levels.LevelObjs = new GameObject[9];
        levels.levelTex = new Texture[10];
        for (int i = 0; i < 10; i++)
        {
            GameObject cell = Node(i.ToString(), levels.Grid);
            // Cells are 600 units apart along x, so cell 3 sits at 1800 and cell 9 at 5400.
            cell.transform.localPosition = new Vector3(600 * i, 0, 0);
            cell.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
            levels.levelTex[i] = new Texture { name = "Level" + i };
            if (i < 9)
            {
                levels.LevelObjs[i] = cell;
                Node("lock", cell);
                // The HideLevelStars node is named with the cell's number and holds three star
                // nodes, Star0 to Star2.
                HideLevelStars stars = Add<HideLevelStars>(i.ToString(), cell);
                stars.Stars = new GameObject[] { Node("Star0", stars.gameObject), Node("Star1", stars.gameObject), Node("Star2", stars.gameObject) };
            }
        }
        // Ten dots, one per grid cell including the extra tenth.
        levels.Points = Many<UISprite>("Point", 10, go);
        levels.LevelNameLabel = Add<UILabel>("LevelName", go);
        levels.LevelMissionLable = Many<UILabel>("Mission", 4, go);
        levels.MissionDotsSprite = Many<UISprite>("MissionDot", 4, go);
        levels.GameFacilityObj = Node("GameFacility", go);
        // Three facility sprites, one per difficulty button below.
        levels.facility = Many<UISprite>("Facility", 3, levels.GameFacilityObj);
        Button("Easy", levels.GameFacilityObj, go);
        Button("Normal", levels.GameFacilityObj, go);
        Button("Hard", levels.GameFacilityObj, go);
        levels.levelMat = new Material { name = "LevelMaterial" };
        levels.ConfirmBtn = Button("Confirm", go, go);
        Button("Return", go, go);
        levels.ViewUICamera = Node("ViewUICamera", go);
        levels.ViewUICamera.AddComponent<UIViewport>();
        // These two buttons call PreLevel and NextLevel on SelectLevels instead of ButtonMessage;
        // ArrowTFs holds them in that order.
        levels.ArrowTFs = new Transform[] { Button("PreLevel", go, go, "PreLevel").transform, Button("NextLevel", go, go, "NextLevel").transform };
        return go;
    }

    private static GameObject LoadingPrefab(GameObject prefabs)
    {
        GameObject go = Node("Loading", prefabs);
        Loading loading = go.AddComponent<Loading>();
        loading.load = Node("Load", go).transform;
        loading.startObj = Button("Start", go, go);
        loading.GiftObj = Node("GiftOffer", go);
        loading.PlaneObj = Node("PlaneOffer", go);
        UILabel tip = Add<UILabel>("BuyTip", loading.PlaneObj);
        tip.text = "Unlock the last plane";
        loading.BuyObjs = new GameObject[] { Button("Buy", loading.PlaneObj, go), tip.gameObject };
        // The buy button and its tip both start hidden, so Loading decides when to show them.
        loading.BuyObjs[0].SetActive(false);
        loading.BuyObjs[1].SetActive(false);
        loading.ps = Add<ParticleSystem>("Particle", go);
        return go;
    }

    private static GameObject GameRunPrefab(GameObject prefabs)
    {
        GameObject go = Node("GameRun", prefabs);
        go.tag = "GameRunTag";
        GameRun run = go.AddComponent<GameRun>();
        run.lifeLabel = Add<UILabel>("Life", go);
        run.goldLabel = Add<UILabel>("Gold", go);
        run.scoreLabel = Add<UILabel>("Score", go);
        run.bloodSprite = Add<UISprite>("Blood", go);
        Button("Pause", go, go);
        Button("Skill05", go, go);
        // Skill01 and Skill02 are kept because tweens, sprites and labels attach to them, while
        // Pause and Skill05 need only their names.
        GameObject skill01 = Button("Skill01", go, go);
        GameObject skill02 = Button("Skill02", go, go);
        run.skill01Scale = Tween<TweenScale>(skill01, null);
        run.skill01Color = Tween<TweenColor>(skill01, null);
        run.skill02Scale = Tween<TweenScale>(skill02, null);
        run.skill02Color = Tween<TweenColor>(skill02, null);
        run.SkillSprite = new UISprite[] { skill01.AddComponent<UISprite>(), skill02.AddComponent<UISprite>() };
        run.skillLabel = new UILabel[] { Add<UILabel>("SkillNum01", skill01), Add<UILabel>("SkillNum02", skill02) };
        // This reuses the BoxCollider that Button added, so these lines must come after the Button
        // calls.
        run.propBox = new BoxCollider[] { skill01.GetComponent<BoxCollider>(), skill02.GetComponent<BoxCollider>() };
        run.propWaitSprite = new UISprite[] { Add<UISprite>("Wait01", skill01), Add<UISprite>("Wait02", skill02) };
        // The wait overlays start empty.
        run.propWaitSprite[0].fillAmount = 0;
        run.propWaitSprite[1].fillAmount = 0;
        run.ShieldWaveObj = Node("ShieldWave", prefabs);
        run.GoldObj = Node("GoldCoin", prefabs);
        run.ShieldClip = Clip("ShieldClip");
        // The GiftTip screen is built as another holder child and handed to GameRun as a template.
        run.superGiftObj = GiftTipPrefab(prefabs);
        return go;
    }

    private static GameObject GiftTipPrefab(GameObject prefabs)
    {
        GameObject go = Node("GiftTip", prefabs);
        go.AddComponent<GiftTip>();
        Add<UILabel>("Text", go).text = "10 bombs + 10 shields + 5 lives";
        Button("close", go, go);
        Button("buy", go, go);
        return go;
    }

    private static GameObject PausePrefab(GameObject prefabs)
    {
        GameObject go = Node("GamePause", prefabs);
        Pause pause = go.AddComponent<Pause>();
        Button("Continue", go, go);
        Button("Return", go, go);
        // Restart plays its own press animation, which then restarts the level.
        GameObject restart = Button("Restart", go, go);
        // Restart scales its own transform when pressed, instead of a separate target.
        restart.GetComponent<MyUIButton>().tweenTarget = restart.transform;
        // The receiver is the pause screen, so Pause gets AnimaFinish when Restart's scale tween
        // ends.
        Tween<TweenScale>(restart, go);
        GameObject setting = Button("Setting", go, go);
        pause.musicSprite = setting.AddComponent<UISprite>();
        pause.VoideSlashObj = Node("VoideSlash", setting);
        pause.VibrateSlashObj = Node("VibrateSlash", Button("Vibrate", go, go));
        return go;
    }

    private static GameObject GameWinPrefab(GameObject prefabs)
    {
        GameObject go = Node("GameWin", prefabs);
        go.AddComponent<AudioSource>();
        GameWin win = go.AddComponent<GameWin>();
        // Mission data for all nine levels, built below.
        win.levelMission = LevelMissions();
        win.tween = new UITweener[] { Tween<TweenPosition>(Node("Panel", go), go) };
        win.StarsObj = new GameObject[] { Node("Star0", go), Node("Star1", go), Node("Star2", go) };
        // All three stars start hidden.
        foreach (GameObject star in win.StarsObj)
        {
            star.SetActive(false);
        }
        win.curScoreLabel = Add<UILabel>("CurScore", go);
        win.curGoldLabel = Add<UILabel>("CurGold", go);
        win.scoreLabel = Add<UILabel>("Score", go);
        win.goldLabel = Add<UILabel>("Gold", go);
        // Six enemy labels, one per entry of UIManager.enemyNum.
        win.enemeLabel = Many<UILabel>("Enemy", 6, go);
        win.clip = Clip("WinClip");
        foreach (string name in new string[] { "Return", "Next", "Rate", "MoreGame", "Share" })
        {
            Button(name, go, go);
        }
        return go;
    }

    /// <summary>
    /// Level missions: the missions SelectLevels.LevelMissionString describes, one row per mission and
    /// one column per level. The endless level 8 has none.
    /// </summary>
    private static LevelMission[] LevelMissions()
    {
        // Rows are the four mission slots and columns are levels 0 to 7; for example, types[1, 5]
        // is DestroyLandUnitsMore with number 35.
        MissionType[,] types =
        {
            { MissionType.NotHit, MissionType.NotHit, MissionType.NotHit, MissionType.NotHit, MissionType.NotHit, MissionType.NotHit, MissionType.NotHit, MissionType.NotHit },
            { MissionType.ScoreMore, MissionType.HurtLess, MissionType.ScoreMore, MissionType.HurtLess, MissionType.ScoreMore, MissionType.DestroyLandUnitsMore, MissionType.HurtLess, MissionType.HurtLess },
            { MissionType.ScoreLess, MissionType.DestroyPlaneMore, MissionType.DestroyLandUnitsMore, MissionType.DestroyLargeAircraftMore, MissionType.DestroyBatteryLess, MissionType.HardPass, MissionType.DestroyBoatMore, MissionType.HardPass },
            { MissionType.HardPass, MissionType.HardPass, MissionType.HardPass, MissionType.HardPass, MissionType.HardPass, MissionType.HardScoreMore, MissionType.HardPass, MissionType.HardScoreMore }
        };
        // "Destroy all" counts one less than the units the level holds.
        int[,] numbers =
        {
            { 1000, 1000, 1500, 1500, 1800, 1800, 2000, 2000 },
            { 8000, 1, 10000, 1, 13000, 35, 1, 1 },
            { 2000, 79, 29, 4, 1, 0, 9, 0 },
            { 0, 0, 0, 0, 0, 10000, 0, 6000 }
        };
        // Nine entries: levels 0 to 7 from the tables and the endless level 8.
        LevelMission[] missions = new LevelMission[9];
        for (int level = 0; level < 9; level++)
        {
            missions[level] = new LevelMission();
            for (int i = 0; i < 4; i++)
            {
                // Writes into missionList without creating it, so each new LevelMission must
                // already offer four slots; for example, level 1 slot 2 becomes DestroyPlaneMore
                // with 79.
                missions[level].missionList[i] = level < 8
                    ? new MissionList { missionType = types[i, level], MissionNumber = numbers[i, level] }
                    : new MissionList { missionType = MissionType.NoGet };
            }
        }
        return missions;
    }

    private static GameObject GameFailPrefab(GameObject prefabs)
    {
        GameObject go = Node("GameFail", prefabs);
        GameFail fail = go.AddComponent<GameFail>();
        fail.tween = new UITweener[] { Tween<TweenPosition>(Node("Panel", go), go) };
        fail.timerLabel = Add<UILabel>("Timer", go);
        fail.timerTweenScale = Tween<TweenScale>(fail.timerLabel.gameObject, null);
        // Overrides the 0.3-second default of Tween, and the tween has no receiver.
        fail.timerTweenScale.duration = 1f;
        GameObject resurgence = Button("Resurgence", go, go);
        fail.ResurgenceSprite = resurgence.AddComponent<UISprite>();
        // Yuan hangs inside the Resurgence button.
        fail.Yuan = Node("Yuan", resurgence);
        GameObject up = Button("Up", go, go);
        fail.UpPromptDotObj = Node("UpPromptDot", up);
        fail.UpPromptDotLable = Add<UILabel>("UpPromptDotLabel", fail.UpPromptDotObj);
        Button("Restart", go, go);
        Button("Return", go, go);
        fail.clip = Clip("TimerClip");
        return go;
    }

    private static GameObject GiftPrefab(GameObject prefabs)
    {
        GameObject go = Node("Gift", prefabs);
        Gift gift = go.AddComponent<Gift>();
        gift.wait = Node("Wait", go);
        gift.timeLabel = Add<UILabel>("GiftTime", gift.wait);
        gift.get = Node("Get", go);
        // GetCoins calls Gift's GetCoins method rather than ButtonMessage.
        Button("GetCoins", gift.get, go, "GetCoins");
        return go;
    }

    private static GameObject MessageDialogPrefab(GameObject prefabs)
    {
        GameObject go = Node("TipDialog", prefabs);
        Message message = go.AddComponent<Message>();
        message.titleLabel = Add<UILabel>("Title", go);
        message.textLabel = Add<UILabel>("Text", go);
        Button("OK", go, go);
        Button("Cancel", go, go);
        return go;
    }

    private static GameObject Node(string name, GameObject parent)
    {
        GameObject go = new GameObject(name);
        // A node under an inactive parent is itself inactive in the hierarchy, which is how the
        // holder keeps its templates from running.
        go.transform.parent = parent.transform;
        return go;
    }

    private static T Add<T>(string name, GameObject parent) where T : Component, new()
    {
        return Node(name, parent).AddComponent<T>();
    }

    private static T[] Many<T>(string name, int count, GameObject parent) where T : Component, new()
    {
        T[] items = new T[count];
        for (int i = 0; i < count; i++)
        {
            // The index is appended to the name: Many with "Point" and 4 gives Point0 to Point3.
            items[i] = Add<T>(name + i, parent);
        }
        return items;
    }

    /// <summary>
    /// A button: a collider and a MyUIButton sending its name to the prefab.
    /// </summary>
    private static GameObject Button(string name, GameObject parent, GameObject target, string functionName = "ButtonMessage")
    {
        GameObject go = Node(name, parent);
        // The collider gives the button a hit area; GameRun later reuses it as a prop box.
        go.AddComponent<BoxCollider>();
        MyUIButton button = go.AddComponent<MyUIButton>();
        // The target is the screen root rather than the parent, so buttons nested in panels still
        // reach the screen's script.
        button.sendTarget = target.transform;
        // Defaults to ButtonMessage; only the level arrows and GetCoins pass another name.
        button.functionName = functionName;
        return go;
    }

    /// <summary>
    /// A screen tween: starts disabled and reports AnimaFinish to the receiver when it ends.
    /// </summary>
    private static T Tween<T>(GameObject go, GameObject receiver) where T : UITweener, new()
    {
        T tween = go.AddComponent<T>();
        tween.duration = 0.3f;
        // Starts disabled so the tween does not play when the screen appears; it plays only when
        // enabled.
        tween.enabled = false;
        if (receiver != null)
        {
            tween.eventReceiver = receiver;
            tween.callWhenFinished = "AnimaFinish";
        }
        return tween;
    }

    private static AudioClip Clip(string name)
    {
        // An empty clip that carries only its name.
        return new AudioClip { name = name };
    }
}
