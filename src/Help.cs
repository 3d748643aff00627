/*
 * Help panel. Start sets the input lock and plays the tweens in. The "init" finish releases the
 * lock. "Return" sets the lock again and plays the tweens back out, and the finish that follows
 * opens the main menu and destroys the panel.
 */
using UnityEngine;

public class Help : MonoBehaviour
{
    public UITweener[] tween;

    private string curButton = "init";

    // Use this for initialization
    void Start()
    {
        UIManager.isClickButton = true;
        for (int i = 0; i < tween.Length; i++)
        {
            tween[i].Toggle();
        }
    }

    /// <summary>
    /// 动画完成
    /// </summary>
    private void AnimaFinish()
    {
        switch (curButton)
        {
            case "init":
                UIManager.isClickButton = false;
                break;
            case "Return":
                UIManager.UIManagerScript.UpdateMenu(UIManager.UISTATE.MainMenu);
                Destroy(gameObject);
                break;
            default:
                break;
        }

        // Cleared after each finish, so later tween callbacks do nothing until a new button sets
        // curButton.
        curButton = string.Empty;
    }

    private void ButtonMessage(string name)
    {
        if (UIManager.isClickButton)
        {
            return;
        }
        curButton = name;
        UIManager.isClickButton = true;
        switch (name)
        {
            case "Return":
                for (int i = 0; i < tween.Length; i++)
                {
                    tween[i].Toggle();
                }
                break;

            default:
                break;
        }
    }
}
