using UnityEngine;

/// <summary>Cash-out popup.</summary>
public class popup_cashout : MonoBehaviour
{
    public void OnShow()
    {
        gameObject.SetActive(true);
    }
}
