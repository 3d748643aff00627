/*
 * Drives the plane selection screen: the player steps through four plane slots, sees each one's
 * stats, stars and price, buys or unlocks a plane with gold, diamonds or a store payment, upgrades
 * it, and then goes to level select or back to the main menu. Start picks the first plane and
 * fills the UI, Update runs a small state machine tied to the intro and plane-switch animations,
 * and ButtonMessage sends button names to the buy, upgrade and navigation code. Most state lives
 * in statics on UIManager and PCManager (plane unlock flags, per-plane stats, currency, focus
 * string, click and purchase locks), so each change refreshes the UI through ChangeAtt and
 * ChangeBuyButton and is then saved. Store purchases finish in the named callback methods, each of
 * which gets a result string.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

[System.Serializable]
public class SelectPlane : MonoBehaviour
{

	public Transform panel;
	public UISprite[] planeName;
	public UISprite[] Stars;
	public UISprite[] Point;


	public UISprite[] fire;
	public UISprite[] dodge;
	public UISprite[] armor;

	public UILabel coinsLabel;
	public UILabel DiamondsLabel;

	public GameObject payObj;
	public GameObject PlaneShowObj;
	public GameObject AddAttPanelObj;
	GameObject InstantiatePlaneShow;

    public GameObject[] arrowObj;
    public TweenPosition[] arrowTP;

	public UISprite PowerfulUpgradeSprite;


	public GameObject[] buttonObj;
	public GameObject DownSprite;
	public GameObject UpSprite;
	public GameObject ShuSprite;
	public GameObject DiXiaSprite;

	public GameObject NewHandGiftPlaneObj;
	public GameObject NewHandGiftObj;

	/// <summary>
	/// Always curPlane + 1. It builds the "plane0N" clip name for the intro animation, so curPlane
	/// 2 gives "plane03".
	/// </summary>
	int curPlanePlusOne;

	/// <summary>
	/// Holds the name of the last button accepted by ButtonMessage, and the switch there reads it.
	/// AnimaFinish clears it to empty.
	/// </summary>
	string curButton = "init";

	/// <summary>
	/// Screen state read by Update. -1 waits for the intro animation to end, 0 is idle selection,
	/// and 2 is set by "Return" and waits for the camera tween before the screen is destroyed.
	/// </summary>
	int state = -1;

	bool playNameAnima;
	/// <summary>
	/// Latch for CheckUIAnima. It is set once the tracked clip is seen playing and cleared again
	/// when that clip stops.
	/// </summary>
	bool checkAnima;


	Animation uiAnima;
	TweenTransform uiAnimaCamera;
	Transform CameraA;

	/// <summary>
	/// Static handle to the live instance, assigned in Start.
	/// </summary>
	public static SelectPlane select_plane;
	/// <summary>
	/// Static, so it keeps its value across new instances of this screen. This makes the Android
	/// banner call in Start run at most once per process.
	/// </summary>
	public static bool IsBannerAd;

	public TweenPosition attPanelTP;
	public UISprite attBlackSprite;
	public BoxCollider attBlockCollider;

	int curCoins;
	int c;
	float coinsTime;
	int curDiamonds;
	int d;
	float diamondsTime;
	float addTime;
	bool changeAdd;

	void Start()
	{

		// The banner is requested only on Android and only the first time, because IsBannerAd
		// stays true afterwards.
		if(Application.platform == RuntimePlatform.Android && !IsBannerAd)
		{
			Adunion4Unity.Instance.showBannerAd(7);
			IsBannerAd = true;
		}
		select_plane = this;
        curCoins=UIManager.golds;     
		curDiamonds = UIManager.Diamonds;
        DiamondsLabel.text = curDiamonds.ToString();
        coinsLabel.text = curCoins.ToString();

		// The new-player gift button is shown while plane slot 1 is still locked. Buying that slot
		// in any way hides it again.
		if (UIManager.planeUnlock [1] == 0) {
			NewHandGiftObj.SetActive (true);
		}

		// Coming back from a failed game skips the intro: the plane list is hidden and the upgrade
		// panel opens at once. On this path uiAnima, uiAnimaCamera and CameraA are never looked
		// up, and Update skips its state machine while isGameFail is true.
		if (UIManager.isGameFail)
		{
			for (int i = 0; i < SelectPlanesObj.Length; i++) {
				SelectPlanesObj [i].SetActive (false);
			}
			ChangeAtt();
			UIManager.UIFocus = "UpAtt";
			AttPanel();
		}
		else
		{
			RenderSettings.ambientLight = new Color(0.64f, 0.64f, 0.64f, 1);
			UIManager.UIManagerScript.PlayMusic (0);
			// The animation object is cached on UIManager, so the tag search runs only when no
			// earlier instance has stored it.
			if (UIManager.uiAnimaObj == null) {
				UIManager.uiAnimaObj = GameObject.FindGameObjectWithTag ("UIAnimaTag");
			}
			uiAnimaCamera = GameObject.FindGameObjectWithTag ("uiAnimaCameraTag").GetComponent<TweenTransform>();
			CameraA = GameObject.FindGameObjectWithTag ("CameraA").transform;
			uiAnima = UIManager.uiAnimaObj.GetComponent<Animation> ();
			// Blocks ButtonMessage until Update sees the intro clip end and releases the lock in
			// state -1.
			UIManager.isClickButton = true;
			UIManager.UIFocus = "selectPlane";
			
			// SelectPlaneAnimation must run first, because it sets curPlane, which every Change*
			// call after it reads.
			SelectPlaneAnimation ();
			ChangeBuyButton ();
			ChangePlaneName ();
			ChangePlaneFight ();
			ChangePoint ();
			ChangeAtt();
			ChangeArrow();
		}
	}

	/// <summary>
	/// Restarts the down/up sprite tweens from their start values. Reset rewinds each tween and
	/// enabling it plays it again.
	/// </summary>
	void PlayAnim01()
	{
		DownSprite.GetComponent<TweenScale>().Reset();
		UpSprite.GetComponent<TweenColor>().Reset();

		DownSprite.GetComponent<TweenScale>().enabled=true;
		UpSprite.GetComponent<TweenColor>().enabled = true;


	}
	void PlayAnim02()
	{
		ShuSprite.GetComponent<TweenPosition> ().Reset ();
		DiXiaSprite.GetComponent<TweenPosition> ().Reset ();

		ShuSprite.GetComponent<TweenPosition> ().enabled = true;
		DiXiaSprite.GetComponent<TweenPosition> ().enabled = true;
		
	}


	string planeAnima;
	string[] planeAnima1 = { "plane01", "plane02", "plane03", "plane04" };
	string[] planeAnima2 = { "plane02R", "plane03R", "plane04R" };
	public static int curPlane = 0;


	/// <summary>
	/// Chooses the starting plane and plays its intro clip. On a normal return, or on the first
	/// install, it reuses PCManager's currentPC. Right after the game begins it instead moves to
	/// the first slot whose unlock flag is not 1.
	/// </summary>
	void SelectPlaneAnimation()
    {
		if (!UIManager.isGameBegin || UIManager.intFirstInstall == 1) {
			curPlane = PCManager.PCManagerScript.currentPC;
			curPlanePlusOne = curPlane + 1;

		} else {
			// With planeUnlock {1,1,0,0} the loop stops at i = 2. If all four are unlocked it runs
			// off the end at 4, and the clamp below brings it back to 3, the last valid slot.
			int i = 0;
			for (; i < UIManager.planeUnlock.Length; i++) {
				if (UIManager.planeUnlock [i] != 1) {
					break;
				}
			}

			if (i > 3) {
				i = 3;
			}
			curPlane = i;
			curPlanePlusOne = i + 1;
		}

		// Clearing the flag means that later visits to this screen take the currentPC branch.
		UIManager.isGameBegin = false;
		// The clip name is built from the slot number, so it has to match the entries in
		// planeAnima1. For example, curPlane 3 gives "plane04".
		uiAnima.CrossFade ("plane0" + curPlanePlusOne, 0.5f);
		planeAnima = "plane0" + curPlanePlusOne;

    }

	void OnEnable()
	{
		// Unity calls OnEnable before Start on the first enable, so this runs ChangeAtt with the
		// static curPlane left from any earlier instance. It also runs again on every later
		// re-enable.
		ChangeAtt ();
	}

    void Update()
    {
		// Polls the shared currency values every frame, so purchases made elsewhere show up here.
		ChangeCoins ();

		if (!UIManager.isGameFail) {
			switch (state) {
			case -1:
				// CheckUIAnima returns true only on the frame the intro clip stops. That frame
				// reveals the panel, moves to state 0 and lets clicks through.
				if (CheckUIAnima ()) {
					panel.localScale = Vector3.one;
					Invoke ("NameAnimaPlay", 0f);
					state = 0;
					UIManager.isClickButton = false;

				}
				break;
			case 0:			
				// In state 0 this releases the click lock that the arrow buttons set, once the
				// plane-switch clip has finished.
				if (CheckUIAnima ()) {
					UIManager.isClickButton = false;
				}
				// Rebuilt every frame, so the buy/upgrade button follows unlocks that arrive from
				// payment callbacks.
				ChangeBuyButton ();


				break;
			case 2:
				// Waits for the camera tween started by "Return" to stop before it tears the
				// screen down and opens the main menu.
				if (!uiAnimaCamera.enabled) {
					Destroy (this.gameObject);
					UIManager.UIManagerScript.UpdateMenu (UIManager.UISTATE.MainMenu);

				}
				break;
			}
		}
    }

	/// <summary>
	/// Each call flips the attribute panel tween between its two ends, so calls must alternate open
	/// and close. Callers set UIFocus first: "selectPlane" means the panel is closing, which lifts
	/// the dark overlay and input blocker and brings back buttonObj 0 and 1. Any other focus means
	/// it is opening.
	/// </summary>
	void AttPanel()
	{
		
		if (UIManager.UIFocus == "selectPlane") {
			attPanelTP.Toggle ();
			attBlackSprite.enabled = false;
			attBlockCollider.enabled = false;
			NGUITools.SetActive (buttonObj [0], true);
			NGUITools.SetActive (buttonObj [1], true);
		} else {
			attPanelTP.Toggle ();
			attBlackSprite.enabled = true;
			attBlockCollider.enabled = true;

			NGUITools.SetActive (buttonObj [0], false);
			NGUITools.SetActive (buttonObj [1], false);
		}
	}

	void ChangeCoins()
	{
		// The label text is rewritten only when the value has changed, not on every frame.
		if (curCoins != UIManager.golds) 
		{
			curCoins = UIManager.golds;
			coinsLabel.text = curCoins.ToString ();
		} 
		else 
		{
			
		}
		if (curDiamonds != UIManager.Diamonds) 
		{
			curDiamonds = UIManager.Diamonds;
			DiamondsLabel.text = curDiamonds.ToString ();
		}
	}
	public GameObject[] addAttButton;
	public GameObject PowerfulUpgradeObj;

	public UISprite[] upSprite01;
	public UISprite[] upSprite02;
	public UISprite[] upSprite03;

	public UILabel upLabel01;
	public UILabel upLabel02;
	public UILabel upLabel03;

	public UISprite[] UpStars;
	public UISprite[] UpStarsAfter;
	public UISprite LevelAfter;
	public UISprite LevelLater;
	public UISprite Leveljiantou;

	public GameObject GreenArrowsObj;
	public UISprite GoldsSprite;
	public GameObject UpPromptDotObj;
	public GameObject[] SelectPlanesObj;

	public AudioClip UpAudio;
	public UILabel UpPromptDotLable;

	public GameObject LevelMaxObj;
	public GameObject BuyObj;

	/// <summary>
	/// Upgrades left for the current plane, fireAttFull minus fireAtt. It is static, so other
	/// scripts can read it; it is written only when the plane is unlocked.
	/// </summary>
	public static int CanUpIndex;

	/// <summary>
	/// Refreshes the whole upgrade area for curPlane: remaining-upgrade badge, before and after
	/// stars, currency icon, cost label, the five stat bars, and a fresh plane preview. Purchases,
	/// plane switches and upgrades all finish by calling it.
	/// </summary>
	void ChangeAtt()
	{
		////////////升级**************************************************************************

		if (UIManager.planeUnlock [curPlane] == 1) {
			CanUpIndex = PCManager.PCManagerScript.pc [curPlane].fireAttFull - PCManager.PCManagerScript.pc [curPlane].fireAtt;

			// Level is counted from a maximum of 5. With fireAttFull 5 and fireAtt 2, CanUpIndex
			// is 3 and level is 2.
			int level = 5 - CanUpIndex;

			if (CanUpIndex > 0) {
				BuyObj.SetActive (true);
				UpPromptDotObj.SetActive (true);
				LevelMaxObj.SetActive (false);
				UpPromptDotLable.text =CanUpIndex.ToString();
			} else {
				// At full level, achievement 7 is reported every time this refresh runs.
				UIManager.ChangeAchievement (7);
				BuyObj.SetActive (false);
				LevelMaxObj.SetActive (true);
				UpPromptDotObj.SetActive (false);
			}

			// UpStars marks the first level slots with "star0", and UpStarsAfter marks one more.
			// With level 2 that is slots 0–1 and 0–2. UpStarsAfter must be at least as long as
			// UpStars.
			for (int i = 0; i < UpStars.Length; i++) {
				if (i < level) {
					UpStars [i].spriteName = "star0";
				} else {
					UpStars [i].spriteName = "star1";
				}

				if (i < level + 1) {
					UpStarsAfter [i].spriteName = "star0";
				} else {
					UpStarsAfter [i].spriteName = "star1";
				}
			}

			if (level < 5) {
				Leveljiantou.enabled=true;
				LevelAfter.spriteName = "UpAfter";
				LevelLater.spriteName = "UpLater";
			} else {
				Leveljiantou.enabled = false;
				LevelAfter.spriteName = "UpedMax";
				LevelLater.spriteName = "UpedMax";
			}

			// The cost icon follows the same split that UpCommon1 uses to pay: level below 2 means
			// upCoinsIndex is above 2, which is paid in gold, and levels 2 to 4 are paid in
			// diamonds.
			if (level < 2) {
				GoldsSprite.spriteName = "gold";
				GoldsSprite.enabled = true;
				upLabel01.enabled = true;

			} else if (level < 5) {
				GoldsSprite.spriteName = "Diamond";
				GoldsSprite.enabled = true;
				upLabel01.enabled = true;
			} else {
				GoldsSprite.enabled = false;
				upLabel01.enabled = false;
			}

		} else {
			BuyObj.SetActive (true);
			UpPromptDotObj.SetActive (false);
			LevelMaxObj.SetActive (false);
		}

		if (PCManager.PCManagerScript.pc[curPlane].fireAtt >= PCManager.PCManagerScript.pc[curPlane].fireAttFull) {
			NGUITools.SetActive (addAttButton [0], false);
		} else {
			NGUITools.SetActive(addAttButton[0], true);

			// Picks the cost of the next step from attUpCoins, counting down from the end.
			// fireAttFull 5 and fireAtt 2 read index 2. The branch runs only when fireAtt is below
			// full, so the index is never negative.
			int upCoinsIndex = PCManager.PCManagerScript.pc [curPlane].fireAttFull - PCManager.PCManagerScript.pc[curPlane].fireAtt - 1;
			upLabel01.text = PCManager.PCManagerScript.pc [curPlane].attUpCoins [upCoinsIndex].ToString ();
		}



		// Each bar fill is (stat / 2 + curPlane + 0.5) / 9, so later planes start from a higher
		// base. For example, fireAtt 2 on plane 1 gives (1 + 1.5) / 9 ≈ 0.28. Bar 3 previews the
		// next level (3 / 2 + 1.5) / 9 ≈ 0.33 while an upgrade is still possible, and bar 4 shows
		// the plane's maximum.
		for (int i = 0; i < fire.Length; i++) {
			if (i == 3 && PCManager.PCManagerScript.pc [curPlane].fireAtt < PCManager.PCManagerScript.pc [curPlane].fireAttFull) {
				fire [i].fillAmount = (((PCManager.PCManagerScript.pc [curPlane].fireAtt + 1) / 2f + curPlane + 0.5f) / 9f);
				dodge [i].fillAmount = (((PCManager.PCManagerScript.pc [curPlane].dodgeAtt + 1) / 2f + curPlane + 0.5f) / 9f);
				armor [i].fillAmount = (((PCManager.PCManagerScript.pc [curPlane].armorAtt + 1) / 2f + curPlane + 0.5f) / 9f);

			} else if (i == 4) {
				fire [i].fillAmount = ((PCManager.PCManagerScript.pc [curPlane].fireAttFull / 2f + curPlane + 0.5f) / 9f);
				dodge [i].fillAmount = ((PCManager.PCManagerScript.pc [curPlane].dodgeAttFull / 2f + curPlane + 0.5f) / 9f);
				armor [i].fillAmount = ((PCManager.PCManagerScript.pc [curPlane].armorAttFull / 2f + curPlane + 0.5f) / 9f);
			} else {
				fire [i].fillAmount = ((PCManager.PCManagerScript.pc [curPlane].fireAtt / 2f + curPlane + 0.5f) / 9f);
				dodge [i].fillAmount = ((PCManager.PCManagerScript.pc [curPlane].dodgeAtt / 2f + curPlane + 0.5f) / 9f);
				armor [i].fillAmount = ((PCManager.PCManagerScript.pc [curPlane].armorAtt / 2f + curPlane + 0.5f) / 9f);

			}
		}

		// The full-upgrade offer is shown exactly when the single-step upgrade button is shown.
		if (addAttButton [0].activeSelf) {
			NGUITools.SetActive (PowerfulUpgradeObj, true);
		} else {
			NGUITools.SetActive (PowerfulUpgradeObj, false);
		}

		// The old preview is destroyed before a new one is made, so AddAttPanelObj keeps a single
		// preview child no matter how often this runs.
		if (InstantiatePlaneShow != null) {
			Destroy (InstantiatePlaneShow);
		}
		InstantiatePlaneShow = (GameObject)Instantiate (PlaneShowObj);
		InstantiatePlaneShow.transform.parent = AddAttPanelObj.transform;
		InstantiatePlaneShow.transform.localPosition = Vector3.zero;
		InstantiatePlaneShow.transform.localScale = Vector3.one;


	}

	/// <summary>
	/// Two-phase check on planeAnima: first it waits to see the clip playing, then it returns true
	/// once, on the first call after the clip stops. If the clip never starts, it never returns
	/// true.
	/// </summary>
	bool CheckUIAnima()
	{
		if (!checkAnima) {
			if (uiAnima.IsPlaying (planeAnima)) {
				checkAnima = true;
			}
		} else {
			if (!uiAnima.IsPlaying (planeAnima)) {
				checkAnima = false;
				return true;
			}
		}
		return false;
	}

    void NameAnimaPlay()
    {
		playNameAnima = true;
    }


	/// <summary>
	/// Turns every star off, then turns on the first curPlane + 2. Plane 3 needs at least 5 entries
	/// in Stars.
	/// </summary>
	void ChangePlaneFight()
	{
		for (int i = 0; i <Stars.Length; i++) {
			Stars [i].gameObject.SetActive (false);
		}

		for (int i = 0; i < curPlane+2;i++) {
			Stars [i].gameObject.SetActive (true);
		}

	}
    /// <summary>
    /// Shows only the name sprite at index curPlane, so planeName needs an entry for each of the
    /// four slots.
    /// </summary>
    void ChangePlaneName()
    {
        for (int i = 0; i < planeName.Length; i++)
        {
            planeName[i].gameObject.SetActive(false);
        }

        planeName[curPlane].gameObject.SetActive(true);
    }


    void ChangePoint()
    {
        for (int i = 0; i < Point.Length; i++)
        {
            Point[i].spriteName = "blackPoint";
        }
        Point[curPlane].spriteName = "lightPoint";
    }

	public UISprite BuySprite;
	public UISprite BuyBg;
	public GameObject lockObj;
	public UILabel planePrice;
	public GameObject yuanObj;
	public UISprite planePriceSprite;
	/// <summary>
	/// Unlock price per slot. Slot 1 is charged in gold and slot 2 in diamonds. Slot 3 is only
	/// shown, beside yuanObj, and is bought through a store payment. Slot 0 is never priced.
	/// </summary>
	int[] price = {0,45000,40,40};

	float amount;
	bool nameAnimaRewind;
	float p;
	float t;
	/// <summary>
	/// Holds the result of the last currency check in Confirm or BuyPlane, written just before it
	/// is read.
	/// </summary>
	bool CanPay;

	/// <summary>
	/// An unlocked plane gets the yellow upgrade button with no price. A locked one gets the green
	/// buy button, the lock icon and a price label whose icon depends on the slot.
	/// </summary>
	void ChangeBuyButton()
	{
        
		if (UIManager.planeUnlock[curPlane] == 1) {


			BuyBg.spriteName = "yellow";
			BuyBg.MakePixelPerfect();
			BuySprite.spriteName = "upgrade01";
			lockObj.SetActive (false);
			NGUITools.SetActive (planePrice.gameObject, false);
			NGUITools.SetActive (planePriceSprite.gameObject, false);
			yuanObj.SetActive (false);
		} else {

			if (curPlane == 1) {
				planePrice.text = price [curPlane].ToString ();
				planePriceSprite.spriteName = "gold";
				NGUITools.SetActive (planePriceSprite.gameObject, true);
				yuanObj.SetActive (false);

			} else if (curPlane == 2) {
				planePrice.text = price [curPlane].ToString ();
				planePriceSprite.spriteName = "Diamond";
				NGUITools.SetActive (planePriceSprite.gameObject, true);
				yuanObj.SetActive (false);
				
			}else if (curPlane == 3) {
				planePrice.text = price [curPlane].ToString ();
				NGUITools.SetActive (planePriceSprite.gameObject, false);
				yuanObj.SetActive (true);

			}

			BuyBg.spriteName = "green";
			BuyBg.MakePixelPerfect();
			BuySprite.spriteName = "buy";	
			lockObj.SetActive (true);
			NGUITools.SetActive (planePrice.gameObject, true);
		}
	}

	/// <summary>
	/// Rewind plays the reverse clip when moving left. planeAnima2 is indexed by the new curPlane,
	/// so going from 1 to 0 plays "plane02R". Storing the name lets CheckUIAnima watch for that
	/// clip to end.
	/// </summary>
	void ChangePlane(bool Rewind)
    {
		if (Rewind) {
			uiAnima.Play (planeAnima2 [curPlane]);
			planeAnima = planeAnima2[curPlane];
		} else {
			uiAnima.Play (planeAnima1 [curPlane]);
			planeAnima = planeAnima1[curPlane];
		}

		ChangeAtt ();

    }

    /// <summary>
    /// Hides the left arrow on the first slot and the right arrow on the last. Both arrow tweens
    /// are reset in every case.
    /// </summary>
    void ChangeArrow()
    {
        if (curPlane == 0)
        {
            arrowObj[0].SetActive(false);
            arrowTP[0].Reset();
        }
        else
        {
            arrowObj[0].SetActive(true);
            arrowTP[0].Reset();
        }


        if (curPlane == 3)
        {
            arrowObj[1].SetActive(false);
            arrowTP[1].Reset();
        }
        else
        {
            arrowObj[1].SetActive(true);
            arrowTP[1].Reset();
        }


    }

    void AnimaFinish()
    {
        UIManager.isClickButton = false;
		curButton = string.Empty;
    }

    /// <summary>
    /// Entry point for button names. Nothing is handled while isClickButton is set, and that lock
    /// is released by Update, AnimaFinish or the payment callbacks.
    /// </summary>
    void ButtonMessage(string name)
    {
		if (UIManager.isClickButton) {
			return;
		}

        curButton = name;

        switch (curButton)
        {
            case "HintArrowsR":
			// The click lock set here is held until Update sees the switch clip finish. At the
			// last slot nothing plays, so it is released at once.
			if (UIManager.UIFocus == "selectPlane") {
				UIManager.isClickButton = true;
				if (curPlane < 3) {
					curPlane += 1;
					ChangePlane (false);
					ChangePlaneName ();
					ChangePlaneFight ();
					ChangePoint ();


				} else {
					UIManager.isClickButton = false;
				}
				ChangeArrow ();


			}
                break;
            case "HintArrowsL":
			if (UIManager.UIFocus == "selectPlane") {
				UIManager.isClickButton = true;
				if (curPlane > 0) {
					curPlane -= 1;
					ChangePlane (true);
					ChangePlaneName ();
					ChangePlaneFight ();
					ChangePoint ();

				} else {
					UIManager.isClickButton = false;
				}
				ChangeArrow ();
			}
                break;
            // After a failed game this button leaves for the fail screen. Otherwise it closes the
            // upgrade panel, but only when that panel is open.
            case "Return1":
			if (UIManager.isGameFail) {
				UIManager.UIManagerScript.UpdateMenu (UIManager.UISTATE.GameFail);
				Destroy (this.gameObject);
			} else {
				if (UIManager.UIFocus == "UpAtt") {
					UIManager.UIFocus = "selectPlane";
					for (int i = 0; i < SelectPlanesObj.Length; i++) {
						SelectPlanesObj [i].SetActive (true);
					}
					AttPanel ();
				}
			}

			break;
		case "Return":
			if(UIManager.UIFocus == "selectPlane")
			{
				// Return copies the current camera pose into CameraA so the camera tween starts
				// from where it is now. It then hides the UI and enters state 2, which waits for
				// the tween to end.
				if (UIManager.UIManagerScript.curGiftObj) {
					Destroy (UIManager.UIManagerScript.curGiftObj.gameObject);
				}
				UIManager.isClickButton = true;

				CameraA.position = uiAnimaCamera.transform.position;
				CameraA.rotation = uiAnimaCamera.transform.rotation;
				uiAnimaCamera.from = CameraA;

				NGUITools.SetActiveChildren(this.gameObject, false);

				uiAnimaCamera.Reset ();
				uiAnimaCamera.enabled = true;

				state = 2;


			}

			break;
		case "Confirm":
			if (UIManager.UIFocus == "selectPlane") {
				if (UIManager.planeUnlock [curPlane] == 1) {
					UIManager.isClickButton = true;
					PCManager.PCManagerScript.currentPC = curPlane;
					UIManager.UIManagerScript.UpdateMenu (UIManager.UISTATE.SelectLevels);


				} else {
					// Slot 1 is paid in gold and slot 2 in diamonds. When LessGold or LessDiamonds
					// reports false, a store purchase with a named callback is started instead.
					if (curPlane == 1 || curPlane == 2) {
						if (curPlane == 1 ) {

							if (UIManager.LessGold (price [curPlane])) {
								CanPay = true;
								NewHandGiftObj.SetActive (false);
							} else {
								CanPay = false;
							}
							
						}else if(curPlane == 2 ){

							if (UIManager.LessDiamonds (price [curPlane])) {
								CanPay = true;
							} else {
								CanPay = false;
							}
												

						}

						// A successful currency payment unlocks the plane, saves, and goes
						// straight to level select with that plane as currentPC.
						if (CanPay) {
							UIManager.planeUnlock [curPlane] = 1;
							ChangeBuyButton ();
							ChangeAtt ();
							UIManager.UIManagerScript.SaveData ();
							UIManager.isClickButton = true;
							PCManager.PCManagerScript.currentPC = curPlane;
							UIManager.UIManagerScript.UpdateMenu (UIManager.UISTATE.SelectLevels);
						} else {
							// IsBuyButton allows only one purchase flow at a time. Every callback
							// below clears it whatever the result.
							if (UIManager.IsBuyButton == false) {
								UIManager.IsBuyButton = true;
								if (curPlane == 1) {
									PaymentUnityDemo.Buy (IAPEnum.fighter, gameObject, "BuyPlane1");
								} else if (curPlane == 2) {
									PaymentUnityDemo.Buy (IAPEnum.hawknight, gameObject, "BuyPlane2");
								}
							}
						}
					}

					if (curPlane == 3) {
						if (UIManager.IsBuyButton == false) {
							UIManager.IsBuyButton = true;
							PaymentUnityDemo.Buy (IAPEnum.dodo, gameObject, "BuyPlane3");
						}
					}
				}
			}
            break;
		case "Buy":
			BuyPlane ();
			break;
		case "BuyGift":
			if (UIManager.IsBuyButton) {
				return;
			}
			UIManager.IsBuyButton = true;
			PaymentUnityDemo.Buy (IAPEnum.bird, gameObject, "BuyNewHandGift");

			break;
		case "CloseGiftPlane":
			NewHandGiftPlaneObj.SetActive (false);
			break;
		case "NewHandGift":
			NewHandGiftPlaneObj.SetActive (true);
			break;
		case "Lock":
			BuyPlane ();
			break;
		case "Pay":

			UIManager.isClickButton = true;
			UIManager.UIManagerScript.UpdateMenu (UIManager.UISTATE.GameShop);
			break;
		case "Coins":
			UIManager.isClickButton = true;
			UIManager.UIManagerScript.UpdateMenu (UIManager.UISTATE.GameShop);
			break;
		case "Diamond":
			UIManager.isClickButton = true;
			UIManager.UIManagerScript.UpdateMenu (UIManager.UISTATE.GameShop);
			break;
		case "UpCommon1":
			// Same index as in ChangeAtt: fireAttFull - fireAtt - 1. Above 2 the step is paid in
			// gold, and at 2 or below in diamonds. The button is active only while fireAtt is
			// below full, so the index is at least 0.
			int upCoinsIndex = PCManager.PCManagerScript.pc [curPlane].fireAttFull - PCManager.PCManagerScript.pc[curPlane].fireAtt - 1;
			bool paid;
			if (upCoinsIndex > 2) {
				if (UIManager.LessGold (PCManager.PCManagerScript.pc [curPlane].attUpCoins [upCoinsIndex])) {
					paid = true;
				} else {
					paid = false;
				}
			} else {
				if (UIManager.LessDiamonds (PCManager.PCManagerScript.pc [curPlane].attUpCoins [upCoinsIndex])) {
					paid = true;
				} else {
					paid = false;
				}
			}

			if (paid) {
				// One upgrade raises all three stats together. ChangeAtt works out the level from
				// fireAtt alone.
				PCManager.PCManagerScript.pc [curPlane].fireAtt++;
				PCManager.PCManagerScript.pc [curPlane].dodgeAtt++;
				PCManager.PCManagerScript.pc [curPlane].armorAtt++;
				if (UIManager.playMusic) {
					NGUITools.PlaySound (UpAudio);
				}
				ChangeAtt ();
				UIManager.UIManagerScript.SaveData ();
			} else {
				if (UIManager.IsBuyButton == false) {
					UIManager.IsBuyButton = true;

					// The store product depends on which step failed to pay. From fireAtt 0 with
					// full 5 the index is 4, which calls UpCommonGold1.
					if (upCoinsIndex == 4) {
						PaymentUnityDemo.Buy (IAPEnum.fighter, gameObject, "UpCommonGold1");
					} else if (upCoinsIndex == 3) {
						PaymentUnityDemo.Buy (IAPEnum.fighter, gameObject, "UpCommonGold2");
					} else if (upCoinsIndex == 2) {
						PaymentUnityDemo.Buy (IAPEnum.diamonds30, gameObject, "UpCommonDiamonds30");
					} else if (upCoinsIndex == 1) {
						PaymentUnityDemo.Buy (IAPEnum.diamonds50, gameObject, "UpCommonDiamonds50");
					} else if (upCoinsIndex == 0) {
						PaymentUnityDemo.Buy (IAPEnum.diamonds80, gameObject, "UpCommonDiamonds80");
					}
				}
			}
			break;
		case "PowerfulUpgrade":
			if (UIManager.IsBuyButton == false) {
				UIManager.IsBuyButton = true;
				PaymentUnityDemo.Buy (IAPEnum.powerful, gameObject, "PowerfulUpgradeMessage");
			}
			break;

		default:
			break;
		}
    }

	/// <summary>
	/// On an unlocked plane this opens the upgrade panel. On a locked plane it follows the same
	/// purchase path as Confirm, but stays on this screen and releases the click lock afterwards.
	/// </summary>
	void BuyPlane()
	{
		if (UIManager.UIFocus == "selectPlane") {
			if (UIManager.planeUnlock [curPlane] == 1) {
				UIManager.UIFocus = "UpAtt";
				for (int i = 0; i < SelectPlanesObj.Length; i++) {
					SelectPlanesObj [i].SetActive (false);
				}
				AttPanel ();

			} else {
				if (curPlane == 1 || curPlane == 2) {
					if (curPlane == 1) {

						if (UIManager.LessGold (price [curPlane])) {
							CanPay = true;
							NewHandGiftObj.SetActive (false);
						} else {
							CanPay = false;
						}

					} else if (curPlane == 2) {

						if (UIManager.LessDiamonds (price [curPlane])) {
							CanPay = true;
						} else {
							CanPay = false;
						}


					}

					if (CanPay) {
						UIManager.planeUnlock [curPlane] = 1;
						ChangeBuyButton ();
						if (UIManager.playMusic) {
							NGUITools.PlaySound (UpAudio);
						}
						ChangeAtt ();
						UIManager.isClickButton = false;
						UIManager.UIManagerScript.SaveData ();
					} else {
						if (UIManager.IsBuyButton == false) {
							UIManager.IsBuyButton = true;
							if (curPlane == 1) {
								PaymentUnityDemo.Buy (IAPEnum.fighter, gameObject, "BuyPlane1");
							} else if (curPlane == 2) {
								PaymentUnityDemo.Buy (IAPEnum.hawknight, gameObject, "BuyPlane2");
							}
						}
					}
				}

				if (curPlane == 3) {
					if (UIManager.IsBuyButton == false) {
						UIManager.IsBuyButton = true;
						PaymentUnityDemo.Buy (IAPEnum.dodo, gameObject, "BuyPlane3");
					}
				}
			}
		}
	}

	/// <summary>
	/// Payment callback for the full upgrade. On "Positive" it sets all three stats of curPlane to
	/// their maximum. Any other result only clears the purchase lock.
	/// </summary>
	void PowerfulUpgradeMessage(string result)
	{
		if (result == "Positive") {
			UIManager.ChangeAchievement (4);
			PCManager.PCManagerScript.pc [curPlane].fireAtt = PCManager.PCManagerScript.pc [curPlane].fireAttFull;
			PCManager.PCManagerScript.pc [curPlane].dodgeAtt = PCManager.PCManagerScript.pc [curPlane].dodgeAttFull;
			PCManager.PCManagerScript.pc [curPlane].armorAtt = PCManager.PCManagerScript.pc [curPlane].armorAttFull;
			if (UIManager.playMusic) {
				NGUITools.PlaySound (UpAudio);
			}
			ChangeAtt ();
			UIManager.UIManagerScript.SaveData ();
		} 


		UIManager.IsBuyButton = false;

	}
	/// <summary>
	/// Callback for the single-step purchase chosen when upCoinsIndex is 4. It adds gold and raises
	/// all three stats of curPlane by one. The next three callbacks follow the same pattern with
	/// different rewards.
	/// </summary>
	void UpCommonGold1(string result)
	{
		if (result == "Positive") {
			UIManager.ChangeAchievement (4);
			UIManager.AddGold (97000);
			PCManager.PCManagerScript.pc [curPlane].fireAtt++;
			PCManager.PCManagerScript.pc [curPlane].dodgeAtt++;
			PCManager.PCManagerScript.pc [curPlane].armorAtt++;
			if (UIManager.playMusic) {
				NGUITools.PlaySound (UpAudio);
			}
			ChangeAtt ();
			UIManager.UIManagerScript.SaveData ();
		} 
		UIManager.IsBuyButton = false;
	}

	void UpCommonGold2(string result)
	{
		if (result == "Positive") {
			UIManager.ChangeAchievement (4);
			UIManager.AddGold (94000);
			PCManager.PCManagerScript.pc [curPlane].fireAtt++;
			PCManager.PCManagerScript.pc [curPlane].dodgeAtt++;
			PCManager.PCManagerScript.pc [curPlane].armorAtt++;
			if (UIManager.playMusic) {
				NGUITools.PlaySound (UpAudio);
			}
			ChangeAtt ();
			UIManager.UIManagerScript.SaveData ();
		} 
		UIManager.IsBuyButton = false;
	}

	void UpCommonDiamonds30(string result)
	{
		if (result == "Positive") {
			UIManager.ChangeAchievement (4);
			PCManager.PCManagerScript.pc [curPlane].fireAtt++;
			PCManager.PCManagerScript.pc [curPlane].dodgeAtt++;
			PCManager.PCManagerScript.pc [curPlane].armorAtt++;
			if (UIManager.playMusic) {
				NGUITools.PlaySound (UpAudio);
			}
			ChangeAtt ();
			UIManager.UIManagerScript.SaveData ();
		} 
		UIManager.IsBuyButton = false;
	}

	/// <summary>
	/// Same as UpCommonDiamonds30, with 10 diamonds added to the upgrade.
	/// </summary>
	void UpCommonDiamonds50(string result)
	{
		if (result == "Positive") {
			UIManager.ChangeAchievement (4);
			UIManager.AddDiamond( 10);
			PCManager.PCManagerScript.pc [curPlane].fireAtt++;
			PCManager.PCManagerScript.pc [curPlane].dodgeAtt++;
			PCManager.PCManagerScript.pc [curPlane].armorAtt++;
			if (UIManager.playMusic) {
				NGUITools.PlaySound (UpAudio);
			}
			ChangeAtt ();
			UIManager.UIManagerScript.SaveData ();
		} 
		UIManager.IsBuyButton = false;
	}

	void UpCommonDiamonds80(string result)
	{
		if (result == "Positive") {
			UIManager.ChangeAchievement (4);
			UIManager.AddDiamond (20);
			PCManager.PCManagerScript.pc [curPlane].fireAtt ++;
			PCManager.PCManagerScript.pc [curPlane].dodgeAtt ++;
			PCManager.PCManagerScript.pc [curPlane].armorAtt ++;
			if (UIManager.playMusic) {
				NGUITools.PlaySound (UpAudio);
			}
			ChangeAtt ();
			UIManager.UIManagerScript.SaveData ();
		} 
		UIManager.IsBuyButton = false;
	}

	/// <summary>
	/// Unlocks the slot held in curPlane when the callback runs and adds gold. It also hides the
	/// new-player gift and clears both the click and purchase locks.
	/// </summary>
	void BuyPlane1(string result)
	{
		if (result == "Positive") {
			UIManager.ChangeAchievement (4);
			UIManager.planeUnlock [curPlane] = 1;
			UIManager.AddGold (55000);
			ChangeBuyButton ();
			if (UIManager.playMusic) {
				NGUITools.PlaySound (UpAudio);
			}
			NewHandGiftObj.SetActive (false);
			ChangeAtt ();
			UIManager.UIManagerScript.SaveData ();
		} 
		UIManager.isClickButton = false;
		UIManager.IsBuyButton = false;
	}
	/// <summary>
	/// Diamond counterpart of BuyPlane1. It unlocks curPlane, adds diamonds and releases both
	/// locks.
	/// </summary>
	void BuyPlane2(string result)
	{
		if (result == "Positive") {
			UIManager.ChangeAchievement (4);
			UIManager.planeUnlock [curPlane] = 1;
			UIManager.AddDiamond( 20);
			ChangeBuyButton ();
			if (UIManager.playMusic) {
				NGUITools.PlaySound (UpAudio);
			}
			ChangeAtt ();
			UIManager.UIManagerScript.SaveData ();

		} 
		UIManager.isClickButton = false;
		UIManager.IsBuyButton = false;

	}

	/// <summary>
	/// Unlocks curPlane with no currency bonus and releases both locks.
	/// </summary>
	void BuyPlane3(string result)
	{
		if (result == "Positive") {
			UIManager.ChangeAchievement (4);
			UIManager.planeUnlock [curPlane] = 1;
			ChangeBuyButton ();
			if (UIManager.playMusic) {
				NGUITools.PlaySound (UpAudio);
			}
			ChangeAtt ();
			UIManager.UIManagerScript.SaveData ();


		} 
		UIManager.isClickButton = false;
		UIManager.IsBuyButton = false;
	}


	/// <summary>
	/// The gift always unlocks slot 1, whatever curPlane is. It adds 3 to the first two skill
	/// counters and hides both gift objects, so the offer does not come back.
	/// </summary>
	void BuyNewHandGift(string result)
	{
		if (result == "Positive") {
			UIManager.ChangeAchievement (4);
			UIManager.planeUnlock [1] = 1;
			UIManager.skillNum [0] += 3;
			UIManager.skillNum [1] += 3;
	
			if (UIManager.playMusic) {
				NGUITools.PlaySound (UpAudio);
			}
			NewHandGiftPlaneObj.SetActive (false);
			NewHandGiftObj.SetActive (false);
			ChangeAtt ();
			UIManager.UIManagerScript.SaveData ();


		}
		UIManager.isClickButton = false;
		UIManager.IsBuyButton = false;
	}
}
