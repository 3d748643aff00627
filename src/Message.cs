using UnityEngine;

/// <summary>
/// 确认对话框: OK answers the callback with "Positive", Cancel with "Negative".
/// </summary>
public class Message : MonoBehaviour
{
    public UILabel titleLabel;
    public UILabel textLabel;

    private GameObject target;
    private string callback;

    public static void TipDialog(string title, string text, GameObject target, string callback)
    {
        GameObject dialog = (GameObject)Instantiate(UIManager.UIManagerScript.MessageDialogObj);
        dialog.transform.parent = UIManager.UIManagerScript.uiParent;
        dialog.transform.localPosition = Vector3.zero;
        dialog.transform.localScale = Vector3.one;
        Message message = dialog.GetComponent<Message>();
        message.titleLabel.text = title;
        message.textLabel.text = text;
        message.target = target;
        message.callback = callback;
    }

    private void ButtonMessage(string name)
    {
        if (name == "OK")
        {
            target.SendMessage(callback, "Positive", SendMessageOptions.DontRequireReceiver);
        }
        else if (name == "Cancel")
        {
            target.SendMessage(callback, "Negative", SendMessageOptions.DontRequireReceiver);
        }
        Destroy(gameObject);
    }
}
