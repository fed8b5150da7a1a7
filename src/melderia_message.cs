using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>One mailbox row: sender icon, title and date lines, the "new" tag and the row button.</summary>
public class melderia_message : MonoBehaviour
{
    public Image icon;
    public GameObject tagNew;
    public Text title, content;
    public Button readMess;

    public void SetTag(bool isNew)
    {
        tagNew.SetActive(isNew);
    }

    public void SetIcon(string key, Dictionary<string, Sprite> sprites)
    {
        icon.sprite = sprites[key];
    }

    public void SetText(string _title, string _content)
    {
        title.text = _title;
        content.text = _content;
    }
}
