/*
 * Runs a tabbed popup. Awake labels each tab from the header at the same index and hides tabs with
 * no label. OnClickTable shows one content panel at a time, and ShowPopup slides the panel up or
 * down.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HistoryView : MonoBehaviour {
    public List<string> headers;
    public List<Toggle> tabs;
    public List<GameObject> contents;
    public GameObject objContent;
    public Button btnClose;

    private void Awake() {
        for (int i = 0; i < tabs.Count; i++) {
            Text txt = tabs[i].GetComponentInChildren<Text>();
            if (txt != null && i < headers.Count) {
                txt.text = headers[i];
                // A tab is hidden when it has no Text child, has no header at its index, or its
                // header is null or empty.
                tabs[i].gameObject.SetActive(!string.IsNullOrEmpty(headers[i]));
            } else tabs[i].gameObject.SetActive(false);
        }
        foreach (GameObject content in contents) if (content != null) content.SetActive(false);
        // Needs at least one content entry, and the first must not be null. It is the panel shown
        // at start.
        contents[0].SetActive(true);
    }

    // Use this for initialization
    private void Start() {
        btnClose.onClick.AddListener(() => {
            ShowPopup(false);
        });
    }

    // Update is called once per frame
    private void Update() {

    }

    public void ShowPopup(bool isShow) {
        if (isShow)
            iTween.MoveTo(objContent, iTween.Hash("y", 0, "time", 1f, "islocal", true));
        else
            iTween.MoveTo(objContent, iTween.Hash("y", -800, "time", 1f, "islocal", true));
        // The panel stays active in both cases. Hiding only slides it to local y -800 over one
        // second.
        objContent.SetActive(true);
    }

    public void OnClickTable(int index) {
        for (int i = 0; i < contents.Count; i++) {
            // An index outside the list hides every panel.
            if (i != index) contents[i].SetActive(false);
            else contents[i].SetActive(true);
        }
    }
}
