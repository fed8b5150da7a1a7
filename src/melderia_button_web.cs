using UnityEngine;
using UnityEngine.UI;

/// <summary>A button that opens url (fan page, an agent's page).</summary>
public class melderia_button_web : MonoBehaviour
{
    public string url;

    void Awake()
    {
        GetComponent<Button>().onClick.AddListener(() => Application.OpenURL(url));
    }
}
