using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    // Popups part 2 of both lobbies: the cash-out, friend, daily-login, announcement and gift-code prefabs the lobby
    // instantiates (inactive templates with their row templates), the settings and feedback popups it shows in place,
    // and btnGiftCode wired to ShowGiftCodePopup as the scene file does. The engine fills the plain fields.
    public static partial class Scenes
    {
        static partial void Popups2(GameObject root)
        {
            var script = root.GetComponent<MonoBehaviour>();
            var t = root.transform;

            var cash = Inactive<popup_cashout>(t, "popup_cashout");
            cash.rewardTab = Child(cash.transform, "rewardTab");
            cash.rewardContent = Child(cash.rewardTab.transform, "rewardContent").transform;
            cash.historyTab = Child(cash.transform, "historyTab");
            cash.historyContent = Child(cash.historyTab.transform, "historyContent").transform;
            cash.rewardCell = Cell(cash.transform, "rewardCell", "").AddComponent<Button>();
            cash.historyCell = Inactive<Text>(cash.transform, "historyCell");
            Set(script, cash);

            var friend = Inactive<popup_friend>(t, "popup_friend");
            friend.friendContent = Child(friend.transform, "friendContent").transform;
            friend.friendCell = Cell(friend.transform, "friendCell", "friendName");
            LabelButton(friend.friendCell.transform, "btnDeleteFriend", "Xóa");
            Set(script, friend);

            var daily = Inactive<popup_dailylogin>(t, "popup_dailylogin");
            daily.dayContent = Child(daily.transform, "dayContent").transform;
            daily.dayCell = Inactive<Text>(daily.transform, "dayCell");
            Set(script, daily);

            var annouce = Inactive<popup_annouce>(t, "popup_annouce");
            annouce.annouceContent = Child(annouce.transform, "annouceContent").transform;
            annouce.annouceCell = Cell(annouce.transform, "annouceCell", "title", "content");
            Set(script, annouce);

            Set(script, Inactive<popup_giftcode>(t, "popup_giftcode"));
            Set(script, Inactive<melderia_setting>(t, "popup_setting"));
            Set(script, Inactive<melderia_feedback>(t, "popup_feedback"));

            // The gift-code button's click is wired in the scene file only (list_game: Button, list_game_streamer: GameObject).
            var field = script.GetType().GetField("btnGiftCode");
            var go = (field.GetValue(script) as Component)?.gameObject ?? field.GetValue(script) as GameObject;
            if (go == null)
            {
                go = LabelButton(t, "btnGiftCode", "Giftcode").gameObject;
                field.SetValue(script, field.FieldType == typeof(GameObject) ? (object)go : go.GetComponent<Button>());
            }
            (go.GetComponent<Button>() ?? go.AddComponent<Button>()).onClick.AddListener(() => root.SendMessage("ShowGiftCodePopup"));
        }

        static T Inactive<T>(Transform parent, string name) where T : Component
        {
            var c = Child<T>(parent, name);
            c.gameObject.SetActive(false);
            return c;
        }

        // An inactive row template with a Text child per name ("" = a Text on the row itself).
        static GameObject Cell(Transform parent, string name, params string[] texts)
        {
            var row = Child(parent, name);
            row.SetActive(false);
            foreach (var text in texts)
                if (text == "") row.AddComponent<Text>(); else Child<Text>(row.transform, text);
            return row;
        }

        static Button LabelButton(Transform parent, string name, string label)
        {
            var button = Child<Button>(parent, name);
            button.image = button.gameObject.AddComponent<Image>();
            Child<Text>(button.transform, "Text").text = label;
            return button;
        }

        // Assigns a prefab to the root script's field of its type.
        static void Set(MonoBehaviour script, Component prefab)
        {
            script.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .First(f => f.FieldType == prefab.GetType() && !f.Name.StartsWith("_")).SetValue(script, prefab);
        }
    }
}
