/*
 * Runs the game-over panel, which offers a paid revive, a restart or a return to the menu, with a
 * countdown that restarts on its own. Start sets timeScale to 0 and raises
 * UIManager.isClickButton, which locks input and holds the countdown while the panel tweens play.
 * ButtonMessage and Update record the chosen action in curButton and toggle the tweens;
 * AnimaFinish then carries out that action. Restart and Return load a scene asynchronously and
 * rebuild the menu. The revive is paid in diamonds or through a purchase whose reply comes back to
 * ResurgenceMessage.
 */
using UnityEngine;
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;

public class GameFail : IgnoreTimeScale
{
	public UITweener[] tween;
	public UILabel timerLabel;
	public TweenScale timerTweenScale;
	public UILabel goldLabel;
	public UISprite ResurgenceSprite;
	public GameObject Yuan;
	public GameObject UpPromptDotObj;
	public UILabel UpPromptDotLable;

	/// <summary>
	/// Action that AnimaFinish will carry out next. It is cleared to empty afterwards, so a repeat
	/// call matches no case and does nothing.
	/// </summary>
	string curButton;
	float t ;
	/// <summary>
	/// Holds the countdown while a revive or purchase is pending; the purchase replies clear it on
	/// failure.
	/// </summary>
	bool pause;
	float thisDeltaTime;
	float addTime = 0;
	bool changeSprite;

	/// <summary>
	/// Goes down by one each time timerTweenScale finishes a play, so the first label shown is 9.
	/// At 0 the panel restarts the level.
	/// </summary>
	int timer = 10;

	AsyncOperation async;

	public AudioClip clip;
	void Start()
	{
	
		UIManager.isGameFail=true;
		curButton = "init";
		Time.timeScale = 0;
		UIManager.isClickButton=true;
	
		SetUpGradeLabel();

        for (int i = 0; i < tween.Length; i++)
        {
        	tween[i].Toggle();
        }
		
		
	}
	void SetUpGradeLabel()
	{
		if(SelectPlane.CanUpIndex>0)
		{
			UpPromptDotObj.SetActive(true);
			UpPromptDotLable.text=SelectPlane.CanUpIndex.ToString();
		}else
		{
			UpPromptDotObj.SetActive(false);
		}
	}

	/// <summary>
	/// Acts on curButton. "init" only unlocks input, so the countdown can begin. "Resurgence"
	/// revives the player with 2 lives, clears bullets, resets the skill-1 hint tweens and the fire
	/// level, and restarts time.
	/// </summary>
	void AnimaFinish()
	{
		switch(curButton)
		{
			case "init" :
				UIManager.isClickButton = false;
				break;
			case "Restart" :
				SetEndlessRankData();
				StartCoroutine(Restart());
				break;
			case "Return" :
				StartCoroutine(Return());
				break;
			case "Resurgence" :
				if (UIManager.bossOver)
				{
					UIManager.UIManagerScript.BossDead();
				}
				PCManager.PCManagerScript.Skill();
				PCManager.PCManagerScript.DestroyBullet();
				UIManager.ChangeAchievement(3);
				// Unity defers Destroy to the end of the frame, so the lines below still run.
				Destroy(gameObject);
				UIManager.UIManagerScript.uiState = UIManager.UISTATE.GameRun;
				PCManager.PCManagerScript.pcState = PCManager.PCSTATE.birth;
				PCManager.life = 2;
				pause = false;
				UIManager.UIManagerScript.SaveData();
				Time.timeScale = 1;
				GameRun.game_run.skill01Color.Reset();
				GameRun.game_run.skill01Scale.Reset();
				PCManager.PCManagerScript.pc[PCManager.PCManagerScript.currentPC].fireLevel = PCManager.PCManagerScript.GetInitialFire();
				break;
		}
		curButton = string.Empty;
	}

	/// <summary>
	/// Purchase reply for the revive. On success it closes the panel with curButton still
	/// "Resurgence", so AnimaFinish revives the player. On failure it only lets the countdown
	/// resume.
	/// </summary>
	void ResurgenceMessage(string result)
	{
		if(result == "Positive")
		{
			for (int i = 0; i < tween.Length; i++)
        	{
        		tween[i].Toggle();
        	}

        	UIManager.AddDiamond(10);
			UIManager.isGameFail = false;
		}else
		{
			pause = false;
		}
		UIManager.IsBuyButton = false;
		
	}
	void ContinueGame(string result)
	{
		if(result == "Positive")
		{
			for (int i = 0; i < tween.Length; i++)
        	{
        		tween[i].Toggle();
        	}	
		}else
		{
			UIManager.isClickButton = false;
			pause = false;
		}
	}
	

	/// <summary>
	/// Time is restarted only if isGameFail was cleared by a revive, Restart or Return. The "Up"
	/// path destroys the panel with the flag still set, which leaves timeScale at 0.
	/// </summary>
	void OnDestroy()
	{
		if(!UIManager.isGameFail)
		{
			Time.timeScale = 1;
		}
		UIManager.isClickButton = false;
	}

	void Update()
	{
		Yuan.transform.Rotate(Vector3.forward,0.5f,Space.World);
		
		// timeScale is 0 here, so the flashing uses the real-time delta from IgnoreTimeScale.
		thisDeltaTime = UpdateRealTimeDelta();
		AddSpriteFlash ();
		// The tween finishing and disabling itself acts as the tick, so each step lasts one tween
		// duration.
		if (!UIManager.isClickButton && !pause && !timerTweenScale.enabled)
		{
			timerTweenScale.Reset();
			timerTweenScale.enabled = true;
			timer--;
			timerLabel.text=timer.ToString()+'\n';
			UIManager.PlaySound(clip,1);
			if (timer <= 0)
			{
				curButton = "Restart";
				for (int i = 0; i < tween.Length; i++)
				{
					tween[i].Toggle();
				}
				UIManager.isClickButton = true;
			}	
		}
	}

    void AddSpriteFlash()
    {
    	addTime += thisDeltaTime ;
    	// Swaps the sprite between white and grey about every 0.3 real seconds.
    	if (addTime > 0.3f)
    	{
    		addTime = 0;
    		changeSprite = !changeSprite;
    	}

    	if (changeSprite)
    	{
    		ResurgenceSprite.color = Color.white;
    	}else
    	{
    		ResurgenceSprite.color = Color.grey;
    	}
    }

	void ButtonMessage(string name)
	{
		if(UIManager.isClickButton)
		{
			return;
		}
		curButton=name;
		switch(name)
		{
		
		case "Return":
			UIManager.isClickButton = true;
			for (int i = 0; i < tween.Length; i++)
			{
				tween[i].Toggle();
			}
			break;
		case "Restart" :
			UIManager.isClickButton = true;
			for (int i = 0; i < tween.Length; i++)
			{
				tween[i].Toggle();
			}
			break;
		case "Up" :
			
			UIManager.UIManagerScript.UpdateMenu(UIManager.UISTATE.SelectPlane);
			Destroy (gameObject);
			break;
		case "Resurgence" :
			// A revive costs 20 diamonds; with fewer, a purchase starts, and IsBuyButton stops a
			// second one from opening.
			if(UIManager.Diamonds >= 20)
			{
				UIManager.isClickButton = true;
				UIManager.Diamonds -= 20;
			for (int i = 0; i < tween.Length; i++)
				{
					tween[i].Toggle();
				}
				
				UIManager.isGameFail = false;
			}else
			{
				if (!UIManager.IsBuyButton)
				{
					UIManager.IsBuyButton = true;
					PaymentUnityDemo.Buy(1,gameObject,"ResurgenceMessage");
				}
			}
			// Set on both branches, so the countdown stops until the purchase replies.
			pause = true;
			break;
		
		}
		
	}



    /// <summary>
    /// Waits for the "Null" scene to load, then tears down the GameRun UI and this panel.
    /// isGameFail is cleared first so OnDestroy restarts time. Finally it moves the UI camera to a
    /// fixed pose and opens plane selection; Return does the same but opens the main menu.
    /// </summary>
    IEnumerator Restart()
    {
    	async =  Application.LoadLevelAsync ("Null");
		yield return async;
    	UIManager.isGameFail = false;
    	Destroy (UIManager.UIManagerScript.uiParent.FindChild ("GameRun(Clone)").gameObject);
		Destroy (gameObject);
		UIManager.uiAnimaObj.SetActive(true);
		Transform tra = GameObject.FindGameObjectWithTag("uiAnimaCameraTag") .transform;
		tra.position = new Vector3(-342.4666f, -303.0403f,-1037.841f);
		tra.rotation = Quaternion.Euler(334.1082f, 9.640488f, 4.180994f);
		UIManager.UIManagerScript.UpdateMenu(UIManager.UISTATE.SelectPlane);
    }
    IEnumerator Return()
    {
    	async =  Application.LoadLevelAsync ("Null");
		yield return async;
    	UIManager.isGameFail = false;
    	
    	Destroy (UIManager.UIManagerScript.uiParent.FindChild ("GameRun(Clone)").gameObject);
		Destroy (gameObject);
		UIManager.uiAnimaObj.SetActive(true);
		Transform tra = GameObject.FindGameObjectWithTag("uiAnimaCameraTag") .transform;
		tra.position = new Vector3(-342.4666f, -303.0403f,-1037.841f);
		tra.rotation = Quaternion.Euler(334.1082f, 9.640488f, 4.180994f);
		UIManager.UIManagerScript.UpdateMenu(UIManager.UISTATE.MainMenu);
    }


	/// <summary>
	/// Only runs for levels above 7. It inserts the run's length in seconds into a 4-slot ranking
	/// kept highest first, carrying each pushed-out value down. Example: ranks 50,40,30,20 and a
	/// time of 45 give 50,45,40,30, and EndlessTime ends up holding 20.
	/// </summary>
	void SetEndlessRankData()
    {
    	if(UIManager.curLevelID>7)
    	{
	    	ObscuredInt temp;
	    	UIManager.EndlessTime = (int)(Time.time - UIManager.GameRunStartTime);
	    	for(int i=0; i<4;i++)
	    	{
	    		if(UIManager.EndlessTime>UIManager.EndlessRank[i])
	    		{
	    			temp = UIManager.EndlessRank[i];
	    			UIManager.EndlessRank[i] = UIManager.EndlessTime;
	    			UIManager.EndlessTime = temp;
	    		}
	    	}
	    	UIManager.UIManagerScript.SaveData();
    	}
    }

}
