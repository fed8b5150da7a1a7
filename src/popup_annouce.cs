using UnityEngine;

/// <summary>Announcements popup.</summary>
public class popup_annouce : MonoBehaviour
{
    public void OnShow()
    {
        gameObject.SetActive(true);
    }
}
