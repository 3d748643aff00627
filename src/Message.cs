/*
 * Shows a modal dialog with a title and a text, and reports the player's choice back by name.
 * TipDialog copies the dialog template under the UI parent, fills both labels and stores the
 * target object and the method name. A later button press calls that method through SendMessage
 * and then removes the dialog.
 */
using UnityEngine;

/// <summary>
/// Confirmation dialog: OK answers the callback with "Positive", Cancel with "Negative".
/// </summary>
public class Message : MonoBehaviour
{
    public UILabel titleLabel;
    public UILabel textLabel;

    private GameObject target;
    private string callback;

    /// <summary>
    /// The target and callback are kept per copy, so several dialogs open at once each answer their
    /// own caller.
    /// </summary>
    public static void TipDialog(string title, string text, GameObject target, string callback)
    {
        GameObject dialog = UIManager.UIManagerScript.AddToUI(UIManager.UIManagerScript.MessageDialogObj);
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
            // DontRequireReceiver keeps SendMessage from logging an error when the target has no
            // method of that name.
            target.SendMessage(callback, "Positive", SendMessageOptions.DontRequireReceiver);
        }
        else if (name == "Cancel")
        {
            target.SendMessage(callback, "Negative", SendMessageOptions.DontRequireReceiver);
        }
        // Any other button name also removes the dialog, but without calling back.
        Destroy(gameObject);
    }
}
