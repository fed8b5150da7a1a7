/*
 * Fills in the list_game script of the lobby scene. Each group, button, text and template the
 * script expects is fetched through Child under the script's transform and assigned to its field.
 * Groups that start hidden are then deactivated. Fields the script only names publicly are filled
 * by Put through reflection, and the bet tabs come from Tab. The method also adds components the
 * lobby uses (download helper, web button, streamer cell, password form, toggle group) and wires
 * the listeners that show and hide popups and open chat.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    // List_game_Portable: the groups list_game shows and hides, the cell templates it clones, and the objects it looks up.
    public static partial class Scenes
    {
        static partial void LobbyChildren()
        {
            // list_game must already sit on the object Host.Find returns for "list_game"; every
            // later step hangs off its transform.
            var lg = Host.Find("list_game").GetComponent<list_game>();
            Transform root = lg.transform;
            Child<ZenDownloadHelper>(root, "ZenDownloadHelper");

            // The hud is fetched through an Animator, so it carries one. Its texts and buttons
            // live under it, not under root.
            var hud = Child<Animator>(root, "hudGroup").gameObject;
            lg.hudGroup = hud;
            lg.displayName = Child<Text>(hud.transform, "displayName");
            lg.userId = Child<Text>(hud.transform, "userId");
            lg.gold = Child<Text>(hud.transform, "gold");
            lg.gameName = Child<Text>(hud.transform, "gameName");
            lg.avatarGroup = Child<_PlayerScript>(hud.transform, "avatarGroup");
            lg.btnBack = Child<Button>(hud.transform, "btnBack");
            lg.messageCount = Child<Text>(hud.transform, "messageCount").gameObject;
            lg.messageCount.SetActive(false);

            var bot = Child<Animator>(root, "botGroup").gameObject;
            lg.botGroup = bot;
            lg.btnFanpage = Child<Button>(bot.transform, "btnFanpage");
            lg.btnFanpage.gameObject.AddComponent<melderia_button_web>();
            // Each of these names is both a child under botGroup and a public Button field of
            // list_game.
            Put<Button>(lg, bot.transform, "btnUsercp", "btnGold", "btnRecharge", "btnTopup", "btnCashout", "btnDailyLogin", "btnRanking", "btnFriend",
                "btnMessage", "btnSetting", "btnAnnouce", "btnConfig", "btnFeedBack", "btnGiftCode");
            // headline sits under the hud, not under botGroup. Its melderia_headline content is
            // pointed at its own headlineText child.
            lg.headline = Child<melderia_headline>(hud.transform, "headline").gameObject;
            lg.headline.GetComponent<melderia_headline>().content = Child<Text>(lg.headline.transform, "headlineText");

            lg.lobbyGroup = Child(root, "lobbyGroup");
            lg.lobbyContent = Child(lg.lobbyGroup.transform, "lobbyContent");
            lg.streamerGroup = Child(root, "streamerGroup");
            lg.streamerContent = Child(lg.streamerGroup.transform, "streamerContent");
            // Of the content groups only lobbyGroup stays active. streamerGroup here, and the
            // room, casino, stream controller and setting groups below, all start hidden.
            lg.streamerGroup.SetActive(false);

            lg.roomGroup = Child(root, "roomGroup");
            lg.roomGroupIn = Child(lg.roomGroup.transform, "roomGroupIn");
            lg.normalGame = Child(lg.roomGroupIn.transform, "normalGame");
            Transform normal = lg.normalGame.transform;
            // btnGoldBet is labelled Bem and btnChipBet Xu, the same words the create-table
            // toggles use.
            lg.btnGoldBet = Tab(normal, "btnGoldBet", "Bem");
            lg.btnChipBet = Tab(normal, "btnChipBet", "Xu");
            lg.goldBetGroup = Child(normal, "goldBetGroup");
            lg.chipBetGroup = Child(normal, "chipBetGroup");
            lg.btnQuickPlay = Child<Button>(normal, "btnQuickPlay");
            lg.btnCreateTable = Child<Button>(normal, "btnCreateTable");
            lg.casinoGame = Child(lg.roomGroupIn.transform, "casinoGame");
            Put<Button>(lg, lg.casinoGame.transform, "casinoGold", "casinoChip");
            lg.casinoGame.SetActive(false);
            lg.streamControllerView = Child(lg.roomGroup.transform, "streamControllerView");
            lg.stateName = Child<Text>(lg.streamControllerView.transform, "stateName");
            lg.stateDuration = Child<Text>(lg.streamControllerView.transform, "stateDuration");
            Put<Button>(lg, lg.streamControllerView.transform, "btnCallDealState", "btnOpenBet");
            lg.resultForm = Child(lg.streamControllerView.transform, "resultForm");
            // cb0Up to cb4Up are five result toggles. Like the buttons around them, they reach
            // list_game only through Put, by field name.
            Put<Toggle>(lg, lg.resultForm.transform, "cb0Up", "cb1Up", "cb2Up", "cb3Up", "cb4Up");
            Put<Button>(lg, lg.resultForm.transform, "btnSendXocDiaResult");
            lg.streamControllerView.SetActive(false);
            // roomGroup is hidden only after its inner views are built and assigned.
            lg.roomGroup.SetActive(false);
            lg.settingGroup = Child(root, "settingGroup");
            lg.fadeSetting = Child<Button>(lg.settingGroup.transform, "fadeSetting");
            lg.settingGroup.SetActive(false);

            // Cell templates: active themselves, under an inactive holder (clones keep the template's own state).
            var prefabs = Child(root, "prefabs").transform;
            // lobbyCell and streamerCell are Button templates. streamerCell gets a StreamerCell
            // component whose fields point at its own children.
            lg.lobbyCell = Child<Button>(prefabs, "lobbyCell");
            lg.streamerCell = Child<Button>(prefabs, "streamerCell");
            var cell = lg.streamerCell.gameObject.AddComponent<StreamerCell>();
            cell.avatar = Child<Image>(lg.streamerCell.transform, "avatar");
            cell.streamerName = Child<Text>(lg.streamerCell.transform, "streamerName");
            cell.staggering = Child<Text>(lg.streamerCell.transform, "staggering");
            cell.onlineIcon = Child<Image>(lg.streamerCell.transform, "onlineIcon");
            cell.onlineText = Child<Text>(lg.streamerCell.transform, "onlineText");
            cell.timeOnline = Child<Text>(lg.streamerCell.transform, "timeOnline");
            // Two sprites in a fixed order: index 0 is named online and index 1 offline.
            cell.lstSprite = new[] { new Sprite { name = "online" }, new Sprite { name = "offline" } };
            Put<Button>(lg, prefabs, "topCell");
            lg.betCellVip = Child<Button>(prefabs, "betCellVip");
            lg.betCellVip.gameObject.AddComponent<Image>();
            // Each text column of the VIP bet cell gets its starting label. Most are empty, "to"
            // shows a dash (the list puts it between minBet and maxBet), and players shows its
            // caption.
            foreach (var (name, label) in new[] { ("buyIn", ""), ("tableName", ""), ("minBet", ""), ("to", "-"), ("maxBet", ""), ("players", "Người chơi"), ("seats", "") })
                Child<Text>(lg.betCellVip.transform, name).text = label;
            var lockMark = Child<Text>(lg.betCellVip.transform, "Lock");
            lockMark.text = "Có mật khẩu";
            // The lock notice starts hidden on the template, so a clone shows it only once
            // something activates it.
            lockMark.gameObject.SetActive(false);
            // Hiding the holder last keeps the templates out of view while they still report
            // themselves active.
            prefabs.gameObject.SetActive(false);

            // The password form of a locked table; send and cancel hide the form itself.
            lg.roomPass = Child(root, "roomPass");
            // joinRoomWithPassword is added at run time. Its form field points back at roomPass,
            // the object the component sits on.
            var pass = lg.roomPass.AddComponent<joinRoomWithPassword>();
            pass.form = lg.roomPass;
            pass.password = Child<InputField>(lg.roomPass.transform, "roomPassword");
            pass.sendButton = Child<Button>(lg.roomPass.transform, "btnSendPassword");
            pass.cancelButton = Child<Button>(lg.roomPass.transform, "btnCancelPassword");
            lg.roomPass.SetActive(false);

            // The create-table popup: btnCreateTable shows it (list_game fills it through Show), its close button hides it.
            var create = Child<create_table_popup>(root, "popup_create_table");
            lg.popup_create_table = create;
            // Its Bem and Xu toggles: one group, so switching one on switches the other off.
            var kinds = create.gameObject.AddComponent<ToggleGroup>();
            (create.tgVip, create.tgThuong) = (Child<Toggle>(create.transform, "tgVip"), Child<Toggle>(create.transform, "tgThuong"));
            // Chained assignment gives both toggles the same ToggleGroup.
            create.tgVip.group = create.tgThuong.group = kinds;
            Child<Text>(create.tgVip.transform, "label").text = "Bem";
            Child<Text>(create.tgThuong.transform, "label").text = "Xu";
            // These two listeners are the popup's only show and hide wiring in this method; it
            // starts hidden just below.
            lg.btnCreateTable.onClick.AddListener(() => create.gameObject.SetActive(true));
            Child<Button>(create.transform, "btnCloseCreateTable").onClick.AddListener(() => create.gameObject.SetActive(false));
            create.gameObject.SetActive(false);

            // The announcement flash: its PopUp panel holds the messages text.
            var flash = Child<melderia_annoucement>(root, "flash_annouce");
            lg.flash_annouce = flash;
            flash.PopUp = Child<_PopupMessage>(flash.transform, "PopUp");
            flash.messages = Child<Text>(flash.PopUp.transform, "messages");
            // Closing goes through _PopupMessage.Hide rather than SetActive, and the PopUp starts
            // inactive.
            Child<Button>(flash.PopUp.transform, "btnCloseAnnouce").onClick.AddListener(() => flash.PopUp.Hide());
            flash.PopUp.gameObject.SetActive(false);

            // World chat: btnChat opens the panel, btnSendChat sends the typed line.
            var chat = Child<_ChatView_Helper>(root, "chatViewHelper");
            lg.chatViewHelper = chat;
            // chatListView is fetched through an Animator, the same way as hudGroup and botGroup.
            chat.chatListView = Child<Animator>(chat.transform, "chatListView").gameObject;
            chat.contentListView = Child<GridLayoutGroup>(chat.chatListView.transform, "contentListView");
            chat.inputField = Child<InputField>(chat.chatListView.transform, "chatInput");
            chat.sendchatButton = Child<Button>(chat.chatListView.transform, "btnSendChat");
            // SendChat and Show are bound as method groups, so each click calls them on this chat
            // helper.
            chat.sendchatButton.onClick.AddListener(chat.SendChat);
            chat.chatNofity = Child(chat.transform, "chatNofity");
            chat.chatNofity.SetActive(false);
            chat.cover = Child(chat.transform, "cover");
            chat.cover.SetActive(false);
            // No quick-phrase list in the lobby (the phrases go to a table): a missing reference, null as Unity sees it.
            chat.listChat = new GameObject("listChat");
            // Object here is UnityEngine.Object. DestroyImmediate removes the new object at once,
            // so the field already reads as destroyed before any later code reads it.
            Object.DestroyImmediate(chat.listChat);
            Child<Button>(bot.transform, "btnChat").onClick.AddListener(chat.Show);
            // The chat row template goes under prefabs after the holder was hidden, so it also
            // stays out of view. chatView points at it.
            var row = Child<_ChatInListData>(prefabs, "chatView");
            row.NameTxt = Child<Text>(row.transform, "NameTxt");
            row.ChatTxt = Child<Text>(row.transform, "ChatTxt");
            row.TimeTxt = Child<Text>(row.transform, "TimeTxt");
            row.BackgroundImage = row.gameObject.AddComponent<Image>();
            chat.chatView = row.gameObject;
        }

        // Objects the code only reaches through the script's public fields of these names.
        static void Put<T>(object owner, Transform parent, params string[] names) where T : Component
        {
            // GetField with no flags finds only public fields, and the child's name must match the
            // field exactly. A name with no such field makes GetField return null, and then
            // SetValue throws.
            foreach (string n in names) owner.GetType().GetField(n).SetValue(owner, Child<T>(parent, n));
        }

        // A bet tab: its own Image [0] and a highlight Image [1] under it.
        static Button Tab(Transform parent, string name, string label)
        {
            var b = Child<Button>(parent, name);
            // The Image is added to the button's own object. The highlight child is fetched only
            // for its Image and is not kept, and the label Text gets the tab's caption.
            b.gameObject.AddComponent<Image>();
            Child<Image>(b.transform, "highlight");
            Child<Text>(b.transform, "label").text = label;
            return b;
        }
    }
}
