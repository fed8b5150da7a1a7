using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The scrolling headline bar: new headlines (Global.piorityHeadline) cut in at once, otherwise the
/// system headlines run in turn. totalScaleX is the canvas scale its scroll distance uses.
/// </summary>
public class melderia_headline : MonoBehaviour
{
    public float totalScaleX;
    public Text content;
    public float width = 1280f;
    public float speed = 160f;
    int next;

    void Update()
    {
        Vector3 p = content.rectTransform.localPosition;
        p.x -= speed * totalScaleX * Time.deltaTime;
        if (Global._G.piorityHeadline.Count > 0 || p.x < -width * totalScaleX || content.text == string.Empty)
        {
            content.text = NextHeadline();
            p.x = width * totalScaleX;
        }
        content.rectTransform.localPosition = p;
    }

    string NextHeadline()
    {
        if (Global._G.piorityHeadline.Count > 0)
        {
            string text = Global._G.piorityHeadline[0].content;
            Global._G.piorityHeadline.RemoveAt(0);
            return text;
        }
        if (Global._G.systemHeadline == null || Global._G.systemHeadline.Count == 0)
            return string.Empty;
        return Global._G.systemHeadline[next++ % Global._G.systemHeadline.Count].content;
    }
}
