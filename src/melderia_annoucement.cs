using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>The announcement flash shown after login: the important system messages, in PopUp.</summary>
public class melderia_annoucement : MonoBehaviour
{
    public _PopupMessage PopUp;
    public Text messages;

    public void FillData(List<SystemMessage> data)
    {
        List<string> lines = new List<string>();
        foreach (SystemMessage message in data)
            lines.Add(message.content);
        messages.text = string.Join("\n", lines);
    }
}
