/*
 * Reply handlers in this popup do not touch the UI directly. They queue actions that Update runs,
 * so every UI change happens on Unity's main thread. Awake fixes the achievement, quest, bonus and
 * add-friend callbacks for the popup's lifetime. displayType(true) wraps the existing user-info
 * callback instead of replacing it, and OnDestroy puts the wrapped callback back. OnShow selects a
 * tab and fetches that tab's list; claiming or failing a bonus fetches the list again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The user info popup: profile of a user and its tabs (0 profile, 2 achievements, 3 daily quests),
/// whose bonuses are claimed from their rows. In a game room it shows the player of a seat: the
/// reply to that player's GET_USER_INFO fills it, with an add-friend button for non-friends.
/// </summary>
public class popup_userInfo : MonoBehaviour
{
    /// <summary>
    /// Static, so every instance shares one queue, and any instance's Update drains it.
    /// </summary>
    public static readonly Queue<Action> ExecuteOnMainThread = new Queue<Action>();

    public Text displayName, userId, gold, koin;
    public Button btnAddFriend, btnClose;
    public GameObject[] tabs;
    public Transform achievementContent, dailyContent;
    /// <summary>Row template: Texts name, progress, reward, and a claim Button.</summary>
    public GameObject goalCell;

    /// <summary>
    /// The last info displayed; OnShow redraws it, and add-friend reads its user id.
    /// </summary>
    RootUserInfo shown;
    /// <summary>
    /// listening is set once the user-info callback has been wrapped, so it is never wrapped twice.
    /// </summary>
    bool inRoom, listening;
    /// <summary>
    /// The callback that was in place before wrapping; the wrapper still calls it, and OnDestroy
    /// restores it.
    /// </summary>
    Action<int, RootUserInfo> replaced;

    void Awake()
    {
        btnAddFriend.onClick.AddListener(OnAddFriend);
        btnClose.onClick.AddListener(() => gameObject.SetActive(false));
        // These callbacks are set once in Awake and are not reassigned on show.
        TemplateWarpClient._wc.onGetUserAchievementDone = (status, data) => ExecuteOnMainThread.Enqueue(() => FillGoals(status, data, achievementContent, false));
        TemplateWarpClient._wc.onGetDailyMissionDone = (status, data) => ExecuteOnMainThread.Enqueue(() => FillGoals(status, data, dailyContent, true));
        TemplateWarpClient._wc.onGetAchievementBonusDone = (status, data) => ExecuteOnMainThread.Enqueue(() => OnBonus(status, data, false));
        TemplateWarpClient._wc.onGetDailyBonusDone = (status, data) => ExecuteOnMainThread.Enqueue(() => OnBonus(status, data, true));
        TemplateWarpClient._wc.onAddFriendsDone = status => ExecuteOnMainThread.Enqueue(() => OnAddFriendDone(status));
    }

    /// <summary>
    /// Runs every queued action, including any that were queued while the popup was inactive, once
    /// it becomes active again.
    /// </summary>
    void Update()
    {
        while (ExecuteOnMainThread.Count > 0) ExecuteOnMainThread.Dequeue().Invoke();
    }

    void OnDestroy()
    {
        // Restoring the wrapped callback stops later replies from queuing work for a destroyed
        // popup.
        if (listening && TemplateWarpClient._wc != null) TemplateWarpClient._wc.onGetUserInfoDone = replaced;
    }

    public void displayInfo(RootUserInfo info)
    {
        shown = info;
        displayName.text = info.user.displayName;
        userId.text = "ID: " + info.user.id;
        gold.text = Ultility.FormatNumber(info.user.gold);
        koin.text = Ultility.FormatNumber(info.user.koin);
        // Add-friend shows only in a room, for a user who is not yet a friend and is not the local
        // user.
        btnAddFriend.gameObject.SetActive(inRoom && !info.isFriend && info.user.id != Global._G.user.id);
    }

    /// <summary>
    /// inRoom: opened from a table seat; the GET_USER_INFO replies then come here (the screen's own
    /// handler still gets them).
    /// </summary>
    public void displayType(bool inRoom, bool isFriend = false)
    {
        this.inRoom = inRoom;
        // shown may still be null on the first call, so the button stays hidden until info
        // arrives.
        btnAddFriend.gameObject.SetActive(inRoom && !isFriend && shown != null && shown.user.id != Global._G.user.id);
        if (!inRoom || listening) return;
        listening = true;
        replaced = TemplateWarpClient._wc.onGetUserInfoDone;
        TemplateWarpClient._wc.onGetUserInfoDone = (status, data) =>
        {
            // The earlier handler runs first, so the screen's own handling is unchanged.
            if (replaced != null) replaced(status, data);
            // Only successful replies refresh the popup, and the refresh is queued for the main
            // thread.
            if (status == 0) ExecuteOnMainThread.Enqueue(() => displayInfo(data));
        };
    }

    public void OnShow(int tab)
    {
        gameObject.SetActive(true);
        // The tab index is matched against the array position, and null entries are skipped.
        for (int i = 0; i < tabs.Length; i++)
            if (tabs[i] != null) tabs[i].SetActive(i == tab);
        // Redraws the last info, so the add-friend button reflects the current inRoom flag.
        if (shown != null) displayInfo(shown);
        // Only tabs 2 and 3 fetch data; any other tab just shows what is already there.
        if (tab == 2) TemplateWarpRequestBuilder.getUserAchievement();
        else if (tab == 3) TemplateWarpRequestBuilder.getDailyMission();
    }

    void FillGoals(int resultCode, RootAchievement data, Transform content, bool daily)
    {
        if (resultCode != 0)
        {
            UIHelper.Toast("Không tải được danh sách, vui lòng thử lại", -130);
            return;
        }
        foreach (Transform child in content) Destroy(child.gameObject);
        foreach (Achievement a in data.data)
        {
            GameObject row = Instantiate(goalCell);
            row.transform.SetParent(content, false);
            // Inactive Texts are included; indexes 0, 1 and 2 follow hierarchy order as name,
            // progress and reward.
            Text[] texts = row.GetComponentsInChildren<Text>(true);
            texts[0].text = a.name;
            // Progress reads actual/target, for example 3/5.
            texts[1].text = a.actual + "/" + a.target;
            texts[2].text = RewardText(a.gold, a.koin);
            Button claim = row.GetComponentInChildren<Button>(true);
            // The claim button shows only for status 1.
            claim.gameObject.SetActive(a.status == 1);
            // Copying the id keeps each row's claim listener bound to its own goal.
            int id = a.id;
            claim.onClick.AddListener(() =>
            {
                idRequest request = new idRequest();
                request.id = id;
                if (daily) TemplateWarpRequestBuilder.claimDailyQuestBonus(request);
                else TemplateWarpRequestBuilder.claimAchievementBonus(request);
            });
        }
    }

    void OnBonus(int resultCode, Reward reward, bool daily)
    {
        if (resultCode == 0)
        {
            // The reward is added to the cached balances locally; no new balance comes with this
            // reply.
            Global._G.user.gold += reward.gold;
            Global._G.user.koin += reward.koin;
            // Only the lobby's gold label is refreshed; koin has no label updated here.
            if (list_game.instance != null) list_game.instance.gold.text = Ultility.FormatNumber(Global._G.user.gold);
            UIHelper.ShowPopup("Nhận thưởng", "Nhận thưởng thành công: " + RewardText(reward.gold, reward.koin));
        }
        else UIHelper.ShowPopup("Nhận thưởng", resultCode == (int)WarpResponseResultCode.ALREADY_CLAIMED ? "Bạn đã nhận thưởng" : "Chưa đủ điều kiện nhận thưởng");
        // The matching list is fetched again after every outcome, so claim buttons reflect the
        // server's state.
        if (daily) TemplateWarpRequestBuilder.getDailyMission();
        else TemplateWarpRequestBuilder.getUserAchievement();
    }

    /// <summary>
    /// Lists only the positive amounts: gold 500 and koin 0 gives FormatNumber(500) and goldName;
    /// both zero gives an empty string.
    /// </summary>
    static string RewardText(int gold, int koin)
    {
        List<string> parts = new List<string>();
        if (gold > 0) parts.Add(Ultility.FormatNumber(gold) + " " + Global._G.goldName);
        if (koin > 0) parts.Add(Ultility.FormatNumber(koin) + " " + Global._G.chipName);
        return string.Join(" + ", parts);
    }

    void OnAddFriend()
    {
        friendRequest request = new friendRequest();
        request.friendId = shown.user.id;
        TemplateWarpRequestBuilder.addFriends(request);
    }

    void OnAddFriendDone(int resultCode)
    {
        if (resultCode == 0)
        {
            // Marking shown as a friend keeps the button hidden when the info is redrawn.
            shown.isFriend = true;
            btnAddFriend.gameObject.SetActive(false);
            UIHelper.Toast("Đã kết bạn với " + shown.user.displayName, -130);
        }
        else UIHelper.Toast("Kết bạn không thành công", -130);
    }
}
