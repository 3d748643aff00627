/*
 * Main menu. Start sets the ambient light, plays music track 0, caches the tagged animation
 * object, enables the tweens, sets the mute icon, locks input and starts the glass-break effect.
 * Buttons arrive as names "1" to "9" and "Gift". Buttons "1" and "3" play the tweens out, and when
 * they finish AnimaFinish moves on to plane select or achievements. Every other finish only
 * releases the lock, and the intro's finish is what first enables clicks.
 */
using UnityEngine;
using System.Collections;

public class MainMenu : MonoBehaviour
{
    public UITweener[] anima;
    public GameObject SetGroupObj;
    public GameObject VoideSlashObj;
    public GameObject StartGameObj;
    public GameObject[] GlassBroken;
    public AudioClip jiqiang;

    private string curButton;
    private bool chackAnima;
    private Animation uiAnima;
    public GameObject moreGameObj;

    void Start()
    {
        RenderSettings.ambientLight = new Color(0.64f, 0.64f, 0.64f, 1f);
        UIManager.UIManagerScript.PlayMusic(0);
        // Found once by tag and kept in the static field that the other screens reactivate.
        if (UIManager.uiAnimaObj == null)
        {
            UIManager.uiAnimaObj = GameObject.FindGameObjectWithTag("UIAnimaTag");
        }
        uiAnima = UIManager.uiAnimaObj.GetComponent<Animation>();

        for (int i = 0; i < anima.Length; i++)
        {
            anima[i].enabled = true;
        }

        SetVoideSlash();

        UIManager.isClickButton = true;

        StartCoroutine(StartGlassBroken());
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

    public void ChangeAnima()
    {
        UIManager.UIManagerScript.uiState = UIManager.UISTATE.MainMenu;
        // Toggles every tween except the last one.
        for (int i = 0; i < anima.Length - 1; i++)
        {
            anima[i].Toggle();
        }
    }

    /// <summary>
    /// 动画完成
    /// </summary>
    private void AnimaFinish(string name)
    {
        // Finishes reported as "2" or "6" return early, so they neither route nor release the
        // lock.
        if (name == "2" || name == "6")
        {
            return;
        }
        switch (curButton)
        {
            case "1":
                StartCoroutine(GoToSelectPlane());
                break;
            case "3":
                UIManager.UIManagerScript.UpdateMenu(UIManager.UISTATE.GameAchievement);
                Destroy(gameObject);
                break;
            default:
                break;
        }

        curButton = string.Empty;
        UIManager.isClickButton = false;
    }

    //按钮回调函数
    private void ButtonMessage(string name)
    {
        if (UIManager.isClickButton)
        {
            return;
        }

        curButton = name;
        // The settings group toggles without taking the lock, because no tween is involved.
        if (curButton == "2")
        {
            if (SetGroupObj.activeSelf)
            {
                SetGroupObj.SetActive(false);
            }
            else
            {
                SetGroupObj.SetActive(true);
            }
        }
        else if (curButton == "1")
        {
            UIManager.isClickButton = true;
            // The start button is hidden half a second into the exit tweens. AnimaFinish then runs
            // GoToSelectPlane.
            StartCoroutine(SetStartButton());
            for (int i = 0; i < anima.Length; i++)
            {
                anima[i].Toggle();
            }
        }
        else if (curButton == "3")
        {
            UIManager.isClickButton = true;
            for (int i = 0; i < anima.Length; i++)
            {
                anima[i].Toggle();
            }
        }
        else if (curButton == "4")
        {
            PaymentUnityDemo.Share();
        }
        else if (curButton == "5")
        {
            PaymentUnityDemo.MoreGame();
        }
        else if (curButton == "6")
        {
            UIManager.UIManagerScript.QuitGame();
        }
        else if (curButton == "7")
        { }
        else if (curButton == "8")
        {
            SetVoide();
        }
        else if (curButton == "9")
        {
            PaymentUnityDemo.SetRate();
        }
        else if (curButton == "Gift")
        {
            PaymentUnityDemo.GameGiftAD();
        }
    }

    private IEnumerator SetStartButton()
    {
        yield return new WaitForSeconds(0.5f);
        StartGameObj.SetActive(false);
    }

    private void SetVoide()
    {
        // Flips playMusic before calling PlayMusic(-1), so that call sees the new setting. The
        // slash icon shows while music is off.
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

    private IEnumerator GoToSelectPlane()
    {
        // With isGameBegin set, the "MainMenu" clip crossfades and the routine waits three seconds
        // before going to the loop.
        if (UIManager.isGameBegin)
        {
            uiAnima.CrossFade("MainMenu", 0.5f);
            yield return new WaitForSeconds(3f);
        }

            uiAnima.CrossFade("MainMenuLoop");

        // A short wait before switching to plane select and destroying the menu.
        yield return new WaitForSeconds(0.01f);

        UIManager.UIManagerScript.UpdateMenu(UIManager.UISTATE.SelectPlane);
        Destroy(gameObject);
    }

    private IEnumerator StartGlassBroken()
    {
        // Five rounds, each spawning two glass pieces 0.2 s apart with the jiqiang clip. The first
        // piece lands at random within ±0.4 x and ±0.9 y, and the second within ±0.4 x and ±0.3 y.
        for (int i = 0; i < 5; i++)
        {
            yield return new WaitForSeconds(0.2f);
            Instantiate(GlassBroken[0], new Vector3(Random.Range(-0.4f, 0.4f), Random.Range(-0.9f, 0.9f), 0), Quaternion.identity);
            UIManager.PlaySound(jiqiang, 1f);
            yield return new WaitForSeconds(0.2f);
            Instantiate(GlassBroken[1], new Vector3(Random.Range(-0.4f, 0.4f), Random.Range(-0.3f, 0.3f), 0), Quaternion.identity);
            UIManager.PlaySound(jiqiang, 1f);
        }
    }
}
