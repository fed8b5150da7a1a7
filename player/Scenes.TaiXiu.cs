/*
 * Fills TaiXiuUIController's fields from children of its own transform: chip toggles, nine bet
 * doors, seven seats, the dice bowl, history, the bet form with its keypad, log, toast, state
 * message, chat and player list. Templates are read from a prefabs child, which is hidden last so
 * every template lookup still finds it. Shared builders from the xoc dia half, namely Seat,
 * ChipButtons, ChipPrefabs, LabelButton and TableButtons, give both tables the same shape. Click
 * handlers are bound to the controller's own methods as each control is made.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    // Game_TaiXiu: the nine doors, chips, seats, bowl with three dice, history strip, bet form, log, toast, chat and player
    // list that TaiXiuUIController looks up by index, child or component.
    public static partial class Scenes
    {
        static partial void TaiXiuChildren()
        {
            var ui = Host.Find("TaiXiuUIController").GetComponent<TaiXiuUIController>();
            var root = ui.transform;

            var prefabs = Child(root, "prefabs");
            ui.chipPrefabs = ChipPrefabs(prefabs.transform);
            // -1 matches none of the indexes 0 to 3, so no chip starts selected on this table,
            // unlike the xoc dia table.
            ui.chipButtons = ChipButtons(Child(root, "chipMenu").transform, ui.CoinClick, -1);
            ui.destroyChipButton = LabelButton(root, "destroyChipButton", "Bỏ chọn chip");
            Child<Image>(ui.destroyChipButton.transform, "panel");

            // Door i is pot i + 1 (Aspot), a button betting on it: its name, the pot's total, the player's own bet; five chip anchors (the 5th is the loose area).
            ui.doors = Enumerable.Range(1, 9).Select(p =>
            {
                var door = Child<Door>(root, "door" + p);
                Child<Text>(door.transform, "name").text = ui.getPotName(p);
                // p is the lambda's own parameter, so each door's listener keeps its own value;
                // for example, door3 is labelled getPotName(3) and calls BetClick(2).
                door.gameObject.AddComponent<Button>().onClick.AddListener(() => ui.BetClick(p - 1));
                // The anchors are taken in order, anchor0 to anchor4, so chipsTransform[4] is
                // anchor4.
                door.chipsTransform = Enumerable.Range(0, 5).Select(i => Child(door.transform, "anchor" + i).transform).ToArray();
                return door;
            }).ToArray();

            // All seven seats start inactive, and this table has no owner seat.
            ui.currentUser = Seat(root, "currentUser", false);
            ui.listUserToShow = Enumerable.Range(0, 6).Select(i => Seat(root, "seat" + i, false)).ToArray();

            ui.streamVideo = Child<UniversalMediaPlayer>(root, "streamVideo").gameObject;
            ui.backBtn = LabelButton(root, "backBtn", "Rời bàn");
            var toast = Child<AutoCloseMessage>(root, "toastMessage");
            var bg = Child<Image>(toast.transform, "bg");
            toast.message = Child<Text>(bg.transform, "message");
            ui.toastMessage = toast;
            var state = Child<StateMessage>(root, "stateMessage");
            state.message = Child<Text>(state.transform, "message");
            ui.stateMessage = state;

            var log = Child<LogActive>(root, "logActive");
            log.btnActive = Child<Button>(log.transform, "btnActive");
            Child<Image>(log.btnActive.transform, "img");
            log.gridContent = Child(log.transform, "gridContent").transform;
            // The log row template comes from prefabs, so it is hidden along with them at the end.
            log.itemContent = Child<Text>(prefabs.transform, "logItem").gameObject;
            ui.logActive = log;

            var bowl = ui.batdia = Child<BatDia>(root, "batdia");
            bowl.gameObject.AddComponent<Animator>();
            // This marks the shared BatDia component as the Tài Xỉu variant; only the three dice
            // and the result label are wired here.
            bowl.gameType = CASINOGameType.TAIXIU;
            bowl.visTaixiuGroup = Child(bowl.transform, "dice");
            bowl.visTaixiu = Enumerable.Range(0, 3).Select(i => Child<Image>(bowl.visTaixiuGroup.transform, "dice" + i)).ToArray();
            bowl.taixiuResult = Child(bowl.transform, "taixiuResult");
            bowl.result = Child<Text>(bowl.taixiuResult.transform, "result");
            bowl.taixiuResult.SetActive(false);

            var history = Child<TaiXiuHistoryController>(root, "historyPanel");
            history.historyContent = Child(history.transform, "historyContent");
            var cell = history.hisCell = Child<TaiXiuHistoryTtem>(prefabs.transform, "hisCell");
            cell.nameItem = Child<Text>(cell.transform, "nameItem");
            // Each history cell template holds three dice images, dice0 to dice2, matching the
            // bowl's three dice.
            cell.dices = Enumerable.Range(0, 3).Select(i => Child<Image>(cell.transform, "dice" + i)).ToArray();
            ui.historyPanel = history;

            // The bet form: quick amounts (multiples of minBet), all-in and clear; the keypad: digits, "000" and clear.
            var form = ui.betForm = Child<TaiXiuBetController>(root, "betForm");
            form.betAmount = Child<Text>(form.transform, "betAmount");
            form.changeBtn = LabelButton(form.transform, "changeBtn", "Nhập số");
            form.delValueBtn = LabelButton(form.transform, "delValueBtn", "Xóa");
            form.cancelBtn = LabelButton(form.transform, "cancelBtn", "Hủy");
            form.okBtn = LabelButton(form.transform, "okBtn", "Đặt cược");
            form.valueGroup = Child(form.transform, "valueGroup");
            // The order fixes the indexes: value0 to value3 sit at 0 to 3 with empty labels, allIn
            // at 4 and clearValue at 5.
            form.listValues = Enumerable.Range(0, 4).Select(i => LabelButton(form.valueGroup.transform, "value" + i, ""))
                .Concat(new[] { LabelButton(form.valueGroup.transform, "allIn", "Tất tay"), LabelButton(form.valueGroup.transform, "clearValue", "Xóa") }).ToArray();
            form.numGroup = Child(form.transform, "numGroup");
            // num0 to num9 sit at indexes 0 to 9 with their digit as the label, so listNums[i]
            // stands for digit i when i is below 10; num000 is at 10 and numClear at 11.
            form.listNums = Enumerable.Range(0, 10).Select(i => LabelButton(form.numGroup.transform, "num" + i, i.ToString()))
                .Concat(new[] { LabelButton(form.numGroup.transform, "num000", "000"), LabelButton(form.numGroup.transform, "numClear", "Xóa") }).ToArray();
            // The keypad and the whole form both start hidden.
            form.numGroup.SetActive(false);
            form.gameObject.SetActive(false);

            var players = Child<_PlayerList_Helper>(root, "playerListView");
            players.contentListView = Child<GridLayoutGroup>(players.transform, "contentListView");
            players.playerDetail = Child<_PlayerInListData>(prefabs.transform, "playerDetail").gameObject;
            // A fresh empty list for the rows the player list helper adds.
            players.objectList = new List<GameObject>();
            ui.playerListView = players;

            var chat = Child<_ChatView_Helper>(root, "chatViewHelper");
            chat.chatListView = Child<Animator>(chat.transform, "chatListView").gameObject;
            chat.contentListView = Child<GridLayoutGroup>(chat.chatListView.transform, "contentListView");
            chat.chatView = Child<_ChatInListData>(prefabs.transform, "chatRow").gameObject;
            chat.inputField = Child<InputField>(chat.transform, "chatInput");
            chat.chatItem = Child<ChatItem>(prefabs.transform, "chatItem");
            // The chat item template gets a Button, so every copy made from it carries one too.
            chat.chatItem.gameObject.AddComponent<Button>();
            chat.chatItem.content = Child<Text>(chat.chatItem.transform, "content");
            chat.listChat = Child(chat.transform, "listChat");
            chat.listChat.SetActive(false);
            ui.chatViewHelper = chat;
            // The shared builder wires top-up, sound, settings, chat, player list and chat send,
            // looking up the send button under chatViewHelper.
            TableButtons(root, ui.BuyCoinClick, ui.SoundClick, ui.SettingClick, chat, players);
            LabelButton(root, "clearBetBtn", "Hủy cược").onClick.AddListener(ui.ClearBetClick);
            ui.donateGroup = Child(root, "donateGroup");
            ui.donateGroup.SetActive(false);
            // Hidden last, after the chip prefabs, log item, history cell, player row, chat row
            // and chat item have all been taken from it.
            prefabs.SetActive(false);
        }
    }
}
