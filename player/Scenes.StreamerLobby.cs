/*
 * Wires the streamer lobby's list_game_streamer to the children it drives. It looks up each named
 * child under the component's transform, stores it in the matching field, and adds the components
 * some children need. Cell, Tab and Faces build the repeated pieces, so every template, tab or
 * dice row has the same shape of children. Everything runs once and in order: the templates are
 * stored before the prefabs holder is hidden, and every group is stored before the final loop
 * switches it off.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    // List_game_portable_streamer: the groups list_game_streamer shows and hides, the cell templates it clones, the
    // moderator's round controls, result forms and stream-link form.
    public static partial class Scenes
    {
        static partial void StreamerLobbyChildren()
        {
            // The component must already exist on the host's list_game_streamer object, because
            // every later lookup hangs off its transform.
            var lgs = Host.Find("list_game_streamer").GetComponent<list_game_streamer>();
            var root = lgs.transform;
            lgs.soundManager = SoundManager.instance;
            Root<ZenDownloadHelper>("ZenDownloadHelper");
            var prefabs = Child(root, "prefabs");
            lgs.lobbyCell = Child<Button>(prefabs.transform, "lobbyCell");
            lgs.streamerCell = Cell(prefabs.transform, "streamerCell");
            lgs.betCell = Cell(prefabs.transform, "betCell");
            lgs.slotCell = Cell(prefabs.transform, "slotCell");
            // The prefabs holder is hidden only after the four templates are stored, so the fields
            // keep references to templates that stay off screen.
            prefabs.SetActive(false);

            lgs.hudGroup = Child<Animator>(root, "hudGroup").gameObject;
            lgs.botGroup = Child<Animator>(root, "botGroup").gameObject;
            lgs.headline = Child<melderia_headline>(root, "headline").gameObject;
            lgs.btnFanpage = Child<Button>(root, "btnFanpage");
            lgs.btnFanpage.gameObject.AddComponent<melderia_button_web>();
            // Each badge name is also the name of a public field on list_game_streamer. If a field
            // is missing or renamed, GetField returns null and SetValue throws, so the names here
            // and the fields there must stay in step.
            foreach (var badge in new[] { "achiCount", "dailyCount", "consCount", "messageCount" })
                typeof(list_game_streamer).GetField(badge).SetValue(lgs, Child<Text>(root, badge).gameObject);

            lgs.lobbyGroup = Child(root, "lobbyGroup");
            lgs.lobbyContent = Child(lgs.lobbyGroup.transform, "lobbyContent");
            lgs.streamerGroup = Child(root, "streamerGroup");
            lgs.gameName = Child<Text>(lgs.streamerGroup.transform, "gameName");
            lgs.streamerContent = Child(lgs.streamerGroup.transform, "streamerContent");
            lgs.roomGroup = Child(root, "roomGroup");
            var room = lgs.roomGroup.transform;
            lgs.showLinkStream = Child<Text>(room, "showLinkStream");
            lgs.streamVideo = Child<UniversalMediaPlayer>(room, "streamVideo").gameObject;
            lgs.streamBackgroundVideo = Child(room, "streamBackgroundVideo");
            lgs.stateName = Child<Text>(room, "stateName");
            lgs.stateDuration = Child<Text>(room, "stateDuration");
            lgs.btnInsertLinkStream = Child<Button>(room, "btnInsertLinkStream");
            // roomGroupIn holds two alternative panels: normalGame, with the gold and chip bet
            // tabs, and casinoGame, with its two buttons. Only casinoGame is in the hide list
            // below.
            lgs.roomGroupIn = Child(room, "roomGroupIn");
            lgs.normalGame = Child(lgs.roomGroupIn.transform, "normalGame");
            var normal = lgs.normalGame.transform;
            lgs.btnGoldBet = Tab(normal, "btnGoldBet");
            lgs.btnChipBet = Tab(normal, "btnChipBet");
            lgs.goldBetGroup = Child(normal, "goldBetGroup");
            lgs.chipBetGroup = Child(normal, "chipBetGroup");
            lgs.btnQuickPlay = Child<Button>(normal, "btnQuickPlay");
            lgs.btnCreateTable = Child<Button>(normal, "btnCreateTable");
            lgs.casinoGame = Child(lgs.roomGroupIn.transform, "casinoGame");
            lgs.casinoGold = Child<Button>(lgs.casinoGame.transform, "casinoGold");
            lgs.casinoChip = Child<Button>(lgs.casinoGame.transform, "casinoChip");
            lgs.slotGroup = Child(root, "slotGroup");
            lgs.slotContent = Child(lgs.slotGroup.transform, "slotContent");

            lgs.streamControllerView = Child(room, "streamControllerView");
            lgs.btnCallDealState = Child<Button>(lgs.streamControllerView.transform, "btnCallDealState");
            lgs.btnOpenBet = Child<Button>(lgs.streamControllerView.transform, "btnOpenBet");
            lgs.stopSession = Child<Button>(lgs.streamControllerView.transform, "stopSession");
            lgs.xocDiaResultForm = Child(room, "xocDiaResultForm");
            var xd = lgs.xocDiaResultForm.transform;
            lgs.cb0Up = Child<Toggle>(xd, "cb0Up"); lgs.cb1Up = Child<Toggle>(xd, "cb1Up"); lgs.cb2Up = Child<Toggle>(xd, "cb2Up");
            lgs.cb3Up = Child<Toggle>(xd, "cb3Up"); lgs.cb4Up = Child<Toggle>(xd, "cb4Up");
            lgs.btnSendXocDiaResult = Child<Button>(xd, "btnSendXocDiaResult");
            lgs.taiXiuResultForm = Child(room, "taiXiuResultForm");
            var tx = lgs.taiXiuResultForm.transform;
            // Q1, Q2 and Q3 each get their own list of six face buttons, so one face can be picked
            // per row.
            lgs.Q1 = Faces(tx, "Q1"); lgs.Q2 = Faces(tx, "Q2"); lgs.Q3 = Faces(tx, "Q3");
            lgs.btnSendTaiXiuResult = Child<Button>(tx, "btnSendTaiXiuResult");

            lgs.updateLinkStream = Child(room, "updateLinkStream");
            // AddLinkController sits on the form object itself, so form.transform is
            // updateLinkStream's transform, and the link field, type dropdown and send button are
            // looked up under it.
            var form = lgs.updateLinkStream.AddComponent<AddLinkController>();
            form.inputFormLink = lgs.updateLinkStream;
            form.link = Child<InputField>(form.transform, "link");
            form.linkTypeOptions = Child<Dropdown>(form.transform, "linkTypeOptions");
            form.btnSendLink = Child<Button>(form.transform, "btnSendLink");

            lgs.settingGroup = Child(root, "settingGroup");
            // The same rule as the badges applies here: each name must match a public field on
            // list_game_streamer, or GetField returns null and SetValue throws.
            foreach (var b in new[] { "fadeSetting", "btnConfig", "btnFeedBack" })
                typeof(list_game_streamer).GetField(b).SetValue(lgs, Child<Button>(lgs.settingGroup.transform, b));

            // Every group and control in this list starts hidden, including single controls such
            // as btnOpenBet and the two state labels, whatever the scene left active.
            foreach (var hidden in new GameObject[] { lgs.streamerGroup, lgs.roomGroup, lgs.casinoGame, lgs.slotGroup, lgs.streamControllerView,
                lgs.btnOpenBet.gameObject, lgs.xocDiaResultForm, lgs.taiXiuResultForm, lgs.updateLinkStream, lgs.settingGroup,
                lgs.stateName.gameObject, lgs.stateDuration.gameObject, lgs.btnInsertLinkStream.gameObject })
                hidden?.SetActive(false);
        }

        // A cell template: the button with its own Image and a Text under it.
        static Button Cell(Transform parent, string name)
        {
            var b = Child<Button>(parent, name);
            // Assigning b.image makes the newly added Image the button's target graphic.
            b.image = b.gameObject.AddComponent<Image>();
            // The Text under the button is looked up but not stored in any field.
            Child<Text>(b.transform, "Text");
            return b;
        }

        // A bet tab: its own Image [0] and the highlight Image [1] under it.
        static Button Tab(Transform parent, string name)
        {
            var b = Child<Button>(parent, name);
            b.image = b.gameObject.AddComponent<Image>();
            Child<Image>(b.transform, "highlight");
            return b;
        }

        // One line of the Tài Xỉu result form: six die faces, face = index + 1.
        static System.Collections.Generic.List<Button> Faces(Transform parent, string line)
        {
            var row = Child(parent, line).transform;
            // Range(1, 6) yields 1 to 6, so row Q2 gives buttons Q2_1 to Q2_6 at list indexes 0 to
            // 5, and face = index + 1.
            return Enumerable.Range(1, 6).Select(i => Child<Button>(row, line + "_" + i)).ToList();
        }
    }
}
