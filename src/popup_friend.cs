using UnityEngine;

/// <summary>Friend list popup.</summary>
public class popup_friend : MonoBehaviour
{
    public void OnShow()
    {
        gameObject.SetActive(true);
    }
}
