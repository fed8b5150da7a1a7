/*
 * Runs a slide-in panel listing the players in a room. Show toggles the panel and moves its
 * content in or out with iTween. Only when opening does it ask the server for the player list.
 * FillData sorts the players by gold or koin depending on the chip type, spawns one pooled row per
 * player with avatar, shortened name and amount, and sizes the content to fit. The close and
 * background buttons both call Show.
 */
using Facebook.Unity;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class _PlayerList_Helper : MonoBehaviour
{
  public Button btnClose;
  public Button btnBg;
  public GameObject content;
  public GameObject playerListView;
  public GameObject playerDetail;
  public GridLayoutGroup contentListView;
  public List<GameObject> objectList;
  private bool isShow;

  private void Start()
  {
    // Pool of 50 rows from playerDetail for FillData to spawn from.
    this.playerDetail.CreatePool(50);
    this.btnClose.onClick.AddListener(() => this.Show());
    this.btnBg.onClick.AddListener(() => this.Show());
  }

  public void Show()
  {
    this.isShow = !this.isShow;
    if (this.isShow)
    {
      this.btnBg.gameObject.SetActive(true);
      // Opening slides content to local x 540 and closing slides it back to x -5, each over 0.5 s;
      // the background button is active only while the panel is open.
      iTween.MoveTo(this.content, iTween.Hash("x", 540, "islocal", true, "time", 0.5f, "easetype", "easeInOutBack"));
    }
    else
    {
      this.btnBg.gameObject.SetActive(false);
      iTween.MoveTo(this.content, iTween.Hash("x", -5f, "islocal", true, "time", 0.5f, "easetype", "easeInOutBack"));
    }
    if (!this.isShow)
      return;
    BuildWarpHelper.CASINO_GetPlayerInRoom(() => UIHelper.Log("CASINO_GetPlayerInRoom is time out"));
  }

  public void ClearList()
  {
    for (int index = 0; index < this.objectList.Count; ++index)
      this.objectList[index].Recycle();
    this.objectList.Clear();
  }

  /// <summary>
  /// Rows are appended, so ClearList must be called first to replace an earlier list; a null or
  /// empty list changes nothing.
  /// </summary>
  public void FillData(List<UserData> playerList, int chipType)
  {
    if (playerList == null || !playerList.Any<UserData>())
      return;
    // Sorted largest first by gold when chipType is CHIP_TYPE_GOLD, otherwise by koin; the same
    // choice picks the amount shown.
    foreach (UserData data in playerList.OrderByDescending(x => chipType != GameConstants.CHIP_TYPE_GOLD ? x.koin : x.gold).ToList())
    {
      GameObject gameObject = this.playerDetail.Spawn();
      _PlayerInListData row = gameObject.GetComponent<_PlayerInListData>();
      string avatar = data.avatar;
      // A Facebook id takes priority and loads the profile picture; otherwise the avatar key is
      // looked up in avaDics, and an unknown key leaves the image unchanged.
      if (!string.IsNullOrEmpty(data.faceBookId))
      {
        Ultility.GetFBProfilePicture(data.faceBookId, row.AvatarImage);
      }
      else if (ImageSheet.instance.avaDics.ContainsKey(avatar))
        row.AvatarImage.sprite = ImageSheet.instance.avaDics[avatar];
      string displayName = data.displayName;
      // Names longer than 20 characters are cut to 20 plus "...", so a 25-character name shows 23
      // characters.
      if (displayName.Length > 20)
        displayName = displayName.Substring(0, 20) + "...";
      row.NameTxt.text = displayName;
      row.MoneyTxt.text = chipType != GameConstants.CHIP_TYPE_GOLD ? Ultility.CoinToStringNoMark(data.koin) : Ultility.CoinToStringNoMark(data.gold);
      gameObject.transform.SetParent(this.contentListView.transform, false);
      this.objectList.Add(gameObject);
    }
    Vector2 sizeDelta = this.contentListView.GetComponent<RectTransform>().sizeDelta;
    // Height uses this call's player count: (players + 1) × cell height.
    sizeDelta.y = (playerList.Count + 1) * this.contentListView.GetComponent<GridLayoutGroup>().cellSize.y;
    this.contentListView.GetComponent<RectTransform>().sizeDelta = sizeDelta;
  }

  public class PlayerInServer
  {
    public string id;
    public string name;
    public long koin;
  }
}
