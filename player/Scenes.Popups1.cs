/*
 * Builds the shared popups on a scene root and hands them to its script. Popups1 makes the top-up
 * and user-info popups once, then walks the script's instance fields by type and name to assign
 * the popups, their objects and the mailbox. Each builder fetches children through Child and
 * P1Button, fills the popup's fields, and deactivates the popup and its template holders with
 * P1Off. Mailbox fills a MessageDialog, partly through P1Set for non-public fields. Histories runs
 * only for list_game and wires HistoryView and its three lists through History.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    // Popups part 1, for both lobbies and both tables: the top-up popup (tabs 0 SMS, 1 card + rate table, 2 TAP,
    // 3 agencies, 4 transfer, 5 gold->koin), the user-info popup (pages 0 profile, 2 achievements, 3 daily quests),
    // the lobbies' mailbox (messDialog) and, in the lobby, HistoryView with its three histories behind the open button
    // a scene file wires (btnHistory). Templates are inactive; row templates sit under an inactive "prefabs" holder.
    public static partial class Scenes
    {
        static partial void Popups1(GameObject root)
        {
            // GetComponent<MonoBehaviour> gives the first script on root, and all the field
            // matching below runs against that one script.
            var script = root.GetComponent<MonoBehaviour>();
            var topup = Topup(root.transform);
            var info = UserInfoPopup(root.transform);
            // Fields are matched by type first. The same popup instance goes to every popup_topup
            // or popup_userInfo field whose name does not start with "_". GameObject fields match
            // only by exact name.
            foreach (var f in script.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (f.FieldType == typeof(popup_topup) && !f.Name.StartsWith("_")) f.SetValue(script, topup);
                else if (f.FieldType == typeof(popup_userInfo) && !f.Name.StartsWith("_")) f.SetValue(script, info);
                else if (f.FieldType == typeof(GameObject) && f.Name == "popupTopup") f.SetValue(script, topup.gameObject);
                else if (f.FieldType == typeof(GameObject) && f.Name == "popupUserPrefab") f.SetValue(script, info.gameObject);
                else if (f.FieldType == typeof(GameObject) && f.Name == "messDialog")
                {
                    // An existing messDialog object is kept. Only when the field is null is a
                    // hidden messDialog child fetched, and a MessageDialog is added only if the
                    // object lacks one.
                    var go = f.GetValue(script) as GameObject ?? P1Off(Child(root.transform, "messDialog"));
                    Mailbox(go.GetComponent<MessageDialog>() ?? go.AddComponent<MessageDialog>());
                    f.SetValue(script, go);
                }
            }
            // The popups are built even when the script has no field for them, while the histories
            // are built only for list_game.
            if (script is list_game) Histories(root.transform);
        }

        /// <summary>
        /// It returns its argument, so a fetch and its hiding fit in one expression.
        /// </summary>
        static GameObject P1Off(GameObject go) { go.SetActive(false); return go; }

        static Button P1Button(Transform parent, string name, string label)
        {
            var b = Child<Button>(parent, name);
            // The new Image becomes the button's image (its target graphic). A null label skips
            // the label child.
            b.image = b.gameObject.AddComponent<Image>();
            if (label != null) Child<Text>(b.transform, "label").text = label;
            return b;
        }

        static popup_topup Topup(Transform root)
        {
            var p = Child<popup_topup>(root, "popup_topup");
            P1Off(p.gameObject);
            var t = p.transform;
            var pm = p.pm = p.gameObject.AddComponent<PopUpBehaviourScript>();
            p.header = Child(t, "header");
            pm.tabBar = p.header.AddComponent<GridLayoutGroup>();
            // names and labels are parallel. Index i gives button "tab"+names[i] with caption
            // labels[i] and page "page"+names[i], so index 1 is tabCard with pageCard.
            string[] names = { "SMS", "Card", "TAP", "Agency", "Transfer", "Exchange" };
            string[] labels = { "SMS", "Thẻ cào", "TAP", "Đại lý", "Chuyển Bem", "Đổi Xu" };
            pm.tabs = names.Select((n, i) => P1Button(p.header.transform, "tab" + n, labels[i])).ToArray();
            pm.pages = names.Select(n => Child(t, "page" + n)).ToArray();
            pm.btnClose = P1Button(t, "btnCloseTopup", "Đóng");
            // Tabs 1 to 5 also go to their own fields; the SMS tab 0 has none.
            p.tabCard = pm.tabs[1].gameObject; p.tabTAP = pm.tabs[2].gameObject; p.tabAgency = pm.tabs[3].gameObject;
            p.tabTransfer = pm.tabs[4].gameObject; p.tabExchange = pm.tabs[5].gameObject;
            // Page 2 (TAP) gets no children here; the other pages are filled below.
            Transform sms = pm.pages[0].transform, card = pm.pages[1].transform, agency = pm.pages[3].transform,
                transfer = pm.pages[4].transform, exchange = pm.pages[5].transform;
            p.contentSMS = Child(sms, "contentSMS");
            p.contentMessage = Child(sms, "contentMessage");
            p.cardName = Child<Text>(card, "cardName");
            p.contentCard = Child(card, "contentCard");
            p.drdSelectTypeCard = Child<Dropdown>(card, "drdSelectTypeCard");
            // The dropdown's caption Text is fetched but not kept.
            Child<Text>(p.drdSelectTypeCard.transform, "caption");
            p.tfSerial = Child<InputField>(card, "tfSerial");
            p.tfCode = Child<InputField>(card, "tfCode");
            p.btnTopup = P1Button(card, "btnCardTopup", "Nạp thẻ");
            p.contentKoin = Child(card, "contentKoin");
            p.alertDealer = Child<Text>(agency, "alertDealer");
            p.dealerGroup = Child(agency, "dealerGroup");
            p.contentDealer = Child(p.dealerGroup.transform, "contentDealer");
            p.currentGold = Child<Text>(transfer, "currentGold");
            p.labelContent = Child<Text>(transfer, "labelContent");
            p.tfID = Child<InputField>(transfer, "tfID");
            p.labelDisplayName = Child<Text>(transfer, "labelDisplayName");
            p.tfValue = Child<InputField>(transfer, "tfValue");
            p.labelConvertGold = Child<Text>(transfer, "labelConvertGold");
            p.tfReason = Child<InputField>(transfer, "tfReason");
            p.tfPassSecond = Child<InputField>(transfer, "tfPassSecond");
            p.btnTransfer = P1Button(transfer, "btnTransfer", "Chuyển");
            p.currentGoldExchange = Child<Text>(exchange, "currentGoldExchange");
            p.labelExchange = Child<Text>(exchange, "labelExchange");
            p.tfValueExchange = Child<InputField>(exchange, "tfValueExchange");
            p.labelChip = Child<Text>(exchange, "labelChip");
            p.btnExchange = P1Button(exchange, "btnExchange", "Đổi");
            // The title is a Button with no label text.
            p.title = P1Button(t, "topupTitle", null);

            // The template holder is hidden before the templates are built; the templates keep
            // their own state.
            var prefabs = P1Off(Child(t, "prefabs")).transform;
            p.cellCard = P1Button(prefabs, "cellCard", null);
            Child<Image>(p.cellCard.transform, "icon");
            Child<Text>(p.cellCard.transform, "cardLabel");
            p.cellSMS = P1Button(prefabs, "cellSMS", null);
            Child<Text>(p.cellSMS.transform, "smsText");
            Child<Text>(p.cellSMS.transform, "smsCode");
            p.cellKoinExchange = Child<Text>(prefabs, "cellKoinExchange");
            p.cellDealer = Child(prefabs, "cellDealer");
            foreach (var n in new[] { "no", "dealerName", "tel", "address" }) Child<Text>(p.cellDealer.transform, n);
            P1Button(p.cellDealer.transform, "btnSelect", "Chọn");
            P1Button(p.cellDealer.transform, "btnPage", "Trang").gameObject.AddComponent<melderia_button_web>();
            return p;
        }

        static popup_userInfo UserInfoPopup(Transform root)
        {
            var p = Child<popup_userInfo>(root, "popup_userInfo");
            P1Off(p.gameObject);
            var t = p.transform;
            var profile = Child(t, "pageProfile");
            p.displayName = Child<Text>(profile.transform, "infoName");
            p.userId = Child<Text>(profile.transform, "infoId");
            p.gold = Child<Text>(profile.transform, "infoGold");
            p.koin = Child<Text>(profile.transform, "infoKoin");
            p.btnAddFriend = P1Button(profile.transform, "btnAddFriend", "Kết bạn");
            var achievements = Child(t, "pageAchievement");
            var daily = Child(t, "pageDaily");
            p.achievementContent = Child(achievements.transform, "achievementContent").transform;
            p.dailyContent = Child(daily.transform, "dailyContent").transform;
            // tabs is indexed by page number (0 profile, 2 achievements, 3 daily), and slot 1 is
            // left null.
            p.tabs = new[] { profile, null, achievements, daily };
            p.btnClose = P1Button(t, "btnCloseUserInfo", "Đóng");
            var prefabs = P1Off(Child(t, "prefabs")).transform;
            p.goalCell = Child(prefabs, "goalCell");
            foreach (var n in new[] { "goalName", "goalProgress", "goalReward" }) Child<Text>(p.goalCell.transform, n);
            P1Button(p.goalCell.transform, "btnClaim", "Nhận");
            return p;
        }

        static void Mailbox(MessageDialog d)
        {
            var t = d.transform;
            d.alrert = Child<Text>(t, "alrert");
            d.content = Child(t, "mailList");
            d.btnReceiveAll = P1Button(t, "btnReceiveAll", "Nhận tất cả");
            d.btnDeleteAll = P1Button(t, "btnDeleteAll", "Xóa tất cả");
            // The close buttons call the dialog's closeDialog and closeDetailMessage directly.
            P1Button(t, "btnCloseMail", "Đóng").onClick.AddListener(d.closeDialog);
            var detail = P1Off(Child(t, "detailMessDialog"));
            var dt = detail.transform;
            d.btnReply = P1Button(dt, "btnReply", "Trả lời");
            d.btnDelete = P1Button(dt, "btnDelete", "Xóa");
            P1Button(dt, "btnCloseDetail", "Đóng").onClick.AddListener(d.closeDetailMessage);
            // P1Set reaches MessageDialog's non-public fields. The detail panel, its two texts and
            // a PopupAnimator added to the panel go in by name.
            P1Set(d, "detailMessDialog", detail);
            P1Set(d, "titleMessage", Child<Text>(dt, "titleMessage"));
            P1Set(d, "contentMessage", Child<Text>(dt, "contentMessage"));
            P1Set(d, "popupAnimator", detail.AddComponent<PopupAnimator>());

            var send = Child<melderia_sendMess>(t, "popupSendMess");
            P1Off(send.gameObject);
            // The send popup gets a _PopupMessage holding its header, note and two generic
            // buttons. Its close button hides the popup through that pm.
            var pm = send.pm = send.gameObject.AddComponent<_PopupMessage>();
            pm.title = Child<Text>(send.transform, "header");
            pm.content = Child<Text>(send.transform, "note");
            pm.button1 = P1Button(send.transform, "button1", null);
            pm.button2 = P1Button(send.transform, "button2", null);
            send.title = Child<InputField>(send.transform, "tfTitle");
            send.content = Child<InputField>(send.transform, "tfContent");
            send.btnSend = P1Button(send.transform, "btnSend", "Gửi");
            P1Button(send.transform, "btnCloseSend", "Đóng").onClick.AddListener(() => pm.Hide());
            d.popupSendMess = send;

            var prefabs = P1Off(Child(t, "prefabs")).transform;
            var cell = Child<melderia_message>(prefabs, "cellMess");
            // The mail row's own object holds the read Button.
            cell.readMess = cell.gameObject.AddComponent<Button>();
            cell.icon = Child<Image>(cell.transform, "icon");
            cell.tagNew = Child(cell.transform, "tagNew");
            Child<Text>(cell.tagNew.transform, "newLabel").text = "Mới";
            cell.title = Child<Text>(cell.transform, "title");
            // The cell's content field is bound to the date text.
            cell.content = Child<Text>(cell.transform, "date");
            d.cellMess = cell.gameObject;
        }

        static void P1Set(object target, string field, object value)
        {
            // Only non-public instance fields are searched. A public field of that name, or no
            // field at all, leaves GetField null, and then SetValue throws.
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
        }

        // HistoryView, wired as a scene file does: btnHistory shows it, its close button also hides it, each tab toggle
        // shows its content (OnClickTable).
        static void Histories(Transform root)
        {
            var v = Child<HistoryView>(root, "HistoryView");
            P1Off(v.gameObject);
            // btnHistory is made on root, not inside the hidden view, so it stays reachable. A
            // click activates the view before calling ShowPopup(true).
            P1Button(root, "btnHistory", "Lịch sử").onClick.AddListener(() => { v.gameObject.SetActive(true); v.ShowPopup(true); });
            v.objContent = Child(v.transform, "historyPanel");
            var panel = v.objContent.transform;
            // headers, tabs and contents share indices: 0 is Bem play, 1 Xu play, 2 Bem spend.
            v.headers = new List<string> { "Lịch sử chơi Bem", "Lịch sử chơi Xu", "Lịch sử giao dịch Bem" };
            v.btnClose = P1Button(panel, "btnCloseHistory", "Đóng");
            v.btnClose.onClick.AddListener(() => v.gameObject.SetActive(false));
            var group = Child<ToggleGroup>(panel, "tabs");
            v.tabs = new List<Toggle>();
            v.contents = new List<GameObject>();
            string[] names = { "tabPlayBem", "tabPlayXu", "tabSpendBem" };
            for (int i = 0; i < 3; i++)
            {
                var tab = Child<Toggle>(group.transform, names[i]);
                Child<Text>(tab.transform, "label");
                tab.group = group;
                // The copy is needed because the lambda would otherwise capture the loop's single
                // i, and every tab would call OnClickTable(3).
                int index = i;
                // Only a switch to on calls OnClickTable; the partner that the group switches off
                // does nothing.
                tab.onValueChanged.AddListener(on => { if (on) v.OnClickTable(index); });
                v.tabs.Add(tab);
            }
            v.tabs[0].isOn = true;
            v.contents.Add(History(Child<HistoryPlayBem>(panel, "HistoryPlayBem")));
            v.contents.Add(History(Child<HistoryPlayXu>(panel, "HistoryPlayXu")));
            v.contents.Add(History(Child<HistorySpendBem>(panel, "HistorySpendBem")));
        }

        static GameObject History(MonoBehaviour list)
        {
            var t = list.transform;
            // Each list's row template sits under its own hidden prefabs holder and gets five text
            // columns.
            var item = Child(P1Off(Child(t, "prefabs")).transform, "historyRow");
            foreach (var n in new[] { "datetime", "reason", "change", "balance", "note" }) Child<Text>(item.transform, n);
            // dynamic lets one method set these members on all three history types by name at run
            // time. A type without an accessible member of that name throws RuntimeBinderException
            // on that line.
            dynamic d = list;
            d.itemPrefab = item;
            d.gridView = Child(t, "gridView").transform;
            d.txtPageNumber = Child<Text>(t, "txtPageNumber");
            d.btnBack = P1Button(t, "btnBack", "<");
            d.btnNext = P1Button(t, "btnNext", ">");
            // Returns the list's object, which Histories adds to contents in tab order.
            return list.gameObject;
        }
    }
}
