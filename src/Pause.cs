/*
 * Runs the in-game pause menu. Start freezes game time and shows each slash icon when its global
 * sound or vibration flag is off. ButtonMessage receives button names, and Continue resumes play
 * at once. Restart (run when AnimaFinish sees "Restart") and Return use coroutines that load a
 * scene asynchronously and only then tear down the run UI, switch the UIManager menu state and set
 * the time scale back to 1. The shared UIManager.isClickButton flag blocks further clicks while
 * Return is loading.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 游戏暂停菜单的控制
/// </summary>
public class Pause : MonoBehaviour 
{
	public TweenTransform[] anima;	//按钮动画
	public GameObject VoideSlashObj;	//控制减号的显示
	public GameObject VibrateSlashObj;
	public UISprite musicSprite;

	private string curButton;	//当前点击的按钮

	/// <summary>
	/// 场景异步加载对象
	/// </summary>
	private AsyncOperation async;

	private void Start()
	{
		// Time scale 0 stops time-scaled gameplay while the menu is open; Continue, Restart and
		// Return each set it back to 1.
		Time.timeScale = 0;

		SetVoideSlash();
		SetVibrateSlash();

		UIManager.isClickButton = false;
	}
	
	private void SetVoideSlash()
	{
		if (UIManager.playMusic)
		{
			VoideSlashObj.SetActive(false);
		}
		else
		{
			VoideSlashObj.SetActive(true);
		}
	}

	private void SetVibrateSlash()
	{
		if (UIManager.playVibrate)
		{
			VibrateSlashObj.SetActive(false);
		}
		else
		{
			VibrateSlashObj.SetActive(true);
		}
	}

	/// <summary>
	/// 设置音乐开关
	/// </summary>
	private void ChangeMusic()
	{
		if (UIManager.playMusic)
		{
			musicSprite.spriteName = "MusicOn";
		}
		else
		{
			musicSprite.spriteName = "MusicOff";
		}
		UIManager.UIManagerScript.PlayMusic(-1);
	}
	
	/// <summary>
	/// 按钮动画结束反射的方法
	/// </summary>
	private void AnimaFinish()
	{
		// Of the cases listed, only Restart and Setting do anything; curButton is cleared
		// afterwards so a stale name cannot fire twice.
		switch (curButton)
		{
			case "Continue":
				
				break;
			case "Restart":
				StartCoroutine(Restart());
				break;
			case "Return":
				
				break;
			case "init":
				
				break;
			case "Setting":
				UIManager.UIManagerScript.UpdateMenu(UIManager.UISTATE.GameSetting);
				Destroy(gameObject);
				break;
		}
		curButton = string.Empty;
	}

	/// <summary>
	/// 按钮回掉方法
	/// </summary>
	/// <param name="name"></param>
	private void ButtonMessage(string name)
	{
		// While Return's load is running, isClickButton is true and every button press is ignored.
		if(UIManager.isClickButton) return;
		curButton = name;
		
		if (curButton == "Continue")
		{
			// Continue needs no load: it restores the run state, removes this menu and unfreezes
			// time in one step.
			UIManager.UIManagerScript.uiState = UIManager.UISTATE.GameRun;
			Destroy(gameObject);
			Time.timeScale = 1;
			UIManager.isClickButton = false;
		}
		else if (curButton == "Return")
		{
			UIManager.isClickButton = true;
			StartCoroutine(Return());
		}
		else if (curButton == "Setting")
		{
			// The Setting button toggles music directly rather than opening a settings screen.
			SetVoide();
		}
		else if (curButton == "Vibrate")
		{
			SetVibrate();
		}
	}

	/// <summary>
	/// 设置声音
	/// </summary>
	private void SetVoide()
	{
		// The flag is flipped before PlayMusic(-1) is called, so PlayMusic sees the new value.
		if (UIManager.playMusic)
		{
			UIManager.playMusic = false;
			UIManager.UIManagerScript.PlayMusic(-1);
			VoideSlashObj.SetActive(true);
		}
		else
		{
			UIManager.playMusic = true;		
			UIManager.UIManagerScript.PlayMusic(-1);
			VoideSlashObj.SetActive(false);
		}
	}

	/// <summary>
	/// 设置震动是否开启
	/// </summary>
	private void SetVibrate()
	{
		if (UIManager.playVibrate)
		{
			UIManager.playVibrate = false;
			VibrateSlashObj.SetActive(true);
		}
		else
		{
			UIManager.playVibrate=true;
			// Turning vibration on gives a sample buzz, but only on Android.
			if (Application.platform == RuntimePlatform.Android)
			{
				Handheld.Vibrate();
			}
			VibrateSlashObj.SetActive(false);
		}
	}

	/// <summary>
	/// 重新开始游戏
	/// </summary>
	private IEnumerator Restart()
	{
		// The scene name is built from the level index plus one; for example, curLevelID 2 loads
		// "GameScene03".
		async = Application.LoadLevelAsync("GameScene0" + (UIManager.curLevelID + 1));
		yield return async;

		//执行代码等该进程执行完了在执行，或许会跳帧

		Destroy(UIManager.UIManagerScript.uiParent.FindChild("GameRun(Clone)").gameObject);
		// The teardown runs only after the new scene has finished loading, because of the yield
		// above.
		Destroy(gameObject);

		UIManager.UIManagerScript.UpdateMenu(UIManager.UISTATE.GameRun);

		//飞机火力等级回复到初始
		PCManager.PCManagerScript.pc[PCManager.PCManagerScript.currentPC].fireLevel = PCManager.PCManagerScript.GetInitialFire();

		//时间速度变正
		Time.timeScale = 1;
		UIManager.isClickButton = false;
	}
	
	/// <summary>
	/// 返回
	/// </summary>
	private IEnumerator Return()
	{
		// Return loads the scene named "Null", then restores the menu animation object and the
		// plane-selection menu.
		async = Application.LoadLevelAsync("Null");
		yield return async;
		
		//执行代码等该进程执行完了在执行，或许会跳帧
		Destroy(UIManager.UIManagerScript.uiParent.FindChild("GameRun(Clone)").gameObject);
		Destroy(gameObject);
		UIManager.uiAnimaObj.SetActiveRecursively(true);
		UIManager.UIManagerScript.UpdateMenu(UIManager.UISTATE.SelectPlane);
		//时间速度变正
		Time.timeScale = 1;
		UIManager.isClickButton = false;
	}
}
