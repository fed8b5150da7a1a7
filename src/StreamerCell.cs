/*
 * Fills a streamer list cell's widgets through independent setters. The avatar goes through
 * ZenDownloadHelper's queue, which assigns the sprite only when the download finishes. Text
 * setters ignore null or empty input, so the label keeps its previous text.
 */
using UnityEngine;
using UnityEngine.UI;

public class StreamerCell : MonoBehaviour
{
    public Image avatar;
    public Text streamerName;
    public Text staggering;
    public Image onlineIcon;
    public Text onlineText;
    public Text timeOnline;
    public Sprite[] lstSprite;

    public void SetAvatar(string url)
    {
        if (url != string.Empty)
        {
            ZenDownloadHelper.GetImageFromUrl(avatar, url);
        }
    }

    public void SetName(string name, int year)
    {
        string nameStreamer = string.Empty;
        if (name != null && name != string.Empty)
        {
            nameStreamer = name.ToUpper();
        }
        // Year 0 means no suffix, so ("ann", 1990) gives "ANN(1990)".
        if (year != 0)
        {
            nameStreamer = nameStreamer + "(" + year.ToString() + ")";
        }
        // When both the name and the year are absent, the existing label stays.
        if (nameStreamer != string.Empty)
        {
            streamerName.text = nameStreamer;
        }
    }

    public void SetStaggering(string stag)
    {
        if (stag != null && stag != string.Empty)
        {
            staggering.text = stag.ToUpper();
        }
    }

    public void SetOnline(bool isOnline)
    {
        if (isOnline)
        {
            // Index 0 is the online sprite and index 1 is the offline sprite, so lstSprite needs
            // at least two entries.
            onlineIcon.sprite = lstSprite[0];
            onlineText.text = "Online";
        }
        else
        {
            onlineIcon.sprite = lstSprite[1];
            onlineText.text = "Offline";
        }
    }

    public void SetTimeOnline(string time)
    {
        if (time != null && time != string.Empty)
        {
            timeOnline.text = time;
        }
    }
}
