/*
 * In-game gift prompt. "close" sets the UI state back to GameRun, sets the time scale to 1 and
 * removes the prompt. "buy" sets skillPropType to 4 and removes the prompt. It then either shows a
 * confirm dialog or calls Buy, depending on SDKAffirm, and in both cases the object tagged
 * GameRunTag receives the result.
 */
using UnityEngine;

public class GiftTip : MonoBehaviour
{
    void ButtonMessage(string name)
    {
        if (UIManager.isClickButton)
        {
            return;
        }

        // Looked up before the switch, so both purchase paths send their callback to the current
        // game-run object.
        GameObject gameRun = GameObject.FindGameObjectWithTag("GameRunTag");

        switch (name)
        {
            case "close":
                UIManager.UIManagerScript.uiState = UIManager.UISTATE.GameRun;
                Time.timeScale = 1;
                Destroy(gameObject);
                break;
            case "buy":
                UIManager.skillPropType = 4;
                Destroy(gameObject);

                if (UIManager.SDKAffirm == "0")
                {
                    Message.TipDialog("道具礼包", "包含10个超级闪电+10个护盾+5个生命.花费10元", gameRun, "SkillMessage1");
                }
                else
                {
                    PaymentUnityDemo.Buy(8, gameRun, "SkillMessage");
                }
                break;
        }
    }
}
