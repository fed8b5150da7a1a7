/*
 * Message form: Awake wires the send button once, and OnSend checks the content, sets the reply
 * callback, sends the request and hides the popup.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>The "send a message" form; id is the receiver, pm the popup that holds the form.</summary>
public class melderia_sendMess : MonoBehaviour
{
    public int id;
    public _PopupMessage pm;
    public InputField title, content;
    public Button btnSend;

    void Awake()
    {
        btnSend.onClick.AddListener(OnSend);
    }

    public void OnClear()
    {
        title.text = string.Empty;
        content.text = string.Empty;
    }

    void OnSend()
    {
        // A blank content blocks sending, but a blank title is allowed.
        if (content.text.Trim().Length == 0)
        {
            UIHelper.ShowPopup("Thông Báo", "Bạn cần nhập nội dung tin nhắn!");
            return;
        }
        // The callback is set just before each send, so the toast shown is success only when the
        // status is 0.
        TemplateWarpClient._wc.onSentMessageDone = status =>
            UIHelper.Toast(status == 0 ? "Gửi tin nhắn thành công" : "Gửi tin nhắn thất bại, vui lòng thử lại", -130);
        sendMessageRequest request = new sendMessageRequest();
        request.receiverId = id;
        request.title = title.text;
        request.content = content.text;
        TemplateWarpRequestBuilder.sendMessage(request);
        // The popup closes right after the request goes out, without waiting for the reply; the
        // result appears only as the toast above.
        pm.Hide();
    }
}
