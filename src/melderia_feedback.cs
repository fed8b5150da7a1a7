using UnityEngine;

/// <summary>Feedback form popup.</summary>
public class melderia_feedback : MonoBehaviour
{
    public void Show()
    {
        gameObject.SetActive(true);
    }
}
