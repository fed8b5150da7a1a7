using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A panel or popup placed in the scene: Show fills its title, message and up to two labelled
/// buttons and shows it; Hide hides it. A button runs its action and hides the panel.
/// </summary>
public class _PopupMessage : MonoBehaviour
{
    public Text title;
    public Text content;
    public Button button1, button2;

    Action action1, action2;

    void Awake()
    {
        button1.onClick.AddListener(() => OnButton(action1));
        button2.onClick.AddListener(() => OnButton(action2));
    }

    void OnButton(Action action)
    {
        Hide();
        if (action != null) action();
    }

    static void SetButton(Button button, string label)
    {
        button.gameObject.SetActive(!string.IsNullOrEmpty(label));
        Text text = button.GetComponentInChildren<Text>();
        if (text != null) text.text = label;
    }

    /// <summary>animate plays the panel's PopupAnimator "show" trigger when it has one.</summary>
    public void Show(string _title, string _content = "", string text1 = "", Action _action1 = null, string text2 = "", Action _action2 = null, bool animate = false)
    {
        title.text = _title;
        content.text = _content;
        SetButton(button1, text1);
        SetButton(button2, text2);
        action1 = _action1;
        action2 = _action2;
        gameObject.SetActive(true);
        PopupAnimator animator = GetComponent<PopupAnimator>();
        if (animate && animator != null) animator.show();
    }

    /// <summary>animate plays the PopupAnimator "hide" trigger when there is one; onHidden runs once hidden.</summary>
    public void Hide(Action onHidden = null, bool animate = true)
    {
        PopupAnimator animator = GetComponent<PopupAnimator>();
        if (animate && animator != null) animator.hide();
        gameObject.SetActive(false);
        if (onHidden != null) onHidden();
    }
}
