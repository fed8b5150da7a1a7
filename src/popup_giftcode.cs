using UnityEngine;

/// <summary>Gift-code entry popup.</summary>
public class popup_giftcode : MonoBehaviour
{
    public void OnShow()
    {
        gameObject.SetActive(true);
    }
}
