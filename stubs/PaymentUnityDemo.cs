// Stand-in for the payment (billing) SDK and the ad SDK: each call logs one line. Nothing is
// bought: Buy answers "Negative" on a later frame, as a store answers after its own dialog,
// unless a test sets AnswerForTests.
using System.Collections;
using UnityEngine;

public static class PaymentUnityDemo
{
    /// <summary>
    /// The answer Buy sends back. Only tests may change it.
    /// </summary>
    public static string AnswerForTests = "Negative";

    public static void Buy(int id, GameObject target, string callback)
    {
        Answer(id.ToString(), target, callback);
    }

    public static void Buy(IAPEnum item, GameObject target, string callback)
    {
        Answer(item.ToString(), target, callback);
    }

    static void Answer(string item, GameObject target, string callback)
    {
        Debug.Log("PaymentUnityDemo.Buy " + item + " -> " + callback + ": " + AnswerForTests);
        target.GetComponent<MonoBehaviour>().StartCoroutine(Answering(target, callback, AnswerForTests));
    }

    static IEnumerator Answering(GameObject target, string callback, string answer)
    {
        yield return null;
        target.SendMessage(callback, answer, SendMessageOptions.RequireReceiver);
    }

    public static void Share()
    {
        Debug.Log("PaymentUnityDemo.Share");
    }

    public static void MoreGame()
    {
        Debug.Log("PaymentUnityDemo.MoreGame");
    }

    public static void SetRate()
    {
        Debug.Log("PaymentUnityDemo.SetRate");
    }

    public static void GameGiftAD()
    {
        Debug.Log("PaymentUnityDemo.GameGiftAD");
    }

    public static void GamePauseAD()
    {
        Debug.Log("PaymentUnityDemo.GamePauseAD");
    }
}

public class Adunion4Unity
{
    public static readonly Adunion4Unity Instance = new Adunion4Unity();

    private Adunion4Unity()
    {
    }

    public void showBannerAd(int id)
    {
        Debug.Log("Adunion4Unity.showBannerAd " + id);
    }
}
