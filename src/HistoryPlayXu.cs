/*
 * Pages through the player's koin history, ten rows per page, in a grid with next and back
 * buttons. Start requests offset 0 through getHistoryXu. Next and back set clickDirection, then
 * request the offset ten rows after or before _from. Results come in on the getHistoryXuDone
 * handler set in OnEnable, which queues them so that Update handles them on the main thread. Page
 * number, offset and the last-page flag change only inside onGetHistoryXuDone. They change only
 * when the server answers with code 0.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class HistoryPlayXu : MonoBehaviour
{
    /// <summary>
    /// One static queue per class, shared by all instances of it. Update drains it every frame.
    /// </summary>
    public static readonly Queue<Action> ExecuteOnMainThread = new Queue<Action>();
    public GameObject itemPrefab;
    public Transform gridView;
    public Button btnNext, btnBack;
    public Text txtPageNumber;

    private int _CountItem = 10;
    private int _from;
    private int clickDirection;
    private int _pageNumber = 1;
    private bool ismaxPage;

    private void Start()
    {
        GetDataPlayXu(0);
        btnNext.onClick.AddListener(OnClickNext);
        btnBack.onClick.AddListener(OnClickBack);
    }

    private void OnClickBack()
    {
        clickDirection = 2;
        // The page number is not lowered here. It waits for a non-empty answer.
        if (_pageNumber > 1) GetDataPlayXu(_from - _CountItem);
    }

    private void OnClickNext()
    {
        clickDirection = 1;
        // Once an empty page has set ismaxPage, Next sends nothing until a later non-empty answer
        // clears the flag.
        if (!ismaxPage) GetDataPlayXu(_from + _CountItem);
    }

    private void Update()
    {
        while (ExecuteOnMainThread.Count > 0) ExecuteOnMainThread.Dequeue().Invoke();
    }

    private void GetDataPlayXu(int from)
    {
        historyPlay historyPlay = new historyPlay();
        historyPlay.reasonCode = ConfigGetHistory.endMatch.ToString();
        historyPlay.firstIndex = from;
        historyPlay.pageSize = _CountItem;
        MemoryStream stream = ZenMessagePack.SerializeObject(historyPlay);
        TemplateWarpRequestBuilder.getHistoryXu(stream);
        Debug.LogError(_from);

    }

    private void addListener()
    {
        TemplateWarpClient._wc.getHistoryXuDone = delegate (int status, JSONObject data)
        {
            ExecuteOnMainThread.Enqueue(delegate {
                onGetHistoryXuDone(status, data);
            });
        };
    }

    private void removeListener()
    {
        TemplateWarpClient._wc.getHistoryXuDone = null;
    }

    private void onGetHistoryXuDone(int resultCode, JSONObject lstHistory)
    {
        if (resultCode == 0)
        {
            if (lstHistory["data"].Count > 0)
            {
                // A non-empty answer replaces the rows on screen. An empty one only marks the last
                // page and keeps them.
                for (int i = gridView.childCount; i > 0; i--) Destroy(gridView.GetChild(i - 1).gameObject);
                if (clickDirection == 2) _pageNumber--;
                else if (clickDirection == 1) _pageNumber++;
                txtPageNumber.text = _pageNumber.ToString();
                // The offset is rebuilt from the page number: page 4 gives (4 - 1) * 10 = 30.
                _from = (_pageNumber - 1) * _CountItem;
                ismaxPage = false;
            }
            else ismaxPage = true;
            for (int i = 0; i < lstHistory["data"].Count; i++)
            {
                JSONObject item = lstHistory["data"][i];
                GameObject go = Instantiate(itemPrefab);
                Text[] txts = go.GetComponentsInChildren<Text>();
                // Text children are matched by position, so the prefab needs at least five. The
                // datetime string loses its JSON quotes and its escaped slashes.
                txts[0].text = item["datetime"].ToString().Trim('"').Replace("\\/", "/");
                txts[1].text = item["reason"].ToString().Trim('"');
                // koinChange and koin must parse as long integers, or long.Parse throws and the
                // remaining rows are not added.
                txts[2].text = Ultility.FormatNumber(long.Parse(item["koinChange"].ToString()));
                txts[3].text = Ultility.FormatNumber(long.Parse(item["koin"].ToString()));
                txts[4].text = item["reason"].ToString().Trim('"');
                // Resetting scale and position undoes what SetParent keeps from the world
                // transform.
                go.transform.SetParent(gridView);
                go.transform.localScale = Vector3.one;
                go.transform.localPosition = Vector3.zero;
            }
        }
    }

    private void OnDestroy()
    {
        removeListener();
    }

    private void OnDisable()
    {
        removeListener();
    }

    private void OnEnable()
    {
        // Handler assignment replaces any other on getHistoryXuDone. OnDisable and OnDestroy set
        // it back to null.
        addListener();
    }
}
