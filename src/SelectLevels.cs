/*
 * Drives the level-select screen. Start finds the furthest unlocked level, centres the viewport
 * camera on that level's grid entry and draws the lock icons, difficulty and confirm button.
 * Update redraws the mission text, progress arrows and confirm state every frame, so they follow
 * UIManager.curLevelID while NextLevel and PreLevel step it through 0–8 with tweens. ButtonMessage
 * handles Return, Confirm and difficulty buttons; Return and Confirm finish through AnimaFinish,
 * which destroys this screen. All state is shared through UIManager static fields, guarded by
 * isClickButton.
 */
using UnityEngine;

/// <summary>
/// 关卡选择界面控制脚本
/// </summary>
public class SelectLevels : MonoBehaviour 
{
	public GameObject[] LevelObjs;
	public GameObject Grid;
	public UILabel LevelNameLabel;
	public UILabel[] LevelMissionLable;
	public GameObject[] Arrows;
	public UISprite[] facility;	//游戏难度图片
	public Transform optionTrans;	//左右滑动拖拽的那个透明碰撞
	public TweenTransform[] panelTween;	//面板切换动画
	public UISprite[] flagSprite;
	public UISprite[] arrowSprite;
	
	public Material levelMat;
	public Texture[] levelTex;
	public GameObject ConfirmBtn;	//确定按钮
	public UISprite ConfirmSprite;
	public BoxCollider ConfirmBox;
	
	public UISprite[] Points;
	public UISprite[] MissionDotsSprite;

	public GameObject GameFacilityObj;

	public GameObject DownSprite;
	public GameObject UpSprite;
	public GameObject ShuSprite;
	public GameObject DiXiaSprite;


	private string curButton;	//当前点击的按钮
	private GameObject selectPlane;	//选择飞机的模型
	private int preLevel, curLevel;	//关卡的选择

	private string[] LevelNames = {"Stage Mission", "Endless Rank"};
	/// <summary>
	/// Indexed as [mission row 0–3, stage level 0–7]; level 8 is the endless mode and shows
	/// rankings instead.
	/// </summary>
	private string[,] LevelMissionString = 
	{{"The highest combo over 1000", "The highest combo over 1000", "The highest combo over 1500", "The highest combo over 1500", "The highest combo over 1800", "The highest combo over 1800", "The highest combo over 2000", "The highest combo over 2000"},
		{"Score more than 8000", "Cleared without damage", "Score more than 10000", "Cleared without damage", "Score more than 13000", "Destroy ground units more than 35", "Cleared without damage", "Cleared without damage"},
		{"Cleared score less than 2000", "Destroyed at least 80 enemy aircraft", "Destroy all ground units", "Destroy all large enemy planes", "Cleared without destroy the battery", "Hard mode cleared", "Destroy all the ships", "Hard mode cleared"},
		{"Hard mode cleared", "Hard mode cleared", "Hard mode cleared", "Hard mode cleared", "Hard mode cleared", "Hard mode cleared score more than 10000", "Hard mode cleared", "Hard mode cleared score more than 6000"}
	};

	/// <summary>
	/// 游戏难度名称
	/// </summary>
	private string[] facilityName = {"easy", "common", "hard"};

	/// <summary>
	/// 左右滑动碰撞透明物体的位置
	/// </summary>
	private float[] optionPos = {50, 0, -50};
	public GameObject ViewUICamera;
	public Transform[] ArrowTFs;
	/// <summary>
	/// Arrow bounce state: ChangeLevelDes advances t each frame and turns it into the offset p.
	/// </summary>
	private float t;
	private float p;
	private int Hour;
	private int Min;
	private int Sec;

	private void Start()
	{
		// When unlock entry 8 is set, achievement 1 is changed.
		if (UIManager.levelUnlock[8] == 1)
		{
			//打开成就-进入地面使7
			UIManager.ChangeAchievement(1);
		}
		
		// Clicks stay blocked until the "init" branch of AnimaFinish, run at the end of Start,
		// clears the flag.
		UIManager.isClickButton = true;
		ViewUICamera.GetComponent<UIViewport>().sourceCamera = GameObject.Find("UIManager").transform.FindChild("UI Root (2D)").FindChild ("Camera").camera;

		SetCurLevelID();
		// The camera jumps to the grid child named after the level index, and that child is shown
		// at full size; the tweens in NextLevel and PreLevel shrink neighbours to 0.8.
		ViewUICamera.transform.localPosition = Grid.transform.FindChild (UIManager.curLevelID.ToString ()).transform.localPosition;
		Grid.transform.FindChild (UIManager.curLevelID.ToString ()).transform.localScale = Vector3.one;
		RefrashPoint (UIManager.curLevelID);
		// Setting "init" and then calling AnimaFinish directly caches and hides the plane model,
		// which Return later re-enables.
		curButton = "init";
		levelChange();
		ChangeFacility();
		ChangeConfirm();
		AnimaFinish();
	}

	private void Update()
	{
		// Runs every frame so the labels and confirm button match curLevelID even while tweens are
		// moving.
		ChangeLevelDes ();
		ChangeConfirm ();

		if(Input.GetKeyUp(KeyCode.Escape))
		{
			ButtonMessage("Return");
		}
	}

	/// <summary>
	/// 设置当前的关卡进度
	/// </summary>
	private void SetCurLevelID()
	{
		// Finds the first locked entry and picks the one before it; for example, {1,1,1,0,…} stops
		// at i=3, giving curLevelID 2. If no entry is zero, the last index is used.
		int i = 0;
		for (; i < UIManager.levelUnlock.Length; i++) 
		{
			if (UIManager.levelUnlock[i] == 0)  //如果没通过，
			{
				break;
			}
		}
		UIManager.curLevelID  = i - 1;	//上一级被设置好的关卡
	}

	/// <summary>
	/// 游戏难度选择
	/// </summary>
	private void ChangeFacility()
	{
		// Indexes above 7 are endless mode: difficulty is forced to 1 and the selector is hidden.
		if (UIManager.curLevelID > 7) 
		{
			UIManager.gameFacilityValue = 1;
			GameFacilityObj.SetActive(false);
		}
		else
		{
			for (int i = 0; i < facility.Length; i++) 
			{
				// gameFacilityValue 1–3 maps to sprite index 0–2; for example, value 2 lights
				// facility[1].
				if (i == (UIManager.gameFacilityValue - 1)) 
				{
					facility[i].spriteName = "Light";
				}
				else
				{
					facility[i].spriteName = "Dark";
				}
			}
			GameFacilityObj.SetActive(true);
		}
	}

	/// <summary>
	/// 刷新飞机确定按钮的显示
	/// </summary>
	private void ChangeConfirm()
	{
		// A locked level hides Confirm and sets the shader's _value to 1; an unlocked one sets it
		// to 0. levelTex needs one texture per level index.
		if (UIManager.levelUnlock [UIManager.curLevelID] == 0) 
		{
			ConfirmBtn.SetActive(false);
			levelMat.SetFloat("_value", 1);
		}
		else
		{
			ConfirmBtn.SetActive(true);
			levelMat.SetFloat("_value", 0);
		}
		levelMat.mainTexture = levelTex [UIManager.curLevelID];
	}

	#region 关卡的切换
		/// <summary>
		/// 向后
		/// </summary>
		private void NextLevel()
		{
			// Capped at 8. The new level's grid child grows to 1 and the one left behind shrinks
			// to 0.8, while the camera eases there over 0.5 s.
			if (UIManager.curLevelID < 8) 
			{
				UIManager.curLevelID  ++;
				ChangeFacility();
				RefrashPoint(UIManager.curLevelID);
				TweenPosition.Begin(ViewUICamera, 0.5f, Grid.transform.FindChild (UIManager.curLevelID.ToString ()).transform.localPosition).method = UITweener.Method.EaseInOut;		
				TweenScale.Begin(Grid.transform.FindChild ((UIManager.curLevelID - 1).ToString ()).gameObject, 0.5f, new Vector3 (0.8f, 0.8f, 0.8f)).method = UITweener.Method.EaseInOut;
				TweenScale.Begin(Grid.transform.FindChild (UIManager.curLevelID.ToString()).gameObject, 0.5f, new Vector3 (1, 1, 1)).method = UITweener.Method.EaseInOut;
			}
		}
		
		/// <summary>
		/// 向前
		/// </summary>
		private void PreLevel()
		{
			if (UIManager.curLevelID > 0) 
			{
				UIManager.curLevelID  --;
				ChangeFacility();
				RefrashPoint(UIManager.curLevelID);
				TweenPosition.Begin(ViewUICamera, 0.5f, Grid.transform.FindChild (UIManager.curLevelID.ToString ()).transform.localPosition).method = UITweener.Method.EaseInOut;		
				TweenScale.Begin(Grid.transform.FindChild ((UIManager.curLevelID + 1).ToString ()).gameObject, 0.5f, new Vector3 (0.8f, 0.8f, 0.8f)).method = UITweener.Method.EaseInOut;
				TweenScale.Begin(Grid.transform.FindChild (UIManager.curLevelID.ToString()).gameObject, 0.5f, new Vector3 (1, 1, 1)).method = UITweener.Method.EaseInOut;
			}
		}

		/// <summary>
		/// 刷新关卡进度点
		/// </summary>
		private void RefrashPoint(int curLevelID)
		{
			for (int i = 0; i < Points.Length; i++) 
			{
				Points[i].spriteName = "blackPoint";
			}
			// Points needs an entry for every reachable level index.
			Points[curLevelID].spriteName = "lightPoint";
		}

		private void PlayAnim01()
		{
			DownSprite.GetComponent<TweenScale>().Reset();
			UpSprite.GetComponent<TweenColor>().Reset();
			DownSprite.GetComponent<TweenScale>().enabled = true;
			UpSprite.GetComponent<TweenColor>().enabled = true;
		}

		private void PlayAnim02()
		{
			ShuSprite.GetComponent<TweenPosition>().Reset();
			DiXiaSprite.GetComponent<TweenPosition>().Reset();
			ShuSprite.GetComponent<TweenPosition>().enabled = true;
			DiXiaSprite.GetComponent<TweenPosition>().enabled = true;
		}

		private void levelChange()
		{
			// Each LevelObjs entry uses the same index into levelUnlock and must have a "lock"
			// child and a child named after its index.
			for(int i=0;i<LevelObjs.Length;i++)
			{
				if(UIManager.levelUnlock[i] == 0)
				{
					LevelObjs[i].transform.FindChild("lock").gameObject.SetActive(true);
					LevelObjs[i].transform.FindChild(i.ToString()).gameObject.SetActive(false);
				}
				else
				{
					LevelObjs[i].transform.FindChild("lock").gameObject.SetActive(false);
					LevelObjs[i].transform.FindChild(i.ToString()).gameObject.SetActive(true);
				}
			}
		}

		//关卡提示箭头
		private void ChangeLevelDes()
		{
			// t grows by 40 per second, and PingPong keeps p between 0 and 25, so each sweep takes
			// 0.625 s.
			t += Time.deltaTime * 40;
			p = Mathf.PingPong(t,25);

			int curlevel = UIManager.curLevelID;
			if (curlevel > 7) 
			{
				LevelNameLabel.text = LevelNames[1];
				for (int i = 0; i < 4; i++) 
				{
					// Ranks are in seconds and shown as h:m:s; for example, 3725 gives 01:02:05.
					// From 216000 (60 hours) up, the display is fixed at 59:59:59.
					if (UIManager.EndlessRank[i] < 216000)
					{
						Hour = UIManager.EndlessRank[i]/3600;
						Min = (UIManager.EndlessRank[i]%3600)/60;
						Sec = UIManager.EndlessRank[i]%60;
					}
					else
					{
						Hour = 59;
						Min = 59;
						Sec =59;
					}
					
					MissionDotsSprite[i].gameObject.SetActive(false);
					if (i==0) {
						LevelMissionLable[i].text = "      NO.1   ";
					}
					else if(i==1)
					{
						LevelMissionLable[i].text = "      NO.2   ";
					}
					else if(i==2)
					{
						LevelMissionLable[i].text = "      NO.3   ";
					}
					else if(i==3)
					{
						LevelMissionLable[i].text = "      NO.4   ";
					}
					LevelMissionLable[i].text += string.Format("{0:D2}",Hour)+":"+ string.Format("{0:D2}",Min) +":"+  string.Format("{0:D2}",Sec);
				}
			}
			else
			{
				LevelNameLabel.text = LevelNames[0];
				for (int i = 0; i < 4; i++)
				{
					// Mission text comes from row i, column curlevel; the dot is lit when
					// LevelMissionList[curlevel,i] is nonzero.
					LevelMissionLable[i].text = LevelMissionString[i,curlevel]; 
					MissionDotsSprite[i].gameObject.SetActive(true);
					if (UIManager.LevelMissionList[curlevel,i] == 0) 
					{
						MissionDotsSprite[i].spriteName = "blackPoint";
					}
					else
					{
						MissionDotsSprite[i].spriteName = "lightPoint";
					}
				}
			}

			// Level 0 hides the left arrow and level 8 hides the right one; other levels show
			// both, bouncing outward by p.
			if (curlevel == 0) 
			{
				ArrowTFs[0].gameObject.SetActive(false);
				ArrowTFs[0].localPosition = new Vector3(0,0,0);
				ArrowTFs[1].localPosition = new Vector3(p,0,0);
			}
			else if (curlevel == 8)
			{
				ArrowTFs[1].gameObject.SetActive(false);
				ArrowTFs[1].localPosition = new Vector3(0,0,0);
				ArrowTFs[0].localPosition = new Vector3(-p,0,0);
			}
			else
			{
				ArrowTFs[0].gameObject.SetActive(true);
				ArrowTFs[0].localPosition = new Vector3(-p,0,0);
				ArrowTFs[1].gameObject.SetActive(true);
				ArrowTFs[1].localPosition = new Vector3(p,0,0);
			}
		}
	#endregion
	
	/// <summary>
	/// 按钮动画结束反射的方法
	/// </summary>
	private void AnimaFinish()
	{
		// Called directly rather than from a tween. Return destroys the Control- and Levels-tagged
		// objects and this screen; Confirm destroys only this screen.
		switch (curButton)
		{
			case "init":
				selectPlane = GameObject.FindGameObjectWithTag("SelectPlaneTag");
				UIManager.uiAnimaObj.SetActive(false);
				selectPlane.SetActive(false);
				UIManager.isClickButton = false;
				break;
		case "Return":
			Destroy(GameObject.FindGameObjectWithTag("Control"));
				Destroy(GameObject.FindGameObjectWithTag("Levels"));
				Destroy(gameObject);
				UIManager.isClickButton = false;
				break;
		case "Confirm":
				Destroy(gameObject);
				UIManager.isClickButton = false;
				break;
		}
		curButton  = string.Empty;
	}

	/// <summary>
	/// 按钮回掉方法
	/// </summary>
	/// <param name="name"></param>
	private void ButtonMessage(string name)
	{
		if(UIManager.isClickButton) return;
		curButton = name;
		
		switch (curButton)
		{
			case "Return":
				UIManager.UIManagerScript.uiState = UIManager.UISTATE.SelectPlane;
				// Return restores ambient light and re-shows the cached plane and menu animation
				// before tearing the screen down.
				RenderSettings.ambientLight = new Color(0.64f, 0.64f, 0.64f, 1);
				UIManager.isClickButton = true;
				UIManager.uiAnimaObj.SetActive(true);
				selectPlane.SetActive(true);
			AnimaFinish();
			break;
		case "Confirm":
				//游戏加载界面
				Destroy(selectPlane);
				SetData();
				if (UIManager.UIManagerScript.curGiftObj)
				{
					Destroy(UIManager.UIManagerScript.curGiftObj.gameObject);
				}
				UIManager.isClickButton = true;
				UIManager.UIManagerScript.UpdateMenu(UIManager.UISTATE.Loading);
				AnimaFinish();
				break;
		case "Easy":
			UIManager.gameFacilityValue = 1;
			ChangeFacility();
			break;
		case "Normal":
			// Normal needs FacilityValue ≥ 2 and Hard needs ≥ 3; otherwise a message is shown and
			// the difficulty stays as it was.
			if (UIManager.FacilityValue >= 2) 
			{
				UIManager.gameFacilityValue = 2;
				ChangeFacility();
			}
			else
			{
				UIManager.SetMessage("Open after simple mode stage 8 cleared");
			}
			break;
		case "Hard":
			if (UIManager.FacilityValue >= 3) 
			{
				UIManager.gameFacilityValue = 3;
				ChangeFacility();
			}
			else
			{
				UIManager.SetMessage("Open after simple mode stage 8 cleared");
			}
			break;
		default:
			preLevel = UIManager.curLevelID; 
			if (preLevel != UIManager.curLevelID)
			{  
				ChangeConfirm();
			}
			break;
		}
	}

	/// <summary>
	/// 加载游戏中的各项数据
	/// </summary>
	private void SetData()
	{
		// Clears the per-run counters and resets the current plane's fire level. Life is raised to
		// at least 2, so 0 or 1 becomes 2 while 3 stays 3.
		UIManager.IsGameWin = false;
		PCManager.PCManagerScript.pc[PCManager.PCManagerScript.currentPC].fireLevel = PCManager.PCManagerScript.GetInitialFire();
		UIManager.comboPoint = 0;
		UIManager.MaxComboPoint = 0;
		UIManager.goldsTemp = 0;
		UIManager.scoreTemp = 0;
		UIManager.Fire1Number = 0;
		UIManager.HurtNumber = 0;
		if (PCManager.life < 2) 
		{
			PCManager.life = 2;
		}
	}

}
