/*
 * Friend list popup. OnShow wires the close button once, points both reply callbacks here and
 * requests the list. Each list reply rebuilds the rows, and each row's delete button asks for
 * confirmation before sending DELETE_FRIEND. A successful delete requests the whole list again
 * instead of removing the row.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>Friend list popup (GET_FRIENDS); a friend can be deleted (DELETE_FRIEND) after a confirm.</summary>
public class popup_friend : MonoBehaviour
{
    public Button btnCloseFriend;
    public Transform friendContent;
    /// <summary>Row template (inactive): the friend's Text first, then its delete Button.</summary>
    public GameObject friendCell;
    public Text emptyFriend;

    /// <summary>
    /// Guards against adding the close listener again on later opens.
    /// </summary>
    bool wired;

    public void OnShow()
    {
        gameObject.SetActive(true);
        if (!wired)
        {
            wired = true;
            btnCloseFriend.onClick.AddListener(() => gameObject.SetActive(false));
        }
        TemplateWarpClient._wc.onGetFriendsDone = onGetFriendsDone;
        TemplateWarpClient._wc.onDeleteFriendDone = onDeleteFriendDone;
        TemplateWarpRequestBuilder.getFriends();
    }

    void onGetFriendsDone(int resultCode, RootFriend data)
    {
        // On a failed reply the old rows stay and nothing is shown.
        if (resultCode != 0) return;
        foreach (Transform child in friendContent) Destroy(child.gameObject);
        emptyFriend.text = data.friends.Count == 0 ? "Bạn chưa có bạn bè nào" : string.Empty;
        foreach (UserData friend in data.friends)
        {
            GameObject row = Instantiate(friendCell);
            row.name = "friend_" + friend.id;
            row.transform.SetParent(friendContent, false);
            row.SetActive(true);
            // GetComponentInChildren returns the first match in hierarchy order, so the template's
            // label must come before any other Text.
            row.GetComponentInChildren<Text>().text = friend.displayName + " (ID: " + friend.id + ")";
            // The local copy gives each delete listener its own friend.
            UserData f = friend;
            row.GetComponentInChildren<Button>().onClick.AddListener(() => OnDelete(f));
        }
    }

    void OnDelete(UserData friend)
    {
        UIHelper.ShowPopup("Xóa bạn", "Bạn muốn xóa " + friend.displayName + " khỏi danh sách bạn bè?", "Đồng ý", () =>
        {
            friendRequest param = new friendRequest();
            param.friendId = friend.id;
            // Sent only from the confirm button; cancel leaves the list unchanged.
            TemplateWarpRequestBuilder.deleteFriend(param);
        }, "Hủy", null);
    }

    void onDeleteFriendDone(int resultCode)
    {
        if (resultCode == 0)
        {
            UIHelper.Toast("Đã xóa khỏi danh sách bạn bè");
            // On success the list is fetched again, so the rows come from the server rather than
            // being edited locally.
            TemplateWarpRequestBuilder.getFriends();
        }
        else
            UIHelper.Toast("Xóa bạn thất bại, vui lòng thử lại");
    }
}
