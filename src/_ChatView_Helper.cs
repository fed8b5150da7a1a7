/*
 * Drives a room chat panel: it opens and closes the panel, sends typed or quick-phrase messages
 * through BuildWarpHelper, and adds incoming messages as rows in a scrollable list. Start builds
 * one quick-phrase button per phrase, picking the phrase set from the lobby name. Sending disables
 * the send button until the send callback enables it again. FillData adds one row per message,
 * keeps at most ten rows and resizes the list content. The isShow flag it shares with Show and
 * Update decides whether the unread notice appears and whether Return sends.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class _ChatView_Helper : MonoBehaviour
{
  public GameObject chatListView;
  public GameObject chatView;
  public GridLayoutGroup contentListView;
  public GameObject chatNofity;
  public GameObject cover;
  /// <summary>
  /// True while the panel is open; flipped by Show and read by Update and FillData.
  /// </summary>
  private bool isShow;
  public Button sendchatButton;
  public InputField inputField;
  public GameObject listChat;
  public ChatItem chatItem;
  /// <summary>
  /// Rows currently in the list, oldest first; FillData trims it to ten.
  /// </summary>
  private List<GameObject> objectList = new List<GameObject>();
  private string[] listMessXD = new string[] { "Hi!", "Haiz!", "OMG!!", "A hihi!", "Cám ơn", "Chẵn nào!", "Lẻ nào!", "Nổ chẵn!", "Nổ lẻ!", "Ván này lẻ nổ 100 %", "Ván này Chẵn nổ 100 %", "Bán chẵn cái ơi!", "Bán lẻ cái ơi!", "Đỏ VKL", "Đen vãi xịt", "Bao nhiêu chấp hết.", "Tất tay chẵn!", "Tất tay lẻ!", "Thôi Xong!", "Kèo Quá Thơm!" };
  private string[] listMessTX = new string[] { "Hi!", "A hihi!", "Haiz!", "OMG!!", "Sml!", "Xoạc!", "ĐKM đen VKL!", "Chết mày nè!", "Yêu Quá Kưng!", "Thôi xong!", "Nổ Tài, ae tất tay đi!", "Nổ Xỉu, ae tất tay đi!", "Tấy tay rồi đi Bay!", "Quất Bộ Ba Đi!", "Kèo Quá Thơm!", "Về với ba má đi!", "Bao nhiêu chấp hết!", "Tất tay tài!", "Tất tay xỉu!", "Phát nữa rồi về!" };

  private void OnDestroy() => Debug.Log("_ChatView_Helper was destroyed");

  private void Update()
  {
    // Return only sends while the panel is open.
    if (!Input.GetKeyDown(KeyCode.Return) || !this.isShow)
      return;
    this.SendChat();
  }

  private void Start()
  {
    if (this.listChat != null)
    {
      // The XOCDIA_LIVE lobby uses listMessXD; every other lobby uses listMessTX.
      string[] phrases = Global._G.lobbyName == "XOCDIA_LIVE" ? this.listMessXD : this.listMessTX;
      for (int index = 0; index < phrases.Length; ++index)
      {
        string message = phrases[index];
        // This local chatItem shadows the field and is new on each iteration, so each button's
        // listener reads its own phrase.
        ChatItem chatItem = UnityEngine.Object.Instantiate<ChatItem>(this.chatItem);
        chatItem.SetContent(message);
        // A quick phrase is sent straight to the current room (with no room, as SendChat does),
        // and its callback re-enables the send button.
        chatItem.GetComponentInChildren<Button>().onClick.AddListener(() =>
        {
          if (Global._G.currentRoom != null && Global._G.currentRoom.room != null && Global._G.currentRoom.room.id > 0)
            BuildWarpHelper.SendChat(Global._G.currentRoom.room.id, chatItem.GetContent(), 0, string.Empty, () => this.sendchatButton.enabled = true);
          else
            BuildWarpHelper.SendChat(chatItem.GetContent(), () => this.sendchatButton.enabled = true);
        });
        chatItem.transform.SetParent(this.listChat.transform, false);
      }
    }
  }

  public void Show()
  {
    // Each call flips the state, so the same method both opens and closes the panel.
    this.isShow = !this.isShow;
    this.chatListView.GetComponent<Animator>().SetBool("isShow", this.isShow);
    this.cover.SetActive(this.isShow);
    if (this.isShow)
    {
      // Opening hides the unread notice; listChat is optional, so without it only the animator,
      // cover and notice change.
      this.chatNofity.SetActive(false);
      if (this.listChat == null)
        return;
      this.listChat.SetActive(true);
    }
    else
    {
      if (this.listChat == null)
        return;
      this.listChat.SetActive(false);
    }
  }

  public void Reset() => this.inputField.text = string.Empty;

  public void SendChat()
  {
    if (string.IsNullOrEmpty(this.inputField.text))
      return;
    // The send button stays disabled until BuildWarpHelper runs the callback.
    this.sendchatButton.enabled = false;
    string content = this.inputField.text;
    // A room id above zero sends to that room; otherwise the overload without a room is used.
    if (Global._G.currentRoom != null && Global._G.currentRoom.room != null && Global._G.currentRoom.room.id > 0)
      BuildWarpHelper.SendChat(Global._G.currentRoom.room.id, content, 0, string.Empty, () => this.sendchatButton.enabled = true);
    else
      BuildWarpHelper.SendChat(content, () => this.sendchatButton.enabled = true);
  }

  public void FillData(RootChatData chatData, bool updateSizeListView = true)
  {
    // Empty messages are logged and dropped without touching the list.
    if (string.IsNullOrEmpty(chatData.message))
    {
      Debug.LogError(this.GetType().Name + " - FillData: message is null or empty");
    }
    else
    {
      // A message from the local user clears the input field, so the typed text stays until the
      // user's own message arrives here.
      if (chatData.userId == Global._G.user.id)
        this.Reset();
      try
      {
        // The unread notice appears only while the panel is closed.
        this.chatNofity.SetActive(!this.isShow);
        GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(this.chatView);
        Text nameTxt = gameObject.GetComponent<_ChatInListData>().NameTxt;
        Text chatTxt = gameObject.GetComponent<_ChatInListData>().ChatTxt;
        Text timeTxt = gameObject.GetComponent<_ChatInListData>().TimeTxt;
        Image imageTxt = gameObject.GetComponent<_ChatInListData>().BackgroundImage;
        nameTxt.text = chatData.userName;
        chatTxt.text = chatData.message;
        timeTxt.text = string.Empty;
        if (chatData.userId == Global._G.user.id)
        {
          // Own messages get an RGB 255, 200, 0 name and white text; other rows keep the prefab
          // colours.
          Color32 color32 = new Color32(byte.MaxValue, 200, 0, byte.MaxValue);
          nameTxt.color = color32;
          chatTxt.color = Color.white;
        }
        gameObject.transform.SetParent(this.contentListView.transform, false);
        this.objectList.Add(gameObject);
        // On the eleventh row the oldest is dropped from the list at once and its object destroyed
        // two seconds later, so the list stays at ten.
        if (this.objectList.Count > 10)
        {
          GameObject go = this.objectList.FirstOrDefault<GameObject>();
          GameObject.Destroy(go, 2f);
          this.objectList.RemoveAt(0);
        }
        // The batch overload passes false here and resizes once after all rows are added.
        if (!updateSizeListView)
          return;
        this.UpdateSizeListView();
      }
      catch (Exception ex)
      {
        UIHelper.Log("FillData(RootChatData chatData, bool updateSizeListView) throw ex: " + ex.Message);
      }
    }
  }

  /// <summary>
  /// Height is (rows + 1) × (cell height + top and bottom padding); 10 rows with 40-pixel cells and
  /// 5 padding on each side give 11 × 50 = 550.
  /// </summary>
  private void UpdateSizeListView()
  {
    Vector2 sizeDelta = this.contentListView.GetComponent<RectTransform>().sizeDelta;
    GridLayoutGroup component = this.contentListView.GetComponent<GridLayoutGroup>();
    RectOffset padding = component.padding;
    sizeDelta.y = (this.objectList.Count + 1) * (component.cellSize.y + padding.bottom + padding.top);
    this.contentListView.GetComponent<RectTransform>().sizeDelta = sizeDelta;
  }

  /// <summary>
  /// Adds every message without resizing, then resizes once; a null or empty list does nothing.
  /// </summary>
  private void FillData(List<RootChatData> chatList)
  {
    if (chatList == null || !chatList.Any<RootChatData>())
      return;
    foreach (RootChatData chatData in chatList)
      this.FillData(chatData, false);
    this.UpdateSizeListView();
  }
}
