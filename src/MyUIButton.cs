/*
 * Shared button behaviour. A press scales tweenTarget up to 110% of its rest size and plays
 * audioClip, and a release scales it back. A click sends functionName to sendTarget with this
 * object's name, which is how the ButtonMessage handlers receive names such as "Return" or "1".
 * Presses and clicks are ignored while UIManager.isClickButton is set.
 */
using UnityEngine;

/// <summary>
/// 按钮调用
/// </summary>
public class MyUIButton : MonoBehaviour
{
    public Transform sendTarget;
    public string functionName;
    public Transform tweenTarget;
    public AudioClip audioClip;

    protected Vector3 mScale;
    protected bool mStarted;

    void Start()
    {
        // The guard lets OnPress run this setup on its own if a press comes before Start.
        if (!mStarted)
        {
            mStarted = true;
            if (tweenTarget != null)
            {
                // The rest scale is recorded once, so repeated presses scale from it instead of
                // compounding.
                mScale = tweenTarget.localScale;
            }
        }
    }

    void OnPress(bool isPressed)
    {
        // stopMove follows the press even when input is locked, so a release always clears it;
        // a Send clears it too.
        UIManager.stopMove = isPressed;
        if (!UIManager.isClickButton)
        {
            if (isPressed)
            {
                if (!mStarted) Start();
                if (tweenTarget != null)
                {
                    TweenScale.Begin(tweenTarget.gameObject, 0.1f, mScale * 1.1f).method = UITweener.Method.EaseInOut;
                }
                if (audioClip && UIManager.playMusic)
                {
                    NGUITools.PlaySound(audioClip, 1f, 1f);
                }
            }
            else
            {
                UIManager.stopMove = false;
                if (tweenTarget != null)
                {
                    TweenScale.Begin(tweenTarget.gameObject, 0.1f, mScale).method = UITweener.Method.EaseInOut;
                }
            }
        }
    }

    void OnClick()
    {
        if (!UIManager.isClickButton)
        {
            Send();
        }
    }

    void Send()
    {
        UIManager.stopMove = false;
        // DontRequireReceiver keeps SendMessage from logging an error when the target has no
        // matching method.
        if (enabled)
            sendTarget.SendMessage(functionName, gameObject.name, SendMessageOptions.DontRequireReceiver);
    }
}
