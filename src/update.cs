/*
 * Runs the profile-edit panel: displayInfo fills the fields from Global._G.user, and OnSend
 * validates them and sends an updateinfoRequest. The reply arrives through
 * TemplateWarpClient._wc.onUpdateUserInfoDone, which only queues the handler for Update to run. On
 * success the handler copies the typed values into Global._G.user and asks for fresh user info; in
 * every case it shows a toast and hides the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class update : MonoBehaviour
{
    public Button close, btnClose, btnUpdate;
    public InputField textAccount, textMobile, textPassport;
    public ToggleGroup gender;
    public GameObject EmptyGO;
    public _PopupMessage pm;

    InputField currentSelect;

    List<InputField> listInput;

    /// <summary>
    /// Static and separate from the other panels' queues; every update instance shares it.
    /// </summary>
    public static readonly Queue<System.Action> ExecuteOnMainThread = new Queue<System.Action>();

    void Awake()
    {
        addListener();

        close.onClick.AddListener(() => OnClose());
        btnClose.onClick.AddListener(() => OnClose());
        btnUpdate.onClick.AddListener(() => OnSend());
        this.displayInfo();

        listInput = new List<InputField>();
        listInput.Add(textAccount);
        listInput.Add(textMobile);
        listInput.Add(textPassport);
    }

    // Update is called once per frame
    void Update()
    {
        while (ExecuteOnMainThread.Count > 0)
        {
            ExecuteOnMainThread.Dequeue().Invoke();
        }
    }

    void addListener()
    {
        // Assignment replaces any earlier handler for update replies.
        TemplateWarpClient._wc.onUpdateUserInfoDone = delegate (int status)
        {
            ExecuteOnMainThread.Enqueue(() => { onUpdateUserInfoDone(status); });
        };
    }

    void removeListener()
    {
        TemplateWarpClient._wc.onUpdateUserInfoDone = null;
    }

    /// <summary>
    /// Gender is not copied here; Global._G.user.gender changes only when the getUserInfo reply is
    /// handled by whoever holds onGetUserInfoDone, such as usercp.
    /// </summary>
    void onUpdateUserInfoDone(int resultCode)
    {
        string message = string.Empty;
        if (resultCode == (int)WarpResponseResultCode.SUCCESS)
        {
            message = "Thay đổi thông tin cá nhân thành công";
            Global._G.user.displayName = textAccount.text;
            Global._G.user.passport = textPassport.text;
            Global._G.user.mobile = textMobile.text;
            userRequest param = new userRequest();
            param.userId = Global._G.user.id;
            // The refetch lets server-side values replace the locally copied ones once its reply
            // is handled.
            TemplateWarpRequestBuilder.getUserInfo(param);
        }
        else
        {
            message = "Thay đổi thông tin cá nhân thất bại, vui lòng thử lại";
        }
        UIHelper.Toast(message);
        OnClose();
    }


    void OnClose()
    {
        pm.Hide();
    }



    /// <summary>
    /// usercp.OnUpdate also calls this on every open, so edits that were not sent are discarded.
    /// </summary>
    public void displayInfo()
    {
        textAccount.text = Global._G.user.displayName;
        textMobile.text = Global._G.user.mobile;
        // Global._G.user.passport must be non-null here, or ToString throws.
        textPassport.text = Global._G.user.passport.ToString();

        // Toggles come in hierarchy order: gender 1 selects the first, and any other value, such
        // as 0 or 2, selects the second; at least two toggles must exist.
        Toggle[] listRadio = gender.GetComponentsInChildren<Toggle>();
        if (Global._G.user.gender == 1)
        {
            listRadio[0].isOn = true;
        }
        else
        {
            listRadio[1].isOn = true;
        }
    }

    void OnSend()
    {
        // Only the display name's length, 4 to 25 characters, is checked; mobile and passport only
        // need to be non-empty.
        if (textAccount.text == string.Empty || textMobile.text == string.Empty || textPassport.text == string.Empty)
        {
            UIHelper.Toast("Bạn cần nhập đầy đủ thông tin");
        }
        else if (textAccount.text.Length < 4 || textAccount.text.Length > 25)
        {
            UIHelper.Toast("Tên hiển thị phải từ 4 đến 25 ký tự");
        }
        else
        {
            updateinfoRequest param = new updateinfoRequest();
            param.name = textAccount.text;
            // The form edits neither email nor address: the user's own, read by usercp, go back.
            param.email = Global._G.user.email;
            param.address = Global._G.user.address;
            // The mobile goes as typed. The passport's int.Parse throws on non-digit text or values
            // above 2147483647, ending OnSend before any request, and drops a leading zero.
            param.mobile = textMobile.text;
            param.passport = int.Parse(textPassport.text);
            Toggle[] listRadio = gender.GetComponentsInChildren<Toggle>();
            // Mirrors displayInfo, except that any gender other than 1 that was read in goes back
            // as 2.
            if (listRadio[0].isOn)
            {
                param.gender = 1;
            }
            else
            {
                param.gender = 2;
            }
            TemplateWarpRequestBuilder.updateUserInfo(param);
        }
    }
}
