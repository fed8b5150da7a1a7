/*
 * Runs the change-password panel. OnSend checks the three fields, then sends the old and new
 * password through TemplateWarpRequestBuilder.changePassword. The reply comes back through
 * TemplateWarpClient._wc.onChangePasswordDone, which only queues onChangePasswordDone. Update
 * drains that queue, so the handler runs in Unity's frame loop, shows a popup for the result code
 * and hides the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class changepass : MonoBehaviour
{

    public Button close, btnClose, btnUpdate;
    public InputField textOldPass, textNewPass, textRePass;
    public GameObject EmptyGO;
    public _PopupMessage pm;

    InputField currentSelect;

    List<InputField> listInput;

    /// <summary>
    /// Static, so every changepass instance shares this one queue, and the first Update to run each
    /// frame executes all of its entries.
    /// </summary>
    public static readonly Queue<System.Action> ExecuteOnMainThread = new Queue<System.Action>();

    void Awake()
    {
        addListener();

        close.onClick.AddListener(() => OnClose());
        btnClose.onClick.AddListener(() => OnClose());
        btnUpdate.onClick.AddListener(() => OnSend());

        listInput = new List<InputField>();
        listInput.Add(textOldPass);
        listInput.Add(textNewPass);
        listInput.Add(textRePass);
    }

    // Update is called once per frame
    void Update()
    {
        // Actions queued while the queue is being drained also run in this same loop.
        while (ExecuteOnMainThread.Count > 0)
        {
            ExecuteOnMainThread.Dequeue().Invoke();
        }
    }

    void addListener()
    {
        // Plain assignment replaces any earlier handler, so only the most recently awakened
        // changepass receives password replies.
        TemplateWarpClient._wc.onChangePasswordDone = delegate (int status)
        {
            ExecuteOnMainThread.Enqueue(() => { onChangePasswordDone(status); });
        };
    }

    void removeListener()
    {
        TemplateWarpClient._wc.onChangePasswordDone = null;
    }

    /// <summary>
    /// Codes other than the four listed get the generic failure message, and every code, success
    /// included, closes the panel afterwards.
    /// </summary>
    void onChangePasswordDone(int resultCode)
    {
        string message = string.Empty;
        if (resultCode == (int)WarpResponseResultCode.SUCCESS)
        {
            message = "Đổi mật khẩu thành công";
        }
        else if (resultCode == (int)WarpResponseResultCode.REG_OLD_PASS_WRONG)
        {
            message = "Mật khẩu cũ không đúng, vui lòng nhập lại";
        }
        else if (resultCode == (int)WarpResponseResultCode.REG_PASS_LEN_WRONG)
        {
            message = "Mật khẩu phải từ 4 đến 12 kí tự";
        }
        else if (resultCode == (int)WarpResponseResultCode.OLD_NEW_EQ_WRONG)
        {
            message = "Mật khẩu mới không được trùng với mật khẩu cũ";
        }
        else
        {
            message = "Đổi mật khẩu thất bại, vui lòng thử lại";
        }
        UIHelper.ShowPopup("Thông Báo", message);
        OnClose();
    }


    void OnClose()
    {
        pm.Hide();
    }

    void OnSend()
    {
        // Empty fields are checked before the match test; password length is left to the server,
        // whose REG_PASS_LEN_WRONG reply states 4 to 12 characters.
        if (textOldPass.text == string.Empty || textNewPass.text == string.Empty || textRePass.text == string.Empty)
        {
            UIHelper.ShowPopup("Thông Báo ", "Bạn cần nhập đầy đủ thông tin");
        }
        else if (textNewPass.text != textRePass.text)
        {
            UIHelper.ShowPopup("Thông Báo ", "Mật khẩu nhập lại không khớp");
        }
        else
        {
            // The retyped password is only compared locally and is never sent.
            changepassRequest param = new changepassRequest();
            param.oldPassword = textOldPass.text;
            param.newPassword = textNewPass.text;
            TemplateWarpRequestBuilder.changePassword(param);
        }
    }


    /// <summary>
    /// usercp calls this each time it opens the panel, since sending leaves the typed text in
    /// place.
    /// </summary>
    public void OnClear()
    {
        textOldPass.text = string.Empty;
        textNewPass.text = string.Empty;
        textRePass.text = string.Empty;
    }
}
