using UnityEngine;
using UnityEngine.UI;

/// <summary>The "send a message" form; id is the receiver, pm the popup that holds the form.</summary>
public class melderia_sendMess : MonoBehaviour
{
    public int id;
    public _PopupMessage pm;
    public InputField title, content;

    public void OnClear()
    {
        title.text = string.Empty;
        content.text = string.Empty;
    }
}
