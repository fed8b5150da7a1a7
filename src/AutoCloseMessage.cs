using UnityEngine;
using UnityEngine.UI;
using System.Collections;   

public class AutoCloseMessage : MonoBehaviour {

    public Text message;
    private Image image;
    private Coroutine hiding;   // the timer of the text shown now

    IEnumerator AutoHide(int delay)
    {
        yield return new WaitForSeconds(delay);
        image.gameObject.SetActive(false);
    }

    /// <summary>
    /// delay is in whole seconds. The image shows now and is hidden when that timer ends.
    /// </summary>
    public void SetText(string str,int delay = 2)
    {
        message.text = str;
        // Looked up once: once hidden, the image is no longer found among the active children.
        if (image == null) image = GetComponentInChildren<Image>();
        image.gameObject.SetActive(true);
        if (hiding != null) StopCoroutine(hiding);
        hiding = StartCoroutine(AutoHide(delay));
    }
}
