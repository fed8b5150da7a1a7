using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One quick-chat phrase button. Its text is what gets sent when the button is pressed.
/// </summary>
public class ChatItem : MonoBehaviour
{
    public Text content;

    public void SetContent(string message)
    {
        content.text = message;
    }

    public string GetContent()
    {
        return content.text;
    }
}
