/*
 * Pages through gold entries whose reason is cashout, transfer or agency fee, ten rows per page,
 * in a grid with next and back buttons. The request names all three reason codes in one message
 * and goes out through getHistoryGold. The answer is read from the getHistorySpendBemDone handler
 * set in OnEnable. That handler queues onGetHistorySpendBemDone so that Update runs it on the main
 * thread. Paging works through clickDirection, _pageNumber, _from and ismaxPage. Those change only
 * after a successful, non-empty answer, except that an empty answer sets ismaxPage.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class HistorySpendBem : MonoBehaviour
{
    /// <summary>
    /// Static, so all instances of this class share it. It carries server answers into Update.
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
        GetDataSpendBem(0);
        btnNext.onClick.AddListener(OnClickNext);
        btnBack.onClick.AddListener(OnClickBack);
    }

    private void OnClickBack()
    {
        clickDirection = 2;
        // Back on page 1 sends nothing, but still leaves clickDirection at 2.
        if (_pageNumber > 1) GetDataSpendBem(_from - _CountItem);
    }

    private void OnClickNext()
    {
        clickDirection = 1;
        // Next asks for the offset ten past _from. Whether the page number moves depends on the
        // answer having rows.
        if (!ismaxPage) GetDataSpendBem(_from + _CountItem);
    }

    private void Update()
    {
        while (ExecuteOnMainThread.Count > 0) ExecuteOnMainThread.Dequeue().Invoke();
    }

    private void GetDataSpendBem(int from)
    {
        // These three reason codes select the entries this list shows.
        List<string> reasonCodeStr = new List<string>();
        reasonCodeStr.Add("cashout");
        reasonCodeStr.Add("transfer");
        reasonCodeStr.Add("agency-fee");
        // Each code is wrapped in its own reasonCodes object, so the request carries a list of
        // three entries.
        List<reasonCodes> reasonCodesObj = new List<reasonCodes>();
        foreach (string code in reasonCodeStr)
        {
            reasonCodes _reasonCodes = new reasonCodes()
            {
                reasonCode = code
            };
            reasonCodesObj.Add(_reasonCodes);
        }
        
        // Unlike the play history, this request holds a list of reason codes rather than a single
        // reasonCode string.
        historyGetXu historyGetGold = new historyGetXu()
        {
            firstIndex = from,
            pageSize = _CountItem,
            reasonCodes = reasonCodesObj
        };

        MemoryStream stream = ZenMessagePack.SerializeObject(historyGetGold);
        // Sent with getHistoryGold. The result is read from getHistorySpendBemDone, not
        // getHistoryDone.
        TemplateWarpRequestBuilder.getHistoryGold(stream);
    }

    private void addListener()
    {
        TemplateWarpClient._wc.getHistorySpendBemDone = delegate (int status, JSONObject data)
        {
            ExecuteOnMainThread.Enqueue(delegate {
                onGetHistorySpendBemDone(status, data);
            });
        };
    }

    private void removeListener()
    {
        TemplateWarpClient._wc.getHistorySpendBemDone = null;
    }

    private void onGetHistorySpendBemDone(int resultCode, JSONObject lstHistory)
    {
        if (resultCode == 0)
        {
            if (lstHistory["data"].Count > 0)
            {
                // Old rows are destroyed only when the new page has rows.
                for (int i = gridView.childCount; i > 0; i--) Destroy(gridView.GetChild(i - 1).gameObject);
                if (clickDirection == 2) _pageNumber--;
                else if (clickDirection == 1) _pageNumber++;
                txtPageNumber.text = _pageNumber.ToString();
                // Example: from page 1, Next requests 10. A non-empty answer makes the page 2 and
                // _from (2 - 1) * 10 = 10.
                _from = (_pageNumber - 1) * _CountItem;
                ismaxPage = false;
            }
            else ismaxPage = true;
            for (int i = 0; i < lstHistory["data"].Count; i++)
            {
                JSONObject item = lstHistory["data"][i];
                GameObject go = Instantiate(itemPrefab);
                Text[] txts = go.GetComponentsInChildren<Text>();
                // Requires at least five Text children in the prefab, filled by position. Quotes
                // and escaped slashes are stripped from the JSON date string.
                txts[0].text = item["datetime"].ToString().Trim('"').Replace("\\/", "/");
                txts[1].text = item["reason"].ToString().Trim('"');
                // goldChange and gold must be integer text, or long.Parse throws partway through
                // the rows.
                txts[2].text = Ultility.FormatNumber(long.Parse(item["goldChange"].ToString()));
                txts[3].text = Ultility.FormatNumber(long.Parse(item["gold"].ToString()));
                txts[4].text = item["reason"].ToString().Trim('"'); 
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
        // Sets the handler before Start's first request, since OnEnable runs first. OnDisable and
        // OnDestroy clear it.
        addListener();
    }
}
