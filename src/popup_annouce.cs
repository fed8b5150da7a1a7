using UnityEngine;
using UnityEngine.UI;

/// <summary>Announcements popup: the important system messages (GET_SYSTEM_MESSAGE type 1), also when the log-in flash is off.</summary>
public class popup_annouce : MonoBehaviour
{
    public Button btnCloseAnnouceList;
    public Transform annouceContent;
    /// <summary>Template (inactive) of one announcement: its title Text first, then its content Text.</summary>
    public GameObject annouceCell;
    public Text emptyAnnouce;

    bool wired;
    System.Action<int, RootSystemMessage> lobbyHandler;

    public void OnShow()
    {
        gameObject.SetActive(true);
        if (!wired)
        {
            wired = true;
            btnCloseAnnouceList.onClick.AddListener(OnClose);
        }
        // The lobby's own reply handler is given back on close.
        lobbyHandler = TemplateWarpClient._wc.onGetSystemMessageDone;
        TemplateWarpClient._wc.onGetSystemMessageDone = onGetSystemMessageDone;
        configRequest param = new configRequest();
        param.type = (int)GLOBAL_DEFINE.typeHeadline.IMPORTANT_MESSAGE;
        TemplateWarpRequestBuilder.getSystemMessage(param);
    }

    void OnClose()
    {
        TemplateWarpClient._wc.onGetSystemMessageDone = lobbyHandler;
        gameObject.SetActive(false);
    }

    void onGetSystemMessageDone(int resultCode, RootSystemMessage data)
    {
        if (resultCode != 0) return;
        foreach (Transform child in annouceContent) Destroy(child.gameObject);
        emptyAnnouce.text = data.messages.Count == 0 ? "Chưa có thông báo nào" : string.Empty;
        foreach (SystemMessage message in data.messages)
        {
            GameObject row = Instantiate(annouceCell);
            row.name = "annouce_" + message.id;
            row.transform.SetParent(annouceContent, false);
            row.SetActive(true);
            Text[] texts = row.GetComponentsInChildren<Text>();
            texts[0].text = message.title + " (" + message.createdDate + ")";
            texts[1].text = message.content;
        }
    }
}
