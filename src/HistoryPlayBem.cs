/*
 * Shows the player's history ten rows per page in a grid, with next and back buttons. Start asks
 * the server for the first page, and each button asks for the page after or before the current
 * offset after setting clickDirection. The answer comes back through a handler that OnEnable sets.
 * That handler only queues the work, and Update runs it on Unity's main thread. onGetHistoryDone
 * moves the page number and offset only when the page holds rows. An empty page leaves the shown
 * rows in place and marks the last page instead.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class HistoryPlayBem : MonoBehaviour {
    /// <summary>
    /// Static, so every instance of this class shares one queue. The handler adds work to it and
    /// Update empties it each frame, in the order it was added.
    /// </summary>
    public static readonly Queue<Action> ExecuteOnMainThread = new Queue<Action> ();
    public GameObject   itemPrefab;
    public Transform    gridView;
    public Button       btnNext, btnBack;
    public Text         txtPageNumber;

    /// <summary>
    /// Page size. It is used both as the request's pageSize and as the step between offsets.
    /// </summary>
    private int         _CountItem = 10;
    private int         _from;
    private int         clickDirection;
    private int         _pageNumber = 1;
    private bool        ismaxPage;

    private void Start() {
        GetDataPlayBem(0);
        btnNext.onClick.AddListener(OnClickNext);
        btnBack.onClick.AddListener(OnClickBack);
    }

    private void OnClickBack() {
        clickDirection = 2;
        // Back sends the request for the earlier offset, but the page number only drops once a
        // non-empty answer arrives.
        if (_pageNumber > 1) GetDataPlayBem(_from - _CountItem);
    }

    private void OnClickNext() {
        clickDirection = 1;
        if (!ismaxPage) GetDataPlayBem(_from + _CountItem);
    }

    private void Update() {
        while (ExecuteOnMainThread.Count > 0) ExecuteOnMainThread.Dequeue().Invoke();
    }

    private void GetDataPlayBem(int from) {
        historyPlay historyPlay = new historyPlay();
        historyPlay.reasonCode = ConfigGetHistory.endMatch.ToString();
        historyPlay.firstIndex = from;
        historyPlay.pageSize = _CountItem;
        MemoryStream stream = ZenMessagePack.SerializeObject(historyPlay);
        TemplateWarpRequestBuilder.getHistoryGold(stream);
        // This logs the stored _from, which still holds the offset of the page on screen, not the
        // from being requested.
        Debug.LogError(_from);

    }

    private void addListener() {
        TemplateWarpClient._wc.getHistoryDone = delegate(int status, JSONObject data) {
            ExecuteOnMainThread.Enqueue(delegate {
                onGetHistoryDone(status, data);
            });
        };
    }

    private void removeListener() {
        TemplateWarpClient._wc.getHistoryDone = null;
    }

    private void onGetHistoryDone(int resultCode, JSONObject lstHistory) {
        if (resultCode == 0) {
            if (lstHistory["data"].Count > 0) {
                // Current rows are removed only when the answer has rows. An empty answer keeps
                // the last page visible.
                for (int i = gridView.childCount; i > 0; i--) Destroy(gridView.GetChild(i - 1).gameObject);
                if (clickDirection == 2) _pageNumber--;
                else if (clickDirection == 1) _pageNumber++;
                txtPageNumber.text = _pageNumber.ToString();
                // Example: on page 2 (_from 10), Next requests offset 20. If three rows return,
                // the page becomes 3 and _from becomes 20. The first answer after Start has
                // clickDirection 0, so the page stays 1.
                _from = (_pageNumber - 1) * _CountItem;
                ismaxPage = false;
            } else ismaxPage = true;
            for (int i = 0; i < lstHistory["data"].Count; i++) {
                JSONObject item = lstHistory["data"][i];
                GameObject go = Instantiate(itemPrefab);
                Text[] txts = go.GetComponentsInChildren<Text>();
                // The prefab needs at least five Text children in this order. A JSON string prints
                // with its quotes and escaped slashes, so both are stripped.
                txts[0].text = item["datetime"].ToString().Trim('"').Replace("\\/", "/");
                txts[1].text = item["reason"].ToString().Trim('"');
                // long.Parse throws on anything but an integer, which ends the loop and leaves the
                // remaining rows undrawn.
                txts[2].text = Ultility.FormatNumber(long.Parse(item["goldChange"].ToString()));
                txts[3].text = Ultility.FormatNumber(long.Parse(item["gold"].ToString()));
                txts[4].text = item["reason"].ToString().Trim('"');
                go.transform.SetParent(gridView);
                // SetParent keeps the world transform by default, so scale and position are reset
                // to sit in the grid.
                go.transform.localScale = Vector3.one;
                go.transform.localPosition = Vector3.zero;
            }
        }
    }

    private void OnDestroy() {
        removeListener();
    }

    private void OnDisable() {
        removeListener();
    }

    private void OnEnable() {
        // OnEnable runs before Start, so the handler is set before the first request. Setting the
        // field replaces any handler already on it.
        addListener();
    }
}
