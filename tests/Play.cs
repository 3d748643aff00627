using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as a player would: a fresh save file, the start scene, frames and taps.
/// </summary>
static class Play
{
    /// <summary>
    /// A new install (or, with keepSave, a restart over the save file) up to the main menu.
    /// </summary>
    public static void Start(bool keepSave = false)
    {
        Engine.Reset();
        PlayerPrefs.path = Path.Combine(Path.GetTempPath(), "game-tests-prefs.txt");
        if (!keepSave)
        {
            File.Delete(PlayerPrefs.path);
        }
        PlayerPrefs.Reload();
        Debug.lines.Clear();
        PaymentUnityDemo.AnswerForTests = "Negative";
        UIManager.gameFacilityValue = 1;
        StartScene.Load();
        Wait(2);
    }

    public static void Wait(float seconds)
    {
        Engine.Run(seconds);
    }

    /// <summary>
    /// Taps the button and lets the screen react.
    /// </summary>
    public static void Tap(string name, float seconds = 1.5f)
    {
        Assert.True(UICamera.Click(name), "no active button " + name);
        Wait(seconds);
    }

    public static UIManager.UISTATE State
    {
        get { return UIManager.UIManagerScript.uiState; }
    }

    public static string Label(string name)
    {
        GameObject label = Find(name);
        return label.GetComponent<UILabel>().text;
    }

    /// <summary>
    /// The newest active object of that name, or null.
    /// </summary>
    public static GameObject Find(string name)
    {
        GameObject found = null;
        foreach (GameObject go in Engine.Objects)
        {
            if (go.name == name && go.activeInHierarchy)
            {
                found = go;
            }
        }
        return found;
    }

    /// <summary>
    /// Progress as if the first levels had been won.
    /// </summary>
    public static void UnlockLevels(int levels)
    {
        for (int i = 0; i < levels; i++)
        {
            UIManager.levelUnlock[i] = 1;
        }
    }

    public static void ToSelectPlane()
    {
        Tap("1", 5);
    }

    public static void ToSelectLevels()
    {
        ToSelectPlane();
        Tap("Confirm", 1);
    }

    /// <summary>
    /// From the main menu through plane and level selection and loading into the level's HUD.
    /// </summary>
    public static void ToGameRun()
    {
        ToSelectLevels();
        Tap("Confirm", 2);
        Tap("Start", 1);
    }
}
