/*
 * Gift-code popup. OnShow wires the buttons once, clears the input and points the reply callback
 * here. OnSend refuses a blank code and sends the trimmed one, and the reply either closes the
 * popup or shows one of three error texts.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>Gift-code popup: a typed code goes to the server (GIFT_CODE); the credit itself arrives as a money update.</summary>
public class popup_giftcode : MonoBehaviour
{
    public InputField inputGiftCode;
    public Button btnSendGiftCode, btnCloseGiftCode;

    /// <summary>
    /// Guards against adding the button listeners again on later opens.
    /// </summary>
    bool wired;

    public void OnShow()
    {
        gameObject.SetActive(true);
        if (!wired)
        {
            wired = true;
            btnSendGiftCode.onClick.AddListener(OnSend);
            btnCloseGiftCode.onClick.AddListener(() => gameObject.SetActive(false));
        }
        // Clears the input on every open, so a code typed earlier is not resent.
        inputGiftCode.text = string.Empty;
        TemplateWarpClient._wc.onGiftCodeDone = onGiftCodeDone;
    }

    void OnSend()
    {
        // Unlike the feedback form, the trimmed value is what gets sent.
        string code = inputGiftCode.text.Trim();
        if (code == string.Empty)
        {
            UIHelper.Toast("Bạn cần nhập mã quà tặng", -130);
            return;
        }
        giftCodeRequest param = new giftCodeRequest();
        param.code = code;
        TemplateWarpRequestBuilder.enterGiftCode(param);
    }

    void onGiftCodeDone(int resultCode)
    {
        if (resultCode == 0)
        {
            // Success only clears the input and closes the popup; no message is shown here.
            inputGiftCode.text = string.Empty;
            gameObject.SetActive(false);
        }
        else if (resultCode == (int)WarpResponseResultCode.GIFT_CODE_NOT_EXITS)
            UIHelper.ShowPopup("Mã quà tặng", "Mã quà tặng không tồn tại");
        else if (resultCode == (int)WarpResponseResultCode.GIFT_CODE_USED)
            UIHelper.ShowPopup("Mã quà tặng", "Mã quà tặng đã được sử dụng");
        else
            UIHelper.ShowPopup("Mã quà tặng", "Nhập mã quà tặng thất bại, vui lòng thử lại");
    }
}
