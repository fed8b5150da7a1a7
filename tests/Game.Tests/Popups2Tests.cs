/*
 * End-to-end tests of the lobby's second group of popups: cash-out, friends, daily login,
 * announcements, gift code, settings and feedback. Each test resets game and server with
 * Play.Start, logs in player1 through the UI and drives the popups with text commands. It then
 * checks both the rendered screen and the server state. RawClient calls confirm what another
 * account sees afterwards.
 */
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The lobby's popups part 2: cash-out, friends, daily login, announcements, gift code, settings and feedback.
    public class Popups2Tests
    {
        /// <summary>
        /// Looked up on each access, since every Play.Start builds a new server world.
        /// </summary>
        static GameServer.Account Player1 { get { return Play.Server.State.Find("player1"); } }

        static void Lobby()
        {
            Play.Start();
            Play.Login("player1", "abc12345");
            // Waits until the cash-out button and the login announcement are both on screen, so
            // the lobby is ready for clicks.
            Play.WaitFor(10, "btnCashout", "title: \"THÔNG BÁO\"");
        }

        static string Click(string name, params string[] texts)
        {
            Play.Run("click " + name);
            return Play.WaitFor(10, texts);
        }

        [Fact]
        public void CashOutDropsTheBalanceAndShowsInHistory_NotEnoughGoldRefused()
        {
            Lobby();
            Click("btnCashout", "Thẻ Vinaphone 500.000 - 600.000 Bem");
            Click("reward_3", "Bạn muốn đổi Thẻ Vinaphone 500.000 với giá 600.000 Bem?");
            // The 600,000 Bem price leaves 1,000,000 - 600,000 = 400,000.
            string screen = Click("Đồng ý", "Bạn hiện có 400.000 Bem");
            Assert.Contains("gold: \"400.000\"", screen);
            Assert.Equal(400000, Player1.gold);
            // The server keeps a cashout record with the negative change for user 1001, which the
            // history tab reads.
            Assert.Contains(Play.Server.State.records, r => r.userId == 1001 && r.reasonCode == "cashout" && r.change == -600000);
            Play.Run("click Close");
            Click("reward_3", "Bạn muốn đổi");
            // With 400,000 left, a second 600,000 reward is refused and gold stays unchanged.
            Click("Đồng ý", "Số dư không đủ để đổi phần thưởng này");
            Assert.Equal(400000, Player1.gold);
            Play.Run("click Close");
            // The history row lists reward, cost and a pending status.
            Assert.Contains("Thẻ Vinaphone 500.000  -600.000 Bem  Đang xử lý", Click("btnHistoryTab", "Đang xử lý"));
            Assert.Empty(Host.Errors);
        }

        [Fact]
        public void FriendListAndDeleteOnBothSides()
        {
            Lobby();
            Click("btnFriend", "Player Two (ID: 1002)", "Seated One (ID: 1005)");
            Click("friend_1002/btnDeleteFriend", "Bạn muốn xóa Player Two khỏi danh sách bạn bè?");
            Click("Đồng ý", "Đã xóa khỏi danh sách bạn bè");
            // Polls in 0.02 second steps, about 10 seconds at most, until the deleted friend's row
            // is gone from the screen.
            for (int i = 0; i < 500 && Play.Screen().Contains("Player Two"); i++) Play.Run("wait 0.02");
            Assert.DoesNotContain("Player Two", Play.Screen());
            // Deleting removes the friendship on both sides, not only in player1's list.
            Assert.DoesNotContain(1001, Play.Server.State.FriendsOf(Play.Server.State.Find(1002)));
            using (var p2 = new RawClient("player2", "abc12345"))
                Assert.Equal((int)WarpResponseResultCode.INVALID_USER, p2.Request(WarpRequestTypeCode.DELETE_FRIEND, new JObject { ["friendId"] = 1001 }).result);
        }

        // player1's data-file streak (2 days up to yesterday) goes on today; player2 has none and starts at 1, once a day.
        [Fact]
        public void DailyLoginCalendarTodayAndStreak()
        {
            Lobby();
            // Read from the real clock, because the calendar marks the current month and day.
            int today = System.DateTime.Today.Day;
            // The two-day streak up to yesterday plus today gives 3 consecutive days.
            string screen = Click("btnDailyLogin", "Đã đăng nhập liên tiếp 3 ngày");
            Assert.Contains("Điểm danh tháng " + System.DateTime.Today.Month + "/" + System.DateTime.Today.Year, screen);
            Assert.Contains("day_" + today + ": \"Ngày " + today + ": +", screen);
            Assert.Contains(" (hôm nay)\"", screen);
            Assert.Contains("2 ngày: 2.000 Bem + 0 Xu", screen);
            using (var p2 = new RawClient("player2", "abc12345"))
                for (int i = 0; i < 2; i++)
                    Assert.Equal(1, (int)p2.Request(WarpRequestTypeCode.CURRENT_DAILY_LOGIN, new JObject()).body["consecutive"]);
        }

        // The announcements list shows the important messages; closing it gives the lobby its system-message handler back.
        [Fact]
        public void AnnouncementsListTheImportantMessages()
        {
            Lobby();
            // The lobby's own headline request (type 3) must be answered first: a request of a code still pending is dropped.
            for (int i = 0; i < 500 && Global._G.systemHeadline == null; i++) Play.Run("wait 0.02");
            // Kept so the test can check that closing the list puts back the same handler object.
            var lobbyHandler = TemplateWarpClient._wc.onGetSystemMessageDone;
            string screen = Click("btnAnnouce", "content: \"Chào mừng bạn đến với sòng live!\"");
            Assert.Contains("title: \"Chào mừng (", screen);
            Play.Run("click btnCloseAnnouceList");
            Assert.Same(lobbyHandler, TemplateWarpClient._wc.onGetSystemMessageDone);
        }

        [Fact]
        public void GiftCodeCreditsOnceUnknownAndUsedCodesRefused()
        {
            Lobby();
            Play.Run("click btnGiftCode");
            // An empty code is refused on the client.
            Click("btnSendGiftCode", "Bạn cần nhập mã quà tặng");
            // An unknown code and an already used code each give their own message.
            foreach (var (code, message) in new[] { ("SAIMA", "Mã quà tặng không tồn tại"), ("DADUNG", "Mã quà tặng đã được sử dụng") })
            {
                Play.Run("type inputGiftCode " + code);
                Click("btnSendGiftCode", message);
                Play.Run("click Close");
            }
            Play.Run("type inputGiftCode tanthu2026");
            // 20,000 Bem on top of 1,000,000 gives 1,020,000.
            string screen = Click("btnSendGiftCode", "Nhận thưởng thành công 20.000 Bem từ Giftcode!");
            Assert.Contains("gold: \"1.020.000\"", screen);
            Assert.Equal(1020000, Player1.gold);
            Play.Run("click Close");
            Play.Run("click btnGiftCode");
            Play.Run("type inputGiftCode TANTHU2026");
            // The same code typed in upper case counts as already used, and gold is not credited
            // twice.
            Click("btnSendGiftCode", "Mã quà tặng đã được sử dụng");
            Assert.Equal(1020000, Player1.gold);
        }

        [Fact]
        public void SettingsKeepSoundAndDisplay_FeedbackIsStored()
        {
            Lobby();
            Click("btnSetting", "toggleSound [toggle on]", "toggleDisplay [toggle on]");
            Play.Run("toggle toggleSound");
            Play.Run("toggle toggleDisplay");
            // The sound toggle sets the global mute flag at once.
            Assert.True(SoundManager.isMute);
            // The display setting is stored in PlayerPrefs as 0; the default of 1 is returned only
            // if nothing was saved.
            Assert.Equal(0, PlayerPrefs.GetInt("display", 1));
            Play.Run("click btnCloseSetting");
            Play.Run("click btnFeedBack");
            // An empty feedback is refused before sending.
            Click("btnSendFeedback", "Bạn cần nhập nội dung góp ý");
            Play.Run("type inputFeedback Bàn VIP hay bị lag");
            Click("btnSendFeedback", "Cảm ơn bạn đã gửi góp ý");
            // The server stores feedback as the sender's ID followed by the text.
            Assert.Equal("1001: Bàn VIP hay bị lag", Play.Server.State.feedbacks.Single());
        }
    }
}
