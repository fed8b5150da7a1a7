using UnityEngine;
using UnityEngine.UI;
using System.Collections;   

public class AutoCloseMessage : MonoBehaviour {

    public Text message;

    IEnumerator AutoHide(int delay)
    {
        yield return new WaitForSeconds(delay);
        GetComponentInChildren<Image>().gameObject.SetActive(false);
    }

    /// <summary>
    /// delay is in whole seconds. The image shows now and is hidden when that timer ends.
    /// </summary>
    public void SetText(string str,int delay = 2)
    {
        message.text = str;
        GetComponentInChildren<Image>().gameObject.SetActive(true);
        StartCoroutine(AutoHide(delay));
    }
}
