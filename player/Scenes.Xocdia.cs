/*
 * Fills XocdiaUIController's fields from children of its own transform, and holds the builders
 * both tables share: Seat, Hidden, ChipButtons, TableButtons and ChipPrefabs. XocdiaChildren runs
 * top to bottom: chip templates and toggles, eight seats, six doors bound to BetClick, the bowl
 * with four vi images, history, log, player list and chat, and finally the round buttons, which
 * all start hidden. Handlers reach the builders as delegates to the controller's methods, so the
 * builders never name either controller type and the same code serves the Tài Xỉu table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Player
{
    // Game_Xocdia_V2: the seats, chips, doors' buttons, bowl, history, log, toast, chat and player list that
    // XocdiaUIController looks up by index, child or component.
    public static partial class Scenes
    {
        static partial void XocdiaChildren()
        {
            var ui = Host.Find("XocdiaUIController").GetComponent<XocdiaUIController>();
            var root = ui.transform;

            var prefabs = Child(root, "prefabs");
            ui.chipPrefabs = ChipPrefabs(prefabs.transform);
            ui.chipMenu = Child(root, "chipMenu");
            // 0 turns the first toggle on, so chipButton0 starts selected; CoinClick is not called
            // for it, because its listener is added after isOn is set.
            ui.chipButtons = ChipButtons(ui.chipMenu.transform, ui.CoinClick, 0);

            // Seats: the dealer's (a placeholder until someone deals), the local player's and six others, shown when filled.
            ui.ownerUser = Seat(root, "ownerUser", true);
            // ownerUser is the only seat created active; currentUser and seat0 to seat5 start
            // inactive.
            ui.currentUser = Seat(root, "currentUser", false);
            ui.listUserToShow = Enumerable.Range(0, 6).Select(i => Seat(root, "seat" + i, false)).ToArray();

            // The six doors (chẵn, lẻ, the four sấp), labelled buttons betting on door i - 1; their chip spots and labels come from the scene filler.
            ui.doors = Enumerable.Range(1, 6).Select(i =>
            {
                var door = Child<Door>(root, "door" + i);
                // The label is a Text on the door object itself, reading getPotName(i) for i from
                // 1 to 6.
                door.gameObject.AddComponent<Text>().text = ui.getPotName(i);
                // i is the lambda's own parameter, so door4 always calls BetClick(3).
                door.gameObject.AddComponent<Button>().onClick.AddListener(() => ui.BetClick(i - 1));
                return door;
            }).ToArray();
            ui.streamVideo = Child<UniversalMediaPlayer>(root, "streamVideo").gameObject;
            ui.backBtn = Child<Button>(root, "backBtn");
            ui.backBtn.gameObject.AddComponent<Image>();
            ui.stateMessage = Child<StateMessage>(root, "stateMessage");
            ui.stateMessage.message = Child<Text>(ui.stateMessage.transform, "message");
            var toast = Child<AutoCloseMessage>(root, "toastMessage");
            toast.message = Child<Text>(Child<Image>(toast.transform, "bg").transform, "message");
            ui.toastMessage = toast;

            var log = Child<LogActive>(root, "logActive");
            log.btnActive = Child<Button>(log.transform, "btnActive");
            Child<Image>(log.btnActive.transform, "img");
            log.gridContent = Child(log.transform, "gridContent").transform;
            // This log row template is a child of the log itself, not of prefabs.
            log.itemContent = Child<Text>(log.transform, "itemContent").gameObject;
            ui.logActive = log;

            ui.batdia = Child<BatDia>(root, "batdia");
            ui.batdia.gameObject.AddComponent<Animator>();
            ui.batdia.visXocdiaGroup = Child(ui.batdia.transform, "vis");
            // Four vi images, vi0 to vi3, are taken from under the vis group in order.
            ui.batdia.vis = Enumerable.Range(0, 4).Select(i => Child<Image>(ui.batdia.visXocdiaGroup.transform, "vi" + i)).ToArray();

            var history = Child<HistoryController>(root, "historyPanel");
            history.hisCell = Child<Image>(history.transform, "hisCell");
            // The history cell template carries a count Text that is not stored.
            Child<Text>(history.hisCell.transform, "count");
            history.historyContent = Child(history.transform, "historyContent");
            ui.historyPanel = history;

            var players = Child<_PlayerList_Helper>(root, "playerListView");
            players.contentListView = Child<GridLayoutGroup>(players.transform, "contentListView");
            players.playerDetail = Child<_PlayerInListData>(prefabs.transform, "playerDetail").gameObject;
            players.objectList = new List<GameObject>();
            ui.playerListView = players;

            var chat = Child<_ChatView_Helper>(root, "chatViewHelper");
            chat.chatListView = Child<Animator>(chat.transform, "chatListView").gameObject;
            chat.contentListView = Child<GridLayoutGroup>(chat.chatListView.transform, "contentListView");
            // The chat row template is taken from under chatViewHelper, while chatItem comes from
            // prefabs.
            chat.chatView = Child<_ChatInListData>(chat.transform, "chatRow").gameObject;
            chat.chatItem = Child<ChatItem>(prefabs.transform, "chatItem");
            // A send button is looked up under the chat item template but not stored.
            Child<Button>(chat.chatItem.transform, "send");
            chat.listChat = Child(chat.transform, "listChat");
            chat.listChat.SetActive(false);
            ui.chatViewHelper = chat;
            TableButtons(root, ui.BuyCoinClick, ui.SoundClick, ui.SettingClick, chat, players);

            // Buttons the round states show; a slider is added as a second child of the button.
            ui.shouldPlayBtn = Hidden(root, "shouldPlayBtn", "");
            // Only the should-play button gets an extra Image on its object.
            ui.shouldPlayBtn.gameObject.AddComponent<Image>();
            ui.quickBetBtn = Hidden(root, "quickBetBtn", "Cược nhanh");
            ui.ownerBetEvenBtn = Hidden(root, "ownerBetEvenBtn", "Thừa chẵn");
            ui.ownerBetOddBtn = Hidden(root, "ownerBetOddBtn", "Thừa lẻ");
            ui.cashOutBtn = Hidden(root, "cashOutBtn", "Rút tiền");
            ui.addMoneyBtn = Hidden(root, "addMoneyBtn", "Thêm tiền");
            // The buy, eat and sell arrays each hold the chẵn button at index 0 and the lẻ button
            // at index 1.
            ui.listBuyBtn = new[] { Hidden(root, "buyChanBtn", "Mua chẵn"), Hidden(root, "buyLeBtn", "Mua lẻ") };
            ui.listEatBtn = new[] { Hidden(root, "eatChanBtn", "Ăn chẵn"), Hidden(root, "eatLeBtn", "Ăn lẻ") };
            ui.listOwnerSellBtn = new[] { Hidden(root, "sellChanBtn", "Bán chẵn"), Hidden(root, "sellLeBtn", "Bán lẻ") };
            // returnBtn1 to returnBtn6 land at indexes 0 to 5, each labelled Đuổi plus the pot
            // name of door i, so listReturnBtn[k] lines up with doors[k].
            ui.listReturnBtn = Enumerable.Range(1, 6).Select(i => Hidden(root, "returnBtn" + i, "Đuổi " + ui.getPotName(i))).ToArray();
            prefabs.SetActive(false);
        }

        /// <summary>
        /// Builds a seat: the player script's object gets a Button, its name text, status group and
        /// status text are looked up under it, and active decides whether it starts shown.
        /// </summary>
        static _PlayerScript Seat(Transform root, string name, bool active)
        {
            var seat = Child<_PlayerScript>(root, name);
            seat.gameObject.AddComponent<Button>();
            seat.nameTxt = Child<Text>(seat.transform, "nameTxt");   // first, so it labels the seat's button
            seat.statusObj = Child(seat.transform, "statusObj");
            seat.statusTxt = Child<Text>(seat.statusObj.transform, "statusTxt");
            seat.gameObject.SetActive(active);
            return seat;
        }

        /// <summary>
        /// Builds a round button: it looks up the label Text, sets its caption and leaves the
        /// button inactive.
        /// </summary>
        static Button Hidden(Transform root, string name, string label)
        {
            var b = Child<Button>(root, name);
            Child<Text>(b.transform, "label").text = label;
            b.gameObject.SetActive(false);
            return b;
        }

        // The four chip toggles of a table, one group: the toggle switched on calls the table's CoinClick(i).
        static ChipButton[] ChipButtons(Transform menu, UnityAction<int> coinClick, int on)
        {
            // A single ToggleGroup on the menu, so switching one chip on turns the others off.
            var group = menu.gameObject.AddComponent<ToggleGroup>();
            return Enumerable.Range(0, 4).Select(i =>
            {
                var b = Child<ChipButton>(menu, "chipButton" + i);
                b.toggle = b.gameObject.AddComponent<Toggle>();
                b.lightChip = Child<Text>(b.transform, "lightChip").gameObject;   // the chosen chip's highlight, shown by UpdateChipStage
                b.lightChip.GetComponent<Text>().text = "Đang chọn";
                // isOn is set before the group and the listener are attached, so the starting chip
                // raises no coinClick.
                b.toggle.isOn = i == on;
                b.toggle.group = group;
                // Only a switch to on calls coinClick. For example, with chip 0 on, clicking chip
                // 2 turns 0 off, which is ignored, and calls coinClick(2).
                b.toggle.onValueChanged.AddListener(isOn => { if (isOn) coinClick(i); });
                return b;
            }).ToArray();
        }

        // The buttons both tables wire to their scripts: top-up, sound, settings, the chat panel (and its send button), the player list.
        static void TableButtons(Transform root, UnityAction buyCoin, UnityAction sound, UnityAction setting, _ChatView_Helper chat, _PlayerList_Helper players)
        {
            // Each listener is the delegate passed in, so this builder never depends on which
            // controller it serves.
            LabelButton(root, "buyCoinBtn", "Nạp tiền").onClick.AddListener(buyCoin);
            LabelButton(root, "soundBtn", "Âm thanh").onClick.AddListener(sound);
            LabelButton(root, "settingBtn", "Cài đặt").onClick.AddListener(setting);
            LabelButton(root, "chatBtn", "Trò chuyện").onClick.AddListener(chat.Show);
            LabelButton(root, "playerListBtn", "Người chơi").onClick.AddListener(players.Show);
            // The send button lives under the chat helper rather than the table root; it is both
            // stored on the helper and bound to SendChat.
            chat.sendchatButton = LabelButton(chat.transform, "sendchatButton", "Gửi");
            chat.sendchatButton.onClick.AddListener(chat.SendChat);
        }

        // The four chip prefabs that both tables pool and fly to the doors.
        static GameObject[] ChipPrefabs(Transform prefabs)
        {
            return Enumerable.Range(0, 4).Select(i =>
            {
                var chip = Child(prefabs, "chip" + i);
                // Each chip template gets a ChipSprite and an Animator, which copies made from it
                // carry too.
                chip.AddComponent<ChipSprite>();
                chip.AddComponent<Animator>();
                // The chip tag must be defined in the project's tag list, or setting it throws.
                chip.tag = "chip";
                return chip;
            }).ToArray();
        }
    }
}
