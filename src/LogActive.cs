/*
 * Drives a collapsible log panel and appends text entries to its scroll list. A button click
 * toggles the panel's vertical scale with iTween and slides the button. When that move ends,
 * iTween calls RotateButton by name, which flips the button's arrow image. SetData clones the
 * entry template under the grid and sizes its height by line count.
 */
using UnityEngine;
using UnityEngine.UI;

public class LogActive : MonoBehaviour
{
    public GameObject objLog;
    public Button btnActive;
    public Sprite[] imgButton;
    public Transform gridContent;
    public GameObject itemContent;
    public ScrollRect scrollRect;

    private bool isRotate;
    public int maxTextline = 45;
    int value = 1;

    private void Start()
    {
        btnActive.onClick.AddListener(ShowOnOffLog);
    }

    private void ShowOnOffLog()
    {
        // Value 1 is expanded and 0 is collapsed, so the first click collapses the panel and moves
        // the button to y 90.
        value = (value == 0) ? 1 : 0;
        int posY = (value == 1) ? -117 : 90;
        iTween.ScaleTo(objLog, iTween.Hash("y", value, "time", 1f, "islocal", true));
        iTween.MoveTo(btnActive.gameObject, iTween.Hash("y", posY, "time", 1f, "islocal", true, "oncomplete", "RotateButton", "oncompletetarget", gameObject));
    }

    private void RotateButton()
    {
        int rot = (!isRotate) ? 180 : 0;
        isRotate = !isRotate;
        iTween.RotateTo(btnActive.transform.Find("img").gameObject, iTween.Hash("z", rot, "islocal", true, "time", 1f));
    }

    public void SetData(string content)
    {
        GameObject item = Instantiate(itemContent);
        item.transform.SetParent(gridContent);
        item.transform.localScale = Vector3.one;
        item.GetComponent<Text>().text = content;
        if (content.Length > maxTextline)
        {
            // Integer division truncates before the float check rounds up, so 100 characters at 45
            // per line give 2, then 3 lines and 90 units of height.
            float countLength = content.Length / maxTextline;
            if ((float)content.Length / maxTextline > countLength)
            {
                countLength++;
            }

            item.GetComponent<Text>().rectTransform.sizeDelta = new Vector2(item.GetComponent<Text>().rectTransform.sizeDelta.x, countLength
                                                                            * 30);
        }
        // Scrolls to the bottom so the newest entry is visible.
        scrollRect.verticalNormalizedPosition = 0;
    }
}
