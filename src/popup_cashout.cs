/*
 * Cash-out popup with two tabs. OnShow wires the buttons once, points the client's three reply
 * callbacks here, shows the cached gold and opens the reward tab. Each tab switch fetches its list
 * again, and the reply rebuilds the rows from inactive templates. Picking a reward asks for
 * confirmation before sending CASHOUT, and the cash-out reply updates the stored gold and the
 * lobby's gold label.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>Cash-out popup: the reward list (REWARD_LIST), cashing gold out for one (CASHOUT) and the cash-out history.</summary>
public class popup_cashout : MonoBehaviour
{
    public Button btnCloseCashout, btnRewardTab, btnHistoryTab;
    public GameObject rewardTab, historyTab;
    public Transform rewardContent, historyContent;
    /// <summary>Row templates (inactive): a reward is a Button with its label Text, a history row a Text.</summary>
    public Button rewardCell;
    public Text historyCell;
    public Text currentGold, emptyHistory;

    /// <summary>
    /// Guards against adding the button listeners again when OnShow runs more than once.
    /// </summary>
    bool wired;

    public void OnShow()
    {
        gameObject.SetActive(true);
        if (!wired)
        {
            wired = true;
            btnCloseCashout.onClick.AddListener(() => gameObject.SetActive(false));
            btnRewardTab.onClick.AddListener(() => ShowTab(false));
            btnHistoryTab.onClick.AddListener(() => ShowTab(true));
        }
        // The callbacks are single assignable fields, so they are reassigned on every open in case
        // another screen took them.
        TemplateWarpClient._wc.onRewardListDone = onRewardListDone;
        TemplateWarpClient._wc.onCashOutDone = onCashOutDone;
        TemplateWarpClient._wc.onCashoutHistoryDone = onCashoutHistoryDone;
        // Shows the locally cached balance until a cash-out reply replaces it.
        currentGold.text = Ultility.FormatNumber(Global._G.user.gold);
        // Always opens on the reward tab, which also fetches the reward list.
        ShowTab(false);
    }

    void ShowTab(bool history)
    {
        rewardTab.SetActive(!history);
        historyTab.SetActive(history);
        // Every switch fetches again, so a tab shows fresh data each time it is selected.
        if (history) TemplateWarpRequestBuilder.getCashoutHistory();
        else TemplateWarpRequestBuilder.getListReward();
    }

    static void Clear(Transform content)
    {
        // Unity's Destroy takes effect at the end of the frame, so the old rows still exist while
        // new ones are added in the same call.
        foreach (Transform child in content) Destroy(child.gameObject);
    }

    void onRewardListDone(int resultCode, RootCashout data)
    {
        // On a failed reply the previous rows stay as they were and nothing is shown to the user.
        if (resultCode != 0) return;
        Clear(rewardContent);
        foreach (CashoutProduct product in data.data)
        {
            Button cell = Instantiate(rewardCell);
            cell.name = "reward_" + product.id;
            cell.transform.SetParent(rewardContent, false);
            cell.gameObject.SetActive(true);
            cell.GetComponentInChildren<Text>().text = product.name + " - " + Ultility.FormatNumber(product.gold) + " " + Global._G.goldName;
            // The local copy gives each row's listener its own product.
            CashoutProduct p = product;
            cell.onClick.AddListener(() => OnReward(p));
        }
    }

    void OnReward(CashoutProduct product)
    {
        // The CASHOUT request is sent only from the confirm button; cancel does nothing.
        UIHelper.ShowPopup("Đổi thưởng", "Bạn muốn đổi " + product.name + " với giá " + Ultility.FormatNumber(product.gold) + " " + Global._G.goldName + "?", "Đồng ý", () =>
        {
            cashoutRequest param = new cashoutRequest();
            param.id = product.id;
            TemplateWarpRequestBuilder.cashOut(param);
        }, "Hủy", null);
    }

    void onCashOutDone(int resultCode, CashoutData data)
    {
        if (resultCode == 0)
        {
            // The server's gold replaces the cached balance instead of subtracting the price
            // locally.
            Global._G.user.gold = data.gold;
            currentGold.text = Ultility.FormatNumber(data.gold);
            // The lobby label is updated only when a list_game instance exists.
            if (list_game.instance != null)
                list_game.instance.gold.text = Ultility.FormatNumber(Global._G.user.gold);
            // goldChange is negated for display: a reported change of -50000 reads as 50000
            // deducted.
            UIHelper.ShowPopup("Đổi thưởng", "Gửi yêu cầu đổi thưởng thành công, đã trừ " + Ultility.FormatNumber(-data.goldChange) + " " + Global._G.goldName + ". Bạn hiện có " + Ultility.FormatNumber(data.gold) + " " + Global._G.goldName);
        }
        else if (resultCode == (int)WarpResponseResultCode.INVALID_BALANCE)
            UIHelper.ShowPopup("Đổi thưởng", "Số dư không đủ để đổi phần thưởng này");
        else if (resultCode == (int)WarpResponseResultCode.CASHOUT_ITEM_NOT_EXIST)
            UIHelper.ShowPopup("Đổi thưởng", "Phần thưởng không tồn tại");
        else
            UIHelper.ShowPopup("Đổi thưởng", "Đổi thưởng thất bại, vui lòng thử lại (" + resultCode + ")");
    }

    void onCashoutHistoryDone(int resultCode, RootCashoutHistory data)
    {
        if (resultCode != 0) return;
        Clear(historyContent);
        // The empty-history notice is cleared whenever at least one row exists.
        emptyHistory.text = data.data.Count == 0 ? "Chưa có giao dịch đổi thưởng nào" : string.Empty;
        foreach (CashoutHistory item in data.data)
        {
            Text row = Instantiate(historyCell);
            // Status 0 is labelled as pending; every other status is labelled as processed.
            row.text = item.requestDate + "  " + item.item + "  -" + Ultility.FormatNumber(item.gold) + " " + Global._G.goldName + "  " + (item.status == 0 ? "Đang xử lý" : "Đã xử lý");
            row.transform.SetParent(historyContent, false);
            row.gameObject.SetActive(true);
        }
    }
}
