using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The user info popup: profile of a user and its tabs (0 profile, 2 achievements, 3 daily quests).
/// In a game room it shows another player's info with an add-friend button.
/// </summary>
public class popup_userInfo : MonoBehaviour
{
    public Text displayName, userId, gold, koin;
    public Button btnAddFriend;
    public GameObject[] tabs;

    public void displayInfo(RootUserInfo info)
    {
        displayName.text = info.user.displayName;
        userId.text = "ID: " + info.user.id;
        gold.text = Ultility.FormatNumber(info.user.gold);
        koin.text = Ultility.FormatNumber(info.user.koin);
    }

    public void displayType(bool inRoom, bool isFriend = false)
    {
        btnAddFriend.gameObject.SetActive(inRoom && !isFriend);
    }

    public void OnShow(int tab)
    {
        gameObject.SetActive(true);
        for (int i = 0; i < tabs.Length; i++)
            tabs[i].SetActive(i == tab);
    }
}
