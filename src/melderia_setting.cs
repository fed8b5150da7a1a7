using UnityEngine;

/// <summary>Settings popup.</summary>
public class melderia_setting : MonoBehaviour
{
    public void Show()
    {
        gameObject.SetActive(true);
    }
}
