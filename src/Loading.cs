/*
 * Loading screen between menus and levels. Start registers the static instance, hides the start
 * button and waits one second. It then loads the next level scene, or the "Null" scene once
 * curLevelID is 9 or more. When loading finishes the game is paused with timeScale 0 and the start
 * button appears. Pressing Start opens GameRun or the main menu and sets the time scale back to 1.
 * Update spins the loading indicator and steps the particle system by hand while the game is
 * paused.
 */
using UnityEngine;
using System.Collections;

public class Loading : MonoBehaviour
{
    public Transform load;
    public static bool loadSuccend;
    public GameObject startObj;
    public GameObject[] BuyObjs;
    public GameObject GiftObj;
    public GameObject PlaneObj;

    public ParticleSystem ps;
    public static Loading loadingScript;

    private float upTime;
    private AsyncOperation async;

    IEnumerator Start()
    {
        loadingScript = this;
        upTime = Time.realtimeSinceStartup;
        HideOrActive();
        NGUITools.SetActive(startObj, false);
        UIManager.UIFocus = string.Empty;
        loadSuccend = false;
        yield return new WaitForSeconds(1f);
        UIManager.isClickButton = false;

        // This is the same test as curLevelID >= 9, and the Start button uses it again to choose
        // where to go.
        if ((UIManager.curLevelID + 1) > 9)
        {
            StartCoroutine(Return());
        }
        else
        {
            StartCoroutine(Load());
        }
    }

    private void ButtonMessage(string name)
    {
        switch (name)
        {
            case "Start":
                // Starts only when no dialog has focus and a load has finished. loadSuccend is
                // cleared at once so a second click does nothing.
                if (UIManager.UIFocus == string.Empty && loadSuccend)
                {
                    loadSuccend = false;
                    if ((UIManager.curLevelID + 1) > 9)
                    {
                        Destroy(gameObject);
                        UIManager.uiAnimaObj.SetActive(true);
                        Transform tra = GameObject.FindGameObjectWithTag("uiAnimaCameraTag").transform;
                        tra.position = new Vector3(-342.4666f, -303.0403f, -1037.841f);
                        tra.rotation = Quaternion.Euler(334.1082f, 9.640488f, 4.180994f);
                        UIManager.UIManagerScript.UpdateMenu(UIManager.UISTATE.MainMenu);
                    }
                    else
                    {
                        UIManager.UIManagerScript.Init();
                        loadSuccend = false;
                        Destroy(gameObject);
                        UIManager.UIManagerScript.UpdateMenu(UIManager.UISTATE.GameRun);
                    }
                    Time.timeScale = 1f;
                    UIManager.stopMove = false;
                }
                break;

            case "Buy":
                // Blocks repeated purchase requests until BuyPlaneLast resets the flag.
                if (UIManager.IsBuyButton)
                {
                    return;
                }
                UIManager.IsBuyButton = true;
                PaymentUnityDemo.Buy(11, gameObject, "BuyPlaneLast");
                break;
        }
    }

    void BuyPlaneLast(string result)
    {
        // Only "Positive" grants the plane: plane 3 is selected and unlocked, achievement 4 is set
        // and the data is saved. The offer then swaps back to the gift object. The flag is reset
        // whatever the result.
        if (result == "Positive")
        {
            UIManager.UIFocus = string.Empty;
            SelectPlane.curPlane = 3;
            PCManager.PCManagerScript.currentPC = SelectPlane.curPlane;

            UIManager.ChangeAchievement(4);

            UIManager.planeUnlock[SelectPlane.curPlane] = 1;
            UIManager.UIManagerScript.SaveData();

            GiftObj.SetActive(true);
            PlaneObj.SetActive(false);
        }

        UIManager.IsBuyButton = false;
    }

    void Update()
    {
        if (!loadSuccend)
        {
            load.Rotate(-Vector3.forward * Time.deltaTime * 500f);
        }

        if (Time.timeScale == 0)
        {
            // While the game is paused, particles are advanced by the real time since the last
            // frame, with restart off, so the effect keeps moving.
            ps.Simulate(Time.realtimeSinceStartup - upTime, true, false);
            upTime = Time.realtimeSinceStartup;
        }
    }

    private void HideOrActive()
    {
        // The plane offer appears only after level 2 while plane 3 is still locked.
        if (UIManager.curLevelID > 2 && UIManager.planeUnlock[3] == 0)
        {
            GiftObj.SetActive(false);
            PlaneObj.SetActive(true);
        }
        else
        {
            GiftObj.SetActive(true);
            PlaneObj.SetActive(false);
        }
    }

    IEnumerator Load()
    {
        // The scene name is built from the next level number. For example, curLevelID 4 loads
        // "GameScene05". IDs of 9 and up never reach this point, so the number stays a single
        // digit.
        async = Application.LoadLevelAsync("GameScene0" + (UIManager.curLevelID + 1));
        yield return async;

        loadSuccend = true;
        Time.timeScale = 0;
        BuyObjs[0].SetActive(true);
        BuyObjs[1].SetActive(true);
        NGUITools.SetActive(startObj, true);
    }

    IEnumerator Return()
    {
        async = Application.LoadLevelAsync("Null");
        yield return async;

        loadSuccend = true;
        Time.timeScale = 0;
        BuyObjs[0].SetActive(true);
        BuyObjs[1].SetActive(true);
        NGUITools.SetActive(startObj, true);
    }
}
