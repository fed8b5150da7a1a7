using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Settings popup: sound on/off (SoundManager.isMute) and whether the announcements pop up after log-in
/// (PlayerPrefs "display", read by the lobby: 1 = show).
/// </summary>
public class melderia_setting : MonoBehaviour
{
    public Toggle toggleSound, toggleDisplay;
    public Button btnCloseSetting;

    bool wired;

    public void Show()
    {
        gameObject.SetActive(true);
        toggleSound.isOn = !SoundManager.isMute;
        toggleDisplay.isOn = PlayerPrefs.GetInt("display", 1) == 1;
        if (wired) return;
        wired = true;
        toggleSound.onValueChanged.AddListener(on => SoundManager.isMute = !on);
        toggleDisplay.onValueChanged.AddListener(on =>
        {
            PlayerPrefs.SetInt("display", on ? 1 : 0);
            PlayerPrefs.Save();
        });
        btnCloseSetting.onClick.AddListener(() => gameObject.SetActive(false));
    }
}
