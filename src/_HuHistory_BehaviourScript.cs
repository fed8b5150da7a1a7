/*
 * Fills a scrollable list of slot history rows from pooled copies of detailView. Get_Data requests
 * the history when its toggle turns on and shows a status while waiting. FillData, given the rows,
 * recycles the old ones, spawns one row per entry and resizes the content to fit. detailView
 * serves both as the row prefab and as the status display, whose first Text carries the status.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class _HuHistory_BehaviourScript : MonoBehaviour
{
  public GameObject listView;
  public GameObject detailView;
  public GridLayoutGroup contentListView;
  private List<GameObject> objectList = new List<GameObject>();

  /// <summary>
  /// Pre-creates 20 pooled rows from detailView so Spawn can reuse them.
  /// </summary>
  private void Start() => this.detailView.CreatePool(20);

  private void Update()
  {
  }

  public void Get_Data(Toggle toggle)
  {
    // Turning the toggle off does nothing; only turning it on sends a request.
    if (!toggle.isOn)
      return;
    this.UpdateStatus("Đang tải...", true);
    // The callback passed here only logs a timeout.
    BuildWarpHelper.SLOT_GetSlotHistory(() => UIHelper.Log("SLOT_GetSlotHistory is time out"));
  }

  /// <summary>
  /// Returns every row to the pool and empties the list, so the next fill starts with no rows.
  /// </summary>
  public void ClearList()
  {
    for (int index = 0; index < this.objectList.Count; ++index)
      this.objectList[index].Recycle();
    this.objectList.Clear();
  }

  public void UpdateStatus(string status, bool show)
  {
    if (this.detailView == null)
      return;
    this.detailView.SetActive(show);
    // Uses the first Text in detailView or its children; without one, only visibility changes.
    Text text = this.detailView.GetComponentsInChildren<Text>().FirstOrDefault<Text>();
    if (text == null)
      return;
    text.text = status;
  }

  public void FillData(List<SlotHistory> dataList)
  {
    this.UpdateStatus("Đang tải...", true);
    // Null or empty data leaves the old rows in place and sets the status to "--" with the status
    // hidden.
    if (dataList != null && dataList.Any<SlotHistory>())
    {
      this.UpdateStatus("Đang tải...", false);
      this.ClearList();
      foreach (SlotHistory entry in dataList)
      {
        GameObject gameObject = this.detailView.Spawn();
        Control_HuHistory row = gameObject.GetComponent<Control_HuHistory>();
        row.Label_DisplayName.text = entry.displayName;
        row.Label_Time.text = DateTimeConverter.ToNow(entry.time);
        row.Label_Bet.text = LongConverter.ToK(entry.bet);
        row.Label_Win.text = LongConverter.ToK(entry.win);
        gameObject.transform.SetParent(this.contentListView.transform, false);
        gameObject.SetActive(true);
        // The count is taken before Add, so rows 0, 2, 4 get a transparent background and the
        // others the prefab's (a pooled row may come back transparent), giving stripes.
        if (this.objectList.Count % 2 == 0)
        {
          Image image = gameObject.GetComponent<Image>();
          if (image != null)
            image.color = new Color32(0, 0, 0, 0);
        }
        else if (gameObject.GetComponent<Image>() != null)
          gameObject.GetComponent<Image>().color = this.detailView.GetComponent<Image>().color;
        this.objectList.Add(gameObject);
      }
      Vector2 sizeDelta = this.contentListView.GetComponent<RectTransform>().sizeDelta;
      // Content height is (entries + 1) × cell height; 8 entries with 60-pixel cells give 540.
      sizeDelta.y = (dataList.Count + 1) * this.contentListView.GetComponent<GridLayoutGroup>().cellSize.y;
      this.contentListView.GetComponent<RectTransform>().sizeDelta = sizeDelta;
    }
    else
      this.UpdateStatus("--", false);
  }

  /// <summary>
  /// Plain data fields for one history entry: name, time text, bet and win.
  /// </summary>
  public class HuHistoryDataInServer
  {
    public string displayName;
    public string time;
    public long bet;
    public long win;
  }
}
