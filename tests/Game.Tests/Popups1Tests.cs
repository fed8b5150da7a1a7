/*
 * End-to-end tests of the lobby's first group of popups: top-up, mailbox, user info and histories.
 * Each test starts a fresh game and server through Play, drives the UI with text commands such as
 * click and type, and waits for the expected lines on the rendered screen. Results are then
 * checked against the shared server world reached through State. RawClient connections stand in
 * for second players or set up server state before the UI logs in. Each test ends by asserting
 * that no caught exception reached the host's error log.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The lobby's popups part 1: top-up, mailbox, user info (lobby and table seat), histories.
    public class Popups1Tests
    {
        /// <summary>
        /// Read live on each access, because Play.Start replaces the server and a cached world
        /// would point at the previous one.
        /// </summary>
        static GameServer.World State { get { return Play.Server.State; } }

        // Logged in, with the lobby started (its buttons wired; the login announcement shown).
        static void Lobby()
        {
            // Play.Start must come first: it resets the game and server that the login then talks
            // to.
            Play.Start();
            LobbyStarted();
        }

        /// <summary>
        /// Split from Lobby so a test can change the server with a RawClient after Play.Start but
        /// before the UI logs in.
        /// </summary>
        static void LobbyStarted()
        {
            Play.Login("player1", "abc12345");
            Play.WaitFor(10, "title: \"THÔNG BÁO\"");
        }

        /// <summary>
        /// Returns the screen once every given text has appeared, so callers can assert on other
        /// lines of that same snapshot.
        /// </summary>
        static string Click(string name, params string[] texts)
        {
            Play.Run("click " + name);
            return Play.WaitFor(10, texts);
        }

        /// <summary>
        /// With no expected texts it passes a 0.2 second limit instead of 10, giving the input a
        /// moment to settle.
        /// </summary>
        static string Type(string name, string text, params string[] texts)
        {
            Play.Run("type " + name + " " + text);
            return Play.WaitFor(texts.Length == 0 ? 0.2 : 10, texts);
        }

        // The code logs some requests with Debug.LogError; no exception may have been caught.
        static void NoExceptions() { Assert.DoesNotContain(Host.Errors, e => e.Contains("Exception")); }

        [Fact]
        public void CardTopupIsProcessingUntilPaid_CellPicksProvider_SmsRowOpensSms()
        {
            Lobby();
            // The exchange grid shows each price next to its Bem value (50.000 VNĐ beside 50.000
            // Bem), and the SMS row's syntax and number appear in the same screen.
            string screen = Click("btnTopup", "cellKoinExchange(Clone): \"50.000 VNĐ\"", "BEM NAP10 >> 8798");
            Assert.Contains("cellKoinExchange(Clone): \"50.000 Bem\"", screen);
            Click("contentMessage/cellSMS(Clone)#1", "BEM NAP10");
            Assert.Contains("sms:8798?body=BEM%20NAP10", Application.OpenedUrls);
            Click("contentCard/cellCard(Clone)#3", "drdSelectTypeCard [dropdown: \"Thẻ Vinaphone\"]");
            // Serial and code are typed without expected texts, so each gets only the short settle
            // wait.
            Type("tfSerial", "10001234567");
            Type("tfCode", "9998887776665");
            // While the card is pending, gold stays at 1,000,000; only the server-side PayCard
            // call below credits it.
            Click("btnCardTopup", "Đang tiến hành giao dịch, vui lòng chờ trong giây lát");
            Assert.Equal("VINA", State.cards.Single().provider);
            Assert.Equal(1000000, State.Find("player1").gold);
            // Paying 50,000 on that serial raises gold to 1,050,000 and pushes a notice to the
            // still-open client.
            Assert.True(Play.Server.PayCard("10001234567", 50000));
            screen = Play.WaitFor(10, "Tài khoản vừa nạp thành công 50.000 Bem từ giao dịch thẻ cào.");
            Assert.Contains("gold: \"1.050.000\"", screen);
            Assert.Equal(1050000, State.Find("player1").gold);
            NoExceptions();
        }

        [Fact]
        public void TransferToDealerReachesReceiver_ExchangeGoldToKoin()
        {
            Lobby();
            // The receiver is connected over a raw socket so the money push it gets can be checked
            // directly.
            using var p2 = new RawClient("player2", "abc12345");
            Click("btnTopup", "dealerName: \"Đại lý Minh\"");
            Click("btnSelect", "Tên tài khoản: Player Two");
            // The preview shows 19,600 for 20,000, so the receiver gets 2% less than the sender
            // pays.
            Type("tfValue", "20000", "Nhận 19.600 Bem");
            Type("tfPassSecond", "123456");
            Click("btnTransfer", "Bạn có muốn chuyển 20.000 Bem cho tài khoản có ID là 1002");
            // The sender pays the full amount: 1,000,000 - 20,000 = 980,000.
            string screen = Click("Chuyển Bem", "Chuyển Bem thành công. Bạn hiện có 980.000 Bem");
            Assert.Contains("gold: \"980.000\"", screen);
            // The receiver's total of 519,600 is 500,000 already held plus the 19,600 received.
            var push = p2.WaitFor(true, (int)MoneyUpdateType.UPDATE_MONEY);
            Assert.Equal(19600, (int)push.body["change"]);
            Assert.Equal(519600, (int)push.body["total"]);
            Play.Run("click Close");
            Click("tabExchange", "(Tỷ lệ: 1Bem = 1Xu)");
            // At the 1:1 rate, 5,000 Xu costs 5,000 Bem.
            Type("tfValueExchange", "5000", "labelChip: \"5.000\"");
            Click("btnExchange", "Bạn có muốn đổi 5.000 Xu bằng 5.000 Bem?");
            // 980,000 - 5,000 leaves 975,000 Bem, and Xu goes from 5,000 to 10,000.
            Click("Đổi", "Đổi Xu thành công. Bạn hiện có 975.000 Bem và 10.000 Xu");
            Assert.Equal(10000, State.Find("player1").koin);
            NoExceptions();
        }

        [Fact]
        public void TopupErrors_EmptyCard_NotADealer_WrongSecondPassword_InATable_OutsideVN()
        {
            Lobby();
            Click("btnTopup", "btnCardTopup");
            Click("btnCardTopup", "Bạn cần nhập mã thẻ và số seri!");
            Play.Run("click Close");
            Type("tfID", "1003", "Tên tài khoản: Poor Guy");
            Type("tfValue", "20000");
            Type("tfPassSecond", "123456");
            Click("btnTransfer", "Chuyển Bem");
            // Account 1003 is not a dealer, so the server refuses the transfer even with the
            // correct second password.
            Click("Chuyển Bem", "Chỉ có thể giao dịch với đại lý!");
            Play.Run("click Close");
            Type("tfID", "1002", "Tên tài khoản: Player Two");
            // The dealer is valid this time, so the refusal can only come from the wrong second
            // password.
            Type("tfPassSecond", "000");
            Click("btnTransfer", "Chuyển Bem");
            Click("Chuyển Bem", "Mật khẩu cấp 2 không đúng.");
            // None of the refused transfers moved any gold.
            Assert.Equal(1000000, State.Find("player1").gold);

            // A second Play.Start in the same test resets the game; the seated account logs
            // straight into a table scene.
            Play.Start();
            Play.Login("seated1", "abc12345", "Game_Xocdia_V2");
            Play.WaitFor(10, "RoomId: \"#104\"");
            Play.Run("click buyCoinBtn");
            Play.WaitFor(10, "btnTransfer");
            Type("tfID", "1002", "Tên tài khoản: Player Two");
            Type("tfValue", "20000");
            Type("tfPassSecond", "123456");
            Click("btnTransfer", "Chuyển Bem");
            // The same valid transfer is refused because the account is sitting at a table.
            Click("Chuyển Bem", "Không thể giao dịch Bem trong bàn chơi.");

            Play.Start();
            // Set before login so the client is told it is outside VN and hides the card, dealer
            // and SMS tabs.
            State.country = "US";
            Play.Login("player1", "abc12345");
            Play.WaitFor(10, "messageCount: \"3\"");
            string screen = Click("btnTopup", "(Tỷ lệ: 1Bem = 1Xu)");
            // Only the exchange tab is usable: card top-up, dealer ID and SMS controls are not on
            // screen.
            Assert.DoesNotContain("btnCardTopup", screen);
            Assert.DoesNotContain("tfID", screen);
            Assert.DoesNotContain("tabSMS", screen);
            Type("tfValueExchange", "5000", "labelChip: \"5.000\"");
            Click("btnExchange", "Bạn có muốn đổi 5.000 Xu bằng 5.000 Bem?");
            // 1,000,000 - 5,000 = 995,000 Bem here, because this fresh start has no earlier
            // transfer.
            Click("Đổi", "Đổi Xu thành công. Bạn hiện có 995.000 Bem và 10.000 Xu");
            Assert.Equal(10000, State.Find("player1").koin);
            // The hidden tabs' rows are filled all the same (the dealer list comes over HTTP).
            var dealers = Host.Find("popup_topup(Clone)").GetComponent<popup_topup>().contentDealer.transform;
            // Waits in 0.01 second steps on a text that never appears, up to about 10 seconds,
            // until the HTTP dealer list has added rows.
            for (int i = 0; i < 1000 && dealers.childCount == 0; i++) Play.WaitFor(0.01, "nothing");
            Assert.NotEqual(0, dealers.childCount);
            NoExceptions();
        }

        [Fact]
        public void MailboxReadReplyClaimDelete()
        {
            Lobby();
            // The list holds three messages, with the sender's title and the reward line both
            // visible.
            string screen = Click("btnMessage", "Người gửi : Player Two - (Chào bạn)", "Quà tân thủ: Nhận 1.000 Xu");
            Assert.Contains("messageCount: \"3\"", screen);
            // Opening the unread third message drops the unread count from 3 to 2.
            Click("mailList/cellMess(Clone)#3", "Nội dung: Tối nay chơi Xóc Đĩa nhé!", "messageCount: \"2\"");
            Click("btnReply", "tfContent");
            // An empty reply is refused on the client before anything is sent.
            Click("btnSend", "Bạn cần nhập nội dung tin nhắn!");
            Play.Run("click Close");
            Type("tfTitle", "Re: Chào bạn");
            Type("tfContent", "Ok 8h gặp nhé");
            Click("btnSend", "Gửi tin nhắn thành công");
            var sent = State.MailOf(State.Find("player2")).Last();
            // The reply lands in player2's mailbox with player1's ID 1001 as sender.
            Assert.Equal(("Re: Chào bạn", "Ok 8h gặp nhé", 1001), (sent.title, sent.content, sent.senderId));

            // Claiming this message's reward gives 1,000 Xu: 5,000 + 1,000 = 6,000.
            Click("mailList/cellMess(Clone)#2", "Nhận thưởng thành công. Phần thưởng là 1.000 Xu");
            Assert.Equal(6000, State.Find("player1").koin);
            Play.Run("click Close");
            Click("btnReceiveAll", "Nhận toàn bộ phần thưởng thành công.");
            // The remaining claimable reward adds 500, reaching 6,500.
            Assert.Equal(6500, State.Find("player1").koin);
            Play.Run("click Close");
            // With nothing left to claim, a second claim-all fails.
            Click("btnReceiveAll", "Nhận thưởng thất bại");
            Play.Run("click Close");

            Click("mailList/cellMess(Clone)#3", "Nội dung: Tối nay chơi Xóc Đĩa nhé!");
            Click("btnDelete", "Bạn có đồng ý xóa tin nhắn ?");
            Click("Xóa", "Đã xóa tin nhắn thành công");
            // Three messages minus the one deleted leaves two on the server.
            Assert.Equal(2, State.MailOf(State.Find("player1")).Count);
            Click("btnDeleteAll", "Bạn có đồng ý xóa tin nhắn ?");
            // Delete-all empties the list, so the empty-mailbox text shows.
            Click("Xóa", "Chưa có tin nhắn nào!");
            Assert.Empty(State.MailOf(State.Find("player1")));

            Play.Run("click btnCloseMail");
            Click("btnBack", "Bạn muốn đăng xuất?");
            // Logging out returns to the login scene so player2 can log in on the same client and
            // see the reply.
            Click("Đồng ý", "[scene Main_2]");
            Play.Login("player2", "abc12345");
            Play.WaitFor(10, "title: \"THÔNG BÁO\"");
            Click("btnMessage", "Người gửi : Player One - (Re: Chào bạn)");
            Assert.Contains("Nội dung: Ok 8h gặp nhé", Click("mailList/cellMess(Clone)#1", "Nội dung: Ok 8h gặp nhé"));
            NoExceptions();
        }

        [Fact]
        public void UserInfoProfileAchievementAndDailyClaims()
        {
            Play.Start();
            using (var raw = new RawClient("player1", "abc12345"))
                Assert.Equal(0, raw.Request(WarpRequestTypeCode.GOLD_TO_KOIN, new JObject { ["amount"] = 1000 }).result);
            LobbyStarted();
            Click("btnUsercp", "infoName: \"Player One\"", "infoKoin: \"6.000\"");
            Play.Run("send list_game OnAchievement");
            // One goal is complete (5/5) and claimable; the other is only at 10 of 50.
            string screen = Play.WaitFor(10, "goalProgress: \"5/5\"", "goalProgress: \"10/50\"");
            Click("btnClaim", "Nhận thưởng thành công: 500 Xu");
            Assert.Equal(6500, State.Find("player1").koin);
            Play.Run("click Close");
            // Waits two seconds on a text that never appears; no claim button may come back after
            // the claim.
            Assert.DoesNotContain("btnClaim", Play.WaitFor(2, "nothing"));

            // The achievements reply is filled while the daily page shows (its own page inactive).
            Play.Run("send list_game OnAchievement");
            Play.Run("send list_game OnDailyQuest");
            Play.WaitFor(10, "goalName: \"Đổi Bem sang Xu 1 lần\"", "btnClaim");
            screen = Click("btnClaim", "Nhận thưởng thành công: 10.000 Bem");
            // The quest's 10,000 Bem on top of 999,000 gives 1,009,000.
            Assert.Contains("gold: \"1.009.000\"", screen);
            Play.Run("click Close");
            Play.Run("click btnCloseUserInfo");
            screen = Click("btnUsercp", "infoName: \"Player One\"");
            Assert.Contains("infoGold: \"1.009.000\"", screen);
            Assert.Contains("infoKoin: \"6.500\"", screen);
            var dupe = new RawClient("player2", "abc12345");
            // The same daily bonus claimed by player2, who made no exchange, is refused with
            // INVALID_CLAIM_VALUE.
            Assert.Equal((int)WarpResponseResultCode.INVALID_CLAIM_VALUE, dupe.Request(WarpRequestTypeCode.GET_DAILY_BONUS, new JObject { ["id"] = 1 }).result);
            dupe.Dispose();
            NoExceptions();
        }

        [Fact]
        public void SeatInfoShowsOtherPlayerAndAddsFriend()
        {
            Play.Start();
            using var seated2 = new RawClient("seated2", "abc12345");
            // seated2 sits at table 101 first, so seated1 has someone to inspect when it joins
            // that table.
            Assert.Equal(0, seated2.Request(WarpRequestTypeCode.JOIN_ROOM, new JObject { ["streamer_id"] = 1, ["room_id"] = 101, ["type"] = 1 }).result);
            Play.Login("seated1", "abc12345", "Game_Xocdia_V2");
            Play.WaitFor(10, "RoomId: \"#104\"", "Vui lòng đợi ván tiếp theo!");
            Click("backBtn", "lobbyCell(Clone)");
            Click("lobbyContent/lobbyCell(Clone)#2", "streamerCell(Clone)");
            Click("streamerContent/streamerCell(Clone)#1", "betCellVip(Clone)");
            // The seat's object name is the word just before the button labelled with seated2's
            // name; it is captured because the seat slot is not fixed.
            string seat = Regex.Match(Click("goldBetGroup/betCellVip(Clone)#1", "RoomId: \"#101\"", "[button] \"Seated Two\""),
                @"(\w+) \[button\] ""Seated Two""").Groups[1].Value;
            Click(seat, "infoName: \"Seated Two\"", "btnAddFriend");
            Click("btnAddFriend", "Đã kết bạn với Seated Two");
            // 1006 is seated2's ID, now in seated1's friend list on the server.
            Assert.Contains(1006, State.FriendsOf(State.Find("seated1")));
            Play.Run("click btnCloseUserInfo");
            Play.Run("click " + seat);
            // Once they are friends, reopening the seat's info shows no add-friend button.
            Assert.DoesNotContain("btnAddFriend", Play.WaitFor(10, "infoName: \"Seated Two\""));
        }

        [Fact]
        public void HistoriesArePagedByKindFromTheRecords()
        {
            Lobby();
            string screen = Click("btnHistory", "datetime: \"11/12/2026 07:00\"", "txtPageNumber: \"1\"");
            // The first page shows ten records.
            Assert.Equal(10, screen.Split('\n').Count(l => l.Contains("datetime:")));
            screen = Click("btnNext", "txtPageNumber: \"2\"", "datetime: \"10/12/2026 20:00\"");
            // Page two shows the last two, so this account has twelve records of that kind.
            Assert.Equal(2, screen.Split('\n').Count(l => l.Contains("datetime:")));
            Play.Run("click btnNext");
            // Next on the last page keeps the page number at 2.
            Assert.Contains("txtPageNumber: \"2\"", Play.WaitFor(1, "nothing"));
            Play.Run("toggle tabSpendBem");
            screen = Play.WaitFor(10, "reason: \"Chuyển cho Player Two (ID 1002)\"", "change: \"-20.000\"");
            // The Bem-spending tab shows the transfer but not table play rows, which belong to
            // another tab.
            Assert.DoesNotContain("Xóc Đĩa bàn 101", screen);
            Play.Run("toggle tabPlayXu");
            // The Xu play tab shows each row's running balance, 4,700 at the row for table 105.
            Assert.Contains("balance: \"4.700\"", Play.WaitFor(10, "reason: \"Xóc Đĩa bàn 105\""));
            NoExceptions();
        }
    }
}
