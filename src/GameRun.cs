/*
 * Drives the in-game HUD. Awake publishes the instance in game_run. Each frame, Update reads
 * static state from UIManager and PCManager and rewrites a label only when its cached value
 * changes. It also runs the hint animations: skill 1 when 8 or more enemies are on screen, and the
 * blood hint when blood is 15 or less. It counts down the prop cooldown fills and the shield
 * timer. ButtonMessage handles pause and the skill buttons; when a skill has no charges left it
 * pauses the game and starts a purchase, and SkillMessage takes the reply. SetCameraOffset and its
 * coroutines shake the HUD.
 */
using UnityEngine;
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;

public class GameRun : MonoBehaviour 
{
	/// <summary>
	/// Static handle set in Awake so other scripts can reach the HUD; for example, GameFail resets
	/// the skill-1 tweens through it.
	/// </summary>
	public static GameRun game_run;
	public UILabel lifeLabel;
	public UILabel goldLabel;
	public UILabel scoreLabel;
	public TweenScale skill01Scale;
	public TweenColor skill01Color;
	public TweenScale skill02Scale;
	public TweenColor skill02Color;
	public UISprite[] SkillSprite;
	public UISprite skillTipSprite;
	public UISprite skillTipBG;
	public UISprite skillTipName;
	public UILabel[] skillLabel;
	public UISprite bloodSprite;
	public GameObject ShieldWaveObj;

	/// <summary>
	/// Last shown values; a label is rewritten only when the live value differs.
	/// </summary>
	int curLife;
	int curBlood;
	int curGold;
	int curScore;

	public BoxCollider[] propBox;
	public UISprite[] propWaitSprite;

	public GameObject GoldObj;
	public AudioClip ShieldClip;

	Transform ObjectBufferTrans;
	Transform thisTransform;

	/// <summary>
	/// Time left before the next skill-1 hint may fire. It is set to 10 after each hint and starts
	/// at 0, so the first check can fire at once.
	/// </summary>
	float skillTime01A;
	/// <summary>
	/// Starts at 10 so the first low-blood frame resets the window and shows the hint at once.
	/// </summary>
	float boodTime = 10;
	bool IsBloodAnim = false;
	/// <summary>
	/// skillTip01 means the skill-1 hint is playing; skillTip02 means the blood hint already fired
	/// in the current 10-second window; skillTip03 means the blood hint animation is still running.
	/// </summary>
	bool skillTip01;
	bool skillTip02;
	bool skillTip03;
	/// <summary>
	/// Tells SkillMessage what a purchase was for: 0 or 1 is a skill index, 2 is lives, and 4 is
	/// the gift bundle.
	/// </summary>
	int skillTipType;
	int skillIndex;
	float skillTime01;
	float skillTime02;
	float skillUV;
	float bFlash;
	bool flash = false;
	float a;
	float b;
	float v;
	int c;

	public GameObject superGiftObj;
	float ShieldTime = 0;
	public bool IsShield = false;

	Transform child;
	Transform child2;
	int i;
	int j;

	Vector3 TempV3 ;
	/// <summary>
	/// Loop index of CameraOffseting; SetCameraOffset sets it back to 0 to lengthen a shake already
	/// running.
	/// </summary>
	int iUIShackTime;

	void Awake()
	{
		game_run=this;
		thisTransform = transform;
	}

	void Start()
	{
		UIManager.GameRunStartTime = Time.time;
		ObjectBufferTrans = GameObject.Find ("ObjectBuffer").transform;

		// Levels 0, 3 and 6 use track 1, and levels 1, 4 and 7 use track 2; every other level,
		// including those above 7, uses track 3.
		if (UIManager.curLevelID == 0 || UIManager.curLevelID == 3 || UIManager.curLevelID == 6)
		{
			UIManager.UIManagerScript.PlayMusic(1);
		}
		else if (UIManager.curLevelID == 1 || UIManager.curLevelID == 4 || UIManager.curLevelID == 7)
		{
			UIManager.UIManagerScript.PlayMusic(2);
		}
		else
		{
			UIManager.UIManagerScript.PlayMusic(3);
		}
		UIManager.UIManagerScript.Init(); 
		UIManager.isClickButton = false;
		curBlood = PCManager.blood;
		goldLabel.text = curGold.ToString();
		scoreLabel.text = curScore.ToString ();
		curLife = PCManager.life;
		lifeLabel.text=curLife.ToString();
		ChangeSkillNum();

	}

	/// <summary>
	/// A prop button stays disabled while its fill is above 0. The fill drops by 0.2 per scaled
	/// second, so a full fill of 1 locks the button for 5 seconds. propBox needs at least as many
	/// entries as propWaitSprite.
	/// </summary>
	void ChangePropState()
	{
		for (int i = 0; i < propWaitSprite.Length; i++)
		{
			if (propWaitSprite[i].fillAmount>0)
			{
				propBox[i].enabled = false;
				propWaitSprite[i].fillAmount -= Time.deltaTime*0.2f;
			}else
			{
				propBox[i].enabled=true;
			}
			
		}

	}

	/// <summary>
	/// Skips while a hint is showing or the 10-second cooldown runs. Otherwise, with 8 or more
	/// enemies on screen, it restarts both skill-1 tweens and the 3-second display timer.
	/// </summary>
	void GetEnemyAtt()
	{
		if (skillTip01)
		{
			return;
		}
		skillTime01A-=Time.deltaTime;
		if (skillTime01A>0)
		{
			return;
		}
		if (UIManager.ScreenNpcNum >= 8)
		{
			skillTipType = 0;
			skill01Scale.Reset();
			skill01Scale.enabled = true;
			skill01Color.Reset();
			skill01Color.enabled = true;
			skillTip01 = true;
			skillTime01 = 0;
			skillTime01A = 10 ;
		}
	}

	/// <summary>
	/// While blood is 15 or less, boodTime adds up, and each time it reaches 10 the once-per-window
	/// lock is released. This means the blood hint replays at most every 10 seconds.
	/// </summary>
	void PlayBloodAnimation()
	{
		if (PCManager.blood <= 15)
		{
			boodTime+=Time.deltaTime;
			if (boodTime >= 10)
			{
				skillTip02 = false;
				boodTime=0;
			}
			if (skillTip02)
			{
				return;
			}
			skill02Scale.Reset();
			skill02Scale.enabled = true;
			skill02Color.Reset();
			skill02Color.enabled = true;
			skillTime02 = 0;
			skillTip02 = true;
			skillTip03 = true;
		}
	}

	/// <summary>
	/// Ends the skill-1 hint after 3 seconds and the blood hint after 5 seconds. skillTip02 stays
	/// set, so the blood hint cannot fire again until the 10-second window in PlayBloodAnimation
	/// resets.
	/// </summary>
	void SkillTip()
	{
		if (skillTip01)
		{
			skillTime01 +=Time.deltaTime;
			if (skillTime01 > 3)
			{
				skill01Color.Reset();
				skill01Scale.Reset();
				skill01Scale.enabled = false;
				skill01Color.enabled = false;
				skillTip01 = false;
			}
		}
		if (skillTip02 && skillTip03 )
		{
			skillTime02 += Time.deltaTime;
			if (skillTime02 > 5)
			{
				skill02Scale.enabled = false;
				skill02Color.enabled = false;
				skillTime02 = 0;
				skillTip03 = false;
			}
		}
	}

	public void ChangeSkillNum()
	{
		for (int i = 0; i < skillLabel.Length; i++)
		{
			skillLabel[i].text = UIManager.skillNum[i].ToString();
		}
	}

	void Update()
	{
		GetEnemyAtt();
		PlayBloodAnimation();
		SkillTip();
		ChangeSkillNum();
		ChangePropState ();
		Blood();
		ChangeLife();
		if (curLife != PCManager.life)
		{
			curLife = PCManager.life;
			lifeLabel.text= curLife.ToString();
		}	

		if (curGold != UIManager.goldsTemp)
		{
			curGold = UIManager.goldsTemp;
			goldLabel.text = curGold.ToString();
		}	

		if (curScore != UIManager.scoreTemp)
		{
			curScore = UIManager.scoreTemp;
			scoreLabel.text = curScore.ToString();
		}	
		if (IsShield)
		{
			ChangeShield();
		}
		
	}

	/// <summary>
	/// Fades the blood sprite's alpha up at 2 per second until it reaches 0.6 while flash is set,
	/// then fades it back down and clamps it at 0.
	/// </summary>
	void BloodFlash()
	{
		if (flash)
		{
			bFlash += Time.deltaTime*2;
			if (bFlash >= 0.6f)
			{
				flash = false;
			}
		}else
		{
			bFlash -= Time.deltaTime*2;
			if (bFlash <= 0)
			{
				bFlash = 0;
			}
		}
		bloodSprite.alpha = bFlash;
	}



	void Blood()
	{
		if (curBlood != PCManager.blood)
		{
			curBlood = PCManager.blood;
			// 30 blood fills the bar, so 15 gives a fill of 0.5; the 30.0f divisor avoids integer
			// division.
			bloodSprite.fillAmount = curBlood/30.0f;
		}
	}

	public void ChangeLife()
	{
		if (curLife != PCManager.life)
		{
			curLife = PCManager.life;
			lifeLabel.text= "X" + curLife.ToString();
		}
		
	}

	/// <summary>
	/// Purchase reply. Play resumes whatever the result. On "Positive", type 4 adds 10 of each
	/// skill and 5 lives, and type 2 adds 5 lives. Any other type adds 5 charges to that skill and
	/// uses one at once: type 1 calls ButtonMessage("Skill02"). The data is then saved.
	/// </summary>
	void SkillMessage(string result)
	{
		UIManager.UIManagerScript.uiState = UIManager.UISTATE.GameRun;
		Time.timeScale =1 ;
		if (result == "Positive")
		{
			UIManager.ChangeAchievement(4);
			if (skillTipType==4)
			{
				UIManager.skillNum[0] = UIManager.skillNum[0] + 10;
				UIManager.skillNum[1] = UIManager.skillNum[1] + 10;
				PCManager.life = PCManager.life + 5;
				ChangeSkillNum();
			}else if(skillTipType==2)
			{
				PCManager.life = PCManager.life +5;
			}else
			{
				UIManager.skillNum[skillTipType] =UIManager.skillNum[skillTipType] + 5;
				ChangeSkillNum();
				ButtonMessage("Skill0"+(skillTipType+1));
			}
			UIManager.UIManagerScript.SaveData();

		}
		UIManager.IsBuyButton = false;
		
	}

	void ButtonMessage(string name)
	{
		// Input is ignored while another panel holds UIManager.isClickButton.
		if(UIManager.isClickButton)
		{
			return;
		}
		switch (name)
		{
			case "Pause" :
				if(UIManager.IsGameWin)
				{
					return;
				}
				
				PaymentUnityDemo.GamePauseAD();
				UIManager.isClickButton = true;
				UIManager.UIManagerScript.UpdateMenu(UIManager.UISTATE.GamePause);
				break;
			case "Skill01" :
			 	if (UIManager.skillNum[0]>0)
				{
					UIManager.skillNum[0]--;
					PCManager.PCManagerScript.Skill();
					ChangeSkillNum();
					skill01Scale.enabled = false;
					skill01Color.enabled = false;
					SkillSprite[0].color = Color.white;
					skillTip01 = false;
					skillTime01 = 0;
					// Uses one charge, cancels the hint and starts a 5-second cooldown on the
					// button.
					propWaitSprite[0].fillAmount = 1;
					UIManager.UIManagerScript.SaveData();
				}else
				{
					if (!UIManager.IsBuyButton)
					{
						UIManager.IsBuyButton = true;
						UIManager.UIManagerScript.uiState = UIManager.UISTATE.GamePause;
						Time.timeScale = 0;
						skillTipType = 0;
						PaymentUnityDemo.Buy(9,gameObject,"SkillMessage");
					}
				}
				
				break;
			case "Skill02" : 
				if (UIManager.skillNum[1]>0)
				{
					// Using the last charge turns bullets to gold and destroys the shield, with no
					// cooldown. Any other charge starts a shield and its cooldown fill.
					if (UIManager.skillNum[1] == 1)
					{
						BulletBecomeGold();
						PCManager.PCManagerScript.DestroyShield();
					}else
					{
						propWaitSprite[1].fillAmount = 1;
						IsShield = true;
						PCManager.PCManagerScript.InsShield();
						BulletBecomeGold();
					}
					UIManager.skillNum[1]--;
					ChangeSkillNum();
					UIManager.UIManagerScript.SaveData();
				}else
				{
					if (!UIManager.IsBuyButton)
					{
						UIManager.IsBuyButton = true;
						UIManager.UIManagerScript.uiState = UIManager.UISTATE.GamePause;
						Time.timeScale = 0;
						skillTipType = 1;
						PaymentUnityDemo.Buy(10,gameObject,"SkillMessage");
					}
				}
				
				break;
			// Pauses play and opens the gift panel under the UI parent. skillTipType is set to 4
			// so that a positive SkillMessage grants the bundle.
			case "Skill05" : 
				UIManager.UIManagerScript.uiState = UIManager.UISTATE.GamePause;
				Time.timeScale = 0;
				skillTipType = 4;
				GameObject superGift = Instantiate(superGiftObj) as GameObject;
				superGift.transform.parent = UIManager.UIManagerScript.uiParent;
				superGift.transform.localPosition = new Vector3 (0,0,-10);
				superGift.transform.localScale = Vector3.one;
				break;
			
		}
		
	}

	/// <summary>
	/// The fill is 1 minus twice the time elapsed, so after 0.25 seconds it is 0.5 and by 0.5
	/// seconds it is used up. The next call after it reaches 0 clears the shield.
	/// </summary>
	public void ChangeShield()
	{
		ShieldTime += Time.deltaTime;
		if (propWaitSprite[1].fillAmount > 0)
		{
			propWaitSprite[1].fillAmount = 1 - ShieldTime*2;
		}else
		{
			IsShield = false;
			ShieldTime = 0;
		}
	}

	/// <summary>
	/// Plays the shield effect. For each pooled group tagged NPC_Bullet, it swaps every active
	/// bullet for a gold pickup at the same spot, going through the ObjectBuffer pool.
	/// </summary>
	public void BulletBecomeGold()
	{
		UIManager.PlaySound(ShieldClip,1);
		Instantiate(ShieldWaveObj,PCManager.shieldTrans.position,Quaternion.identity);
		for (i = 0; i < ObjectBufferTrans.childCount; i++)
		{
			child=ObjectBufferTrans.GetChild(i);
			if (child.CompareTag("NPC_Bullet"))
			{
				for(j=0;j<child.childCount;j++)
				{
					child2 =child.GetChild(j);
					if(child2.gameObject.activeSelf)
					{
						ObjectBuffer.InstantiateObject(GoldObj,child2.position,Quaternion.identity);
						ObjectBuffer.DestroyBufferObject(child2.gameObject);
					}
					
				}
			}
		}
	}

	/// <summary>
	/// The first call saves the rest position and starts a shake. A call made during a shake only
	/// resets the step counter, which makes the shake longer.
	/// </summary>
	public void SetCameraOffset()
	{
		if (!UIManager.isGameRunUIShack)
		{
			TempV3 = thisTransform.localPosition;
			StartCoroutine (CameraOffseting());
			UIManager.isGameRunUIShack = true;
		}else
		{
			iUIShackTime = 0;
		}
	}
	
	public IEnumerator CameraOffseting ()
    {
    	
    	for (iUIShackTime = 0; iUIShackTime < 10; iUIShackTime++)
    	{
    		// Unity's integer Random.Range leaves out the upper bound, so each offset is between
    		// -5 and 4.
    		TweenPosition.Begin(gameObject,0.02f,new Vector3(TempV3.x+Random.Range(-5,5),TempV3.y+Random.Range(-5,5),TempV3.z));
    		yield return new WaitForSeconds (0.02f);
    	}
    	StartCoroutine(SetCameraRecover(0f));
	}

	

	/// <summary>
	/// Waits 0.1 seconds, tweens back to the saved position over 0.1 seconds, then allows a new
	/// shake.
	/// </summary>
	public IEnumerator SetCameraRecover (float time)
    {
    	yield return new WaitForSeconds (0.1f);
    	TweenPosition.Begin(gameObject,0.1f,TempV3);
    	yield return new WaitForSeconds (0.1f);
    	UIManager.isGameRunUIShack = false;
	}

}
