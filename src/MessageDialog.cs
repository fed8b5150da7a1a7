/*
 * Runs the in-game mailbox. Awake sets four server handlers, requests page 0 of all messages
 * (status -1) and wires the buttons. Each handler queues its work so that Update runs it on the
 * main thread. onGetMessagesDone rebuilds the list of rows. Depending on message type, a row's
 * click either reads the message or claims its reward. Reading stores the message and sender ids
 * that Delete and Reply use later. Each read, delete or claim result ends by requesting the list
 * again, so the rows are rebuilt after every action.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public class MessageDialog : MonoBehaviour {
    /// <summary>
    /// Static and shared by all instances. The server handlers enqueue into it and Update drains it
    /// in order.
    /// </summary>
    public static readonly Queue<Action> ExecuteOnMainThread = new Queue<Action>();

    public GameObject content;
    public GameObject cellMess;
    public melderia_sendMess popupSendMess;
    GameObject[] listMess;
    /// <summary>
    /// Set by ReadMessage. Before any read they hold 0.
    /// </summary>
    int selectdMessId;
    int selectdFriendId;
    /// <summary>
    /// The reward of the message being claimed. It is 0 for a claim-all, and onClaimRewardDone uses
    /// that to pick its message.
    /// </summary>
    float messageClaimValue;

    [SerializeField] GameObject detailMessDialog;
    [SerializeField] Text titleMessage;
    [SerializeField] Text contentMessage;

    [SerializeField] PopupAnimator popupAnimator;

    [Header("Action PopUp Message")]
    public Button btnReceiveAll;
    public Button btnDeleteAll;
    public Button btnReply;
    public Button btnDelete;
    public Text alrert;

    List<Message> allMessages;

    void Awake() {
        // Handlers are set before the first request, so its answer has a receiver.
        addListener();
        getMessageRequest getM = new getMessageRequest();
        getM.status = -1;
        getM.page   = 0;
        TemplateWarpRequestBuilder.getMessages(getM);
        btnReceiveAll.onClick.AddListener(() => ClaimAllMessage());
        btnDeleteAll.onClick.AddListener(() => DeleteAllMessage());
        btnDelete.onClick.AddListener(() => DeleteMessage());
        btnReply.onClick.AddListener(() => ReplyMessage());
    }

    void Update() {
        while (ExecuteOnMainThread.Count > 0)
            ExecuteOnMainThread.Dequeue().Invoke();
    }

    private void addListener() {
        TemplateWarpClient._wc.onGetMessagesDone = delegate (int status, RootMessage data) {
            ExecuteOnMainThread.Enqueue(delegate {
                onGetMessagesDone(status, data);
            });
        };

        TemplateWarpClient._wc.onReadMessageDone = delegate (int status, RootMessage data) {
            ExecuteOnMainThread.Enqueue(delegate {
                onReadMessageDone(status, data);
            });
        };

        TemplateWarpClient._wc.onDeleteMessagesDone = delegate (int status) {
            ExecuteOnMainThread.Enqueue(delegate {
                onDeleteMessagesDone(status);
            });
        };

        TemplateWarpClient._wc.onClaimRewardDone = delegate (int status) {
            ExecuteOnMainThread.Enqueue(delegate {
                onClaimRewardDone(status);
            });
        };
    }

    private void removeListener() {
        TemplateWarpClient._wc.onGetMessagesDone = null;
        TemplateWarpClient._wc.onReadMessageDone = null;
        TemplateWarpClient._wc.onDeleteMessagesDone = null;
        TemplateWarpClient._wc.onClaimRewardDone = null;
    }

    private void onGetMessagesDone(int resultCode, RootMessage rootMessages) {
        if (resultCode != 0) return;
        allMessages = rootMessages.messages;
        btnDeleteAll.gameObject.SetActive(allMessages.Count >= 1 ? true : false);
        // The alert text only shows when the list is empty.
        alrert.text = allMessages.Count >= 1 ? string.Empty : "Chưa có tin nhắn nào!";
        var messageGetGifList = 0;
        if(allMessages.Count >= 1) {
            for(int i = 0; i < allMessages.Count; i++) {
                // Only type 1 messages count as rewards. Receive-all appears if at least one
                // exists, whether or not it was already claimed.
                if(allMessages[i].type == 1) {
                    messageGetGifList += 1;
                }
            }
        }
        btnReceiveAll.gameObject.SetActive(messageGetGifList >= 1 ? true : false);
        
        if (resultCode == 0) {
            // An earlier build that had zero messages left listMess empty. This block is skipped,
            // and the height is already one row because of Math.Max(count, 1).
            if (listMess != null && listMess.Length > 0){
                RectTransform contTransform = content.GetComponent(typeof(RectTransform)) as RectTransform;
                contTransform.sizeDelta = new Vector2 (contTransform.sizeDelta.x, contTransform.sizeDelta.y / listMess.Length);

                foreach (Transform child in content.transform)
                    GameObject.Destroy(child.gameObject);
                listMess = null;
            }
            //well, contTransform.sizeDelta would reset to default all the time. If no resetting like above,
            //containers length would be loooonger and longer due to sizeDeltas are accumulated.
            RectTransform contTransform2 = content.GetComponent(typeof(RectTransform)) as RectTransform;
            // Needs the height to equal one row before the first call. With 120 per row and 3
            // messages, the height becomes 360; an empty list keeps one row's height.
            contTransform2.sizeDelta = new Vector2 (contTransform2.sizeDelta.x, contTransform2.sizeDelta.y * Math.Max(allMessages.Count, 1));

            // The GameObject array tracks this build's row count, which the next rebuild uses to
            // divide the height back down.
            listMess = new GameObject[allMessages.Count];
            for (int i = 0; i < allMessages.Count; i++) {
                listMess[i] = Instantiate(cellMess);
                // Falls back to avatar key "1" when the sender has none.
                string ava = "1";
                if (allMessages[i].senderAvatar != null) ava = allMessages[i].senderAvatar;
                // Status 1 turns the row's tag off. Unread rows keep the prefab's default.
                if (allMessages[i].status == 1) listMess[i].GetComponent<melderia_message>().SetTag(false);
                listMess[i].transform.SetParent(content.transform, false);

                string messTitle = string.Empty;
                string messContent = "Ngày gửi: ";
                if (allMessages[i].type == 0) {
                    messTitle = "Người gửi : ";
                    string friendName = string.Empty;
                    String name = allMessages[i].senderName;
                    // Names over 30 characters become their first 28 plus "+", without the " - "
                    // separator that shorter names get.
                    if (name.Length > 30) friendName = name.Substring(0, 28) + "+";
                    else friendName = name + " - ";
                    string titleMess = string.Empty;
                    if (allMessages[i].title == null) titleMess = "(Unknown Message)";
                    else {
                        string title = allMessages[i].title;
                        // Titles over 19 characters keep 17: a 25-character title shows as "("
                        // plus 17 characters plus "+)".
                        if (title.Length > 19) titleMess = "(" + title.Substring(0, 17) + "+)";
                        else titleMess = "(" + title + ")";
                    }

                    messTitle += friendName + titleMess;
                    listMess[i].GetComponent<melderia_message>().SetIcon(ava, ImageSheet.instance.avaDics);
                    // The ids are copied into locals declared in the loop body, so each click
                    // lambda keeps its own values. Capturing i would give allMessages.Count by
                    // click time.
                    int mssId = allMessages[i].id;
                    int senderId = allMessages[i].senderId;
                    listMess[i].GetComponent<melderia_message>().readMess.onClick.AddListener(() => ReadMessage(1, mssId, senderId));
                }
                else if (allMessages[i].type == 1 && allMessages[i].status == 0) {
                    listMess[i].GetComponent<melderia_message>().SetIcon("1", ImageSheet.instance.avaDics);
                    messTitle = allMessages[i].title + ": " + allMessages[i].content;
                    // Over 67 characters, the title is cut to 63 and "+" is added, 64 in total.
                    if (messTitle.Length > 67) messTitle = messTitle.Substring(0, 63) + "+";

                    int mssId = allMessages[i].id;
                    int value = allMessages[i].value;
                    listMess[i].GetComponent<melderia_message>().readMess.onClick.AddListener(() => ClaimMessage((int)ClaimType.MESSAGE, mssId, value));
                }

                messContent += allMessages[i].createdDate;
                listMess[i].GetComponent<melderia_message>().SetText(messTitle, messContent);
            }
        }
    }

    private void onReadMessageDone(int resultCode, RootMessage rootMessage) {
        if (resultCode == 0) {
            Message msg = rootMessage.message;
            detailMessDialog.SetActive(true);
            titleMessage.text = "Tiêu đề: " + msg.title;
            contentMessage.text = "Nội dung: " + msg.content;
            // After a read, the count and the list are requested again so the rows reflect the new
            // state.
            TemplateWarpRequestBuilder.getUserMessageCount();
            getMessageRequest getM = new getMessageRequest();
            getM.status = -1;
            getM.page = 0;
            TemplateWarpRequestBuilder.getMessages(getM);
        }
    }

    public void closeDetailMessage() {
        detailMessDialog.SetActive(false);
    }
    public void closeReadMess() {
    }

    private void onDeleteMessagesDone(int resultCode) {
        // Runs on success and failure alike. Both close the detail view, show a toast and reload
        // the list.
        TemplateWarpRequestBuilder.getUserMessageCount();
        string msgD;
        if (resultCode == 0) {
            msgD = "Đã xóa tin nhắn thành công";
        } else {
            msgD = "Xóa tin nhắn thất bại, vui lòng thử lại";
        }
        detailMessDialog.SetActive(false);
        UIHelper.Toast(msgD, 0, null);
        getMessageRequest getM = new getMessageRequest();
        getM.status = -1;
        getM.page = 0;
        TemplateWarpRequestBuilder.getMessages(getM);
    }

    private void onClaimRewardDone(int resultCode) {
        string msg;
        if (resultCode == 0) {
            TemplateWarpRequestBuilder.getUserMessageCount();
            // A single message whose value is 0 also gets this claim-all text, since both leave
            // messageClaimValue at 0.
            if (messageClaimValue == 0) msg = "Nhận toàn bộ phần thưởng thành công.";
            else {
                // N0 with vi-VN groups thousands with dots, so 1500000 shows as 1.500.000.
                string reward = messageClaimValue.ToString("N0", CultureInfo.GetCultureInfo("vi-VN"));
                msg = "Nhận thưởng thành công. Phần thưởng là " + reward + " " + Global._G.chipName;
            }
            userRequest _params = new userRequest();
            _params.userId = Global._G.user.id;
            // Only a successful claim asks for the user's info again.
            TemplateWarpRequestBuilder.getUserInfo(_params);
        } else if (resultCode == (int)WarpResponseResultCode.INVALID_CLAIM_VALUE) {
            msg = "Nhận thưởng thất bại";
        } else if (resultCode == (int)WarpResponseResultCode.ALREADY_CLAIMED) {
            msg = "Bạn đã nhận thưởng";
        } else {
            msg = "Nhận thưởng thất bại (" + resultCode + ")";
        }
        UIHelper.ShowPopup("Nhận thưởng", msg);

        getMessageRequest getM = new getMessageRequest();
        getM.status = -1;
        getM.page = 0;
        // The list is requested again whatever the result code.
        TemplateWarpRequestBuilder.getMessages(getM);
    }

    private void ReadMessage(int _type, int id, int senderId) {
        // Ham nay thuc hien doc tin nhan
        popupAnimator.show();
        messageRequest _params = new messageRequest();
        _params.msgId = id;
        TemplateWarpRequestBuilder.readMessage(_params);
        // Remembered so that the Delete and Reply buttons act on the message that was opened last.
        selectdMessId = id;
        selectdFriendId = senderId;
    }

    private void DeleteMessage() {
        // Han nay thuc hien delete 1 tin nhan dang doc
        deleteMessRequest _params = new deleteMessRequest();
        // Deletes the message read last, sending its id as text.
        _params.msgIds = selectdMessId.ToString();
        onConfirmDelMess(_params);
    }

    private void DeleteAllMessage() {
        // Ham nay thuc hien xoa toan bo tin nhan trong hom thu
        deleteMessRequest _params = new deleteMessRequest();
        // Builds a comma-separated id list: ids 4, 7 and 9 give "4,7,9". No comma follows the last
        // id.
        for(int i = 0; i < allMessages.Count; i++) {
            if(i < allMessages.Count -1) {
                _params.msgIds = _params.msgIds + allMessages[i].id + ",";
            }  else if(i == allMessages.Count - 1) {
                _params.msgIds = _params.msgIds + allMessages[i].id;
            }
        }
        onConfirmDelMess(_params);
    }

    private void ReplyMessage() {
        // ham nay thuc hien tra loi tin nhan theo nguoi gui 
        detailMessDialog.SetActive(false);
        popupSendMess.id = selectdFriendId;
        popupSendMess.OnClear();
        popupSendMess.pm.Show("Gửi tin nhắn", string.Empty, string.Empty, null);
    }

    private void onConfirmDelMess(deleteMessRequest _params) {
        // The delete request is sent only from the confirm button's callback. Cancel sends
        // nothing.
        UIHelper.ShowPopup("Xóa tin nhắn", "Bạn có đồng ý xóa tin nhắn ? Tin nhắn đã xóa không thể khôi phục", "Hủy bỏ", null, "Xóa", () => onConfirm(_params));
    }

    private void onConfirm(deleteMessRequest _params) {
        TemplateWarpRequestBuilder.deleteMessages(_params);
    }

    private void ClaimMessage(int _type, int id, int value) {
        // Kept for the success text in onClaimRewardDone. The request itself carries the message
        // id as a string.
        messageClaimValue = value;
        claimRequest _params = new claimRequest();
        _params.type = _type;
        _params.value = id.ToString();
        TemplateWarpRequestBuilder.claimReward(_params);
    }

    private void ClaimAllMessage() {
        messageClaimValue = 0;
        claimRequest _params = new claimRequest();
        _params.type = (int)ClaimType.MESSAGE;
        // "all" asks the server to claim every reward message at once.
        _params.value = "all";
        TemplateWarpRequestBuilder.claimReward(_params);
    }

    public void OnShow() {
    }

    public void OnHide() {
        if (list_game.instance != null) list_game.instance.addListener();
    }

    public void closeDialog() {
        gameObject.SetActive(false);
    }
}
