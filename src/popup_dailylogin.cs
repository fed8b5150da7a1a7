using UnityEngine;

/// <summary>Daily-login calendar popup.</summary>
public class popup_dailylogin : MonoBehaviour
{
    public void OnShow()
    {
        gameObject.SetActive(true);
    }
}
