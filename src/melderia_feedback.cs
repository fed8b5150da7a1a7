/*
 * Shows a feedback form, sends its text to the server and closes the form once the reply reports
 * success. Show must run first: it activates the panel, points the client's single feedback
 * callback at this form, and attaches the button listeners on the first call only.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>Feedback form: sends the typed text (FEEDBACK).</summary>
public class melderia_feedback : MonoBehaviour
{
    public InputField inputFeedback;
    public Button btnSendFeedback, btnCloseFeedback;

    bool wired;

    public void Show()
    {
        gameObject.SetActive(true);
        // The callback is one assignable field, so it is set again on every Show in case another
        // screen replaced it.
        TemplateWarpClient._wc.onFeedbackDone = onFeedbackDone;
        // wired keeps repeated Show calls from adding a second set of button listeners.
        if (wired) return;
        wired = true;
        btnSendFeedback.onClick.AddListener(OnSend);
        btnCloseFeedback.onClick.AddListener(() => gameObject.SetActive(false));
    }

    void OnSend()
    {
        if (inputFeedback.text.Trim() == string.Empty)
        {
            UIHelper.Toast("Bạn cần nhập nội dung góp ý", -130);
            return;
        }
        feedbackRequest param = new feedbackRequest();
        // The untrimmed text is sent; the trim only decides whether the input counts as blank.
        param.content = inputFeedback.text;
        TemplateWarpRequestBuilder.feedback(param);
    }

    void onFeedbackDone(int resultCode)
    {
        if (resultCode == 0)
        {
            UIHelper.Toast("Cảm ơn bạn đã gửi góp ý", -130);
            inputFeedback.text = string.Empty;
            gameObject.SetActive(false);
        }
        else
            UIHelper.Toast("Gửi góp ý thất bại, vui lòng thử lại", -130);
    }
}
