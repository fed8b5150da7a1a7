using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Message popups, toasts and the loading overlay. They are built at run time on the helper's own
/// layer, which survives scene loads, so a popup shown just before a scene change stays up.
/// currentCanvas is the canvas of the scene that called Init.
/// </summary>
public class UIHelper : MonoBehaviour
{
    public static UIHelper instance;
    public GameObject currentCanvas;
    /// <summary>Raised when the screen size changes; a headless screen keeps one size.</summary>
    public event Action OnSizeChanged;

    GameObject toast;
    GameObject loading;

    public static void Init(GameObject canvas)
    {
        Instance().currentCanvas = canvas;
    }

    static UIHelper Instance()
    {
        if (instance == null)
        {
            GameObject layer = new GameObject("UIHelper");
            DontDestroyOnLoad(layer);
            instance = layer.AddComponent<UIHelper>();
        }
        return instance;
    }

    public static Transform GetCurrentCanvas()
    {
        UIHelper helper = Instance();
        return helper.currentCanvas != null ? helper.currentCanvas.transform : helper.transform;
    }

    static Text AddText(Transform parent, string name, string text)
    {
        GameObject obj = new GameObject(name);
        obj.transform.SetParent(parent, false);
        Text label = obj.AddComponent<Text>();
        label.text = text;
        return label;
    }

    static void AddButton(GameObject popup, string name, string label, Action action)
    {
        GameObject obj = new GameObject(name);
        obj.transform.SetParent(popup.transform, false);
        obj.AddComponent<Image>();
        AddText(obj.transform, "Text", label);
        obj.AddComponent<Button>().onClick.AddListener(() =>
        {
            popup.SetActive(false);
            Destroy(popup);
            if (action != null) action();
        });
    }

    /// <summary>
    /// A modal message with up to three labelled buttons; a button without a label is not shown.
    /// With no labelled button a close button is shown. Any button closes the popup.
    /// </summary>
    public static void ShowPopup(string title, string content = "", string text1 = "", Action action1 = null, string text2 = "", Action action2 = null, string text3 = "", Action action3 = null)
    {
        GameObject popup = new GameObject("Popup");
        popup.transform.SetParent(Instance().transform, false);
        popup.AddComponent<Image>();
        AddText(popup.transform, "Title", title);
        AddText(popup.transform, "Message", content);
        if (!string.IsNullOrEmpty(text1)) AddButton(popup, text1, text1, action1);
        if (!string.IsNullOrEmpty(text2)) AddButton(popup, text2, text2, action2);
        if (!string.IsNullOrEmpty(text3)) AddButton(popup, text3, text3, action3);
        if (string.IsNullOrEmpty(text1) && string.IsNullOrEmpty(text2) && string.IsNullOrEmpty(text3))
            AddButton(popup, "Close", "Đóng", null);
    }

    /// <summary>
    /// Shows msg for a few seconds, posY above or below the middle, under parent if one is given.
    /// A new toast replaces the one showing.
    /// </summary>
    public static Text Toast(string msg, int posY = 0, Transform parent = null)
    {
        UIHelper helper = Instance();
        if (helper.toast != null) Destroy(helper.toast);
        Text text = AddText(parent != null ? parent : helper.transform, "Toast", msg);
        text.transform.localPosition = new Vector3(0f, posY, 0f);
        helper.toast = text.gameObject;
        Destroy(helper.toast, 3f);
        return text;
    }

    public static void Loading(bool show)
    {
        UIHelper helper = Instance();
        if (show && helper.loading == null)
        {
            helper.loading = new GameObject("Loading");
            helper.loading.transform.SetParent(helper.transform, false);
            helper.loading.AddComponent<Image>();
            AddText(helper.loading.transform, "Text", "Đang tải...");
        }
        else if (!show && helper.loading != null)
        {
            Destroy(helper.loading);
            helper.loading = null;
        }
    }

    public static void Log(string msg, bool isError = false)
    {
        Debug.Log(isError ? "[UIHelper error] " + msg : "[UIHelper] " + msg);
    }
}
