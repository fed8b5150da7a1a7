/*
 * End-to-end tests of the profile scene, loaded after login: info and stats, avatar change, info
 * update and password change. Profile resets game and server, lets a test alter the server world
 * under its lock, then logs in and loads the scene. Stats are built from the server's match
 * records, so a test can seed those records before login to get known counts.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The profile scene usercp (reached with `load usercp` after logging in): info, stats, avatar, update, password, back.
    public class ProfileTests
    {
        /// <summary>
        /// Resolved on each access, since Play.Start replaces the server world.
        /// </summary>
        static GameServer.Account Player1 { get { return Play.Server.State.Find("player1"); } }

        /// <summary>
        /// The optional seed runs after Play.Start and before login, so the profile shows the
        /// seeded values.
        /// </summary>
        static string Profile(System.Action seed = null)
        {
            Play.Start();
            seed?.Invoke();
            Play.Login("player1", "abc12345");
            Play.WaitFor(10, "lobbyCell(Clone)");
            Play.Run("load usercp");
            // Waits for the default first stat row and the starting 1,000,000 gold.
            return Play.WaitFor(10, "gameName: \"Tài Xỉu live\"", "gold: \"1.000.000\"");
        }

        static string Click(string name, params string[] texts)
        {
            Play.Run("click " + name);
            return Play.WaitFor(10, texts);
        }

        // Stats come from the match records: only 3 Xóc Đĩa rounds (2 won in a row) give three achievement rows, the stars of each.
        [Fact]
        public void ProfileShowsInfoStatsAndChangesAvatar()
        {
            Play.Start();
            // The world is changed under the server's lock because the server may be serving
            // requests at the same time.
            lock (Play.Server.Lock)
            {
                Play.Server.State.records.RemoveAll(r => r.userId == Player1.id);
                // A loss then two wins: 2 wins, 1 loss, with the wins in a row.
                foreach (long change in new long[] { -1000, 5000, 3000 }) Play.Server.State.Record(Player1, "endMatch", change, 1, "test round", "XOCDIA");
            }
            Play.Login("player1", "abc12345");
            Play.WaitFor(10, "lobbyCell(Clone)");
            Play.Run("load usercp");
            string screen = Play.WaitFor(10, "gameName: \"Xóc Đĩa live\"", "gold: \"1.000.000\"");
            Assert.Contains("userId: \"ID:1001\"", screen);
            // Xu shows as 5,000 on the profile.
            Assert.Contains("chip: \"5.000\"", screen);
            Assert.Contains("gameName: \"Xóc Đĩa live\"\n          levelCount: \"1\"\n          winCount: \"2\"\n          loseCount: \"1\"", screen);
            var xocdia = Host.Find("contentStat").GetComponentsInChildren<melderia_stat>().Single(x => x.gameName.text == "Xóc Đĩa live");
            // Each achievement icon's sprite name encodes that achievement's star count.
            Assert.Equal(new[] { "1_1", "2_1", "3_2" }, new[] { xocdia.statIcon1, xocdia.statIcon2, xocdia.statIcon3 }.Select(i => i.sprite.name));
            Play.Run("click titleAva");
            Click("avaContent/ava_f2", "ava_f2 [button] \"Đang dùng\"");
            // Picking the avatar saves it to the account on the server.
            Assert.Equal("f2", Player1.avatar);
            Assert.Empty(Host.Errors);
        }

        [Fact]
        public void UpdateInfoChecksFieldsThenSavesAndRefreshes()
        {
            // The email and address the form doesn't edit are kept; the mobile is stored as typed.
            Profile(() => { lock (Play.Server.Lock) { Player1.email = "one@mail.example"; Player1.address = "Hà Nội"; } });
            Click("tabInfo/btnUpdate", "textAccount [input: \"Player One\"]");
            Play.Run("type textAccount ");
            // An empty display name is refused on the client.
            Click("updateGroup/btnUpdate", "Bạn cần nhập đầy đủ thông tin");
            Play.Run("type textAccount abc");
            // Three characters is below the 4 to 25 range.
            Click("updateGroup/btnUpdate", "Tên hiển thị phải từ 4 đến 25 ký tự");
            Play.Run("type textAccount Người Chơi Một");
            Play.Run("type textPassport 123456789");
            Play.Run("type textMobile +84 912 345 678");
            Play.Run("toggle male");
            string screen = Click("updateGroup/btnUpdate", "Thay đổi thông tin cá nhân thành công", "displayName: \"Người Chơi Một\"");
            Assert.DoesNotContain("textAccount", screen);
            // Passport is stored as a number and the male toggle as gender 1.
            Assert.Equal(("Người Chơi Một", 123456789, 1), (Player1.displayName, Player1.passport, Player1.gender));
            Assert.Equal(("+84 912 345 678", "one@mail.example", "Hà Nội"), (Player1.mobile, Player1.email, Player1.address));
        }

        // The server's answers in turn, then the new password logs in after signing out from the lobby.
        [Fact]
        public void ChangePasswordAnswersThenNewPasswordLogsIn()
        {
            Profile();
            Play.Run("click btnChangePass");
            Play.Run("type textOldPass abc12345");
            Play.Run("type textNewPass newpass1");
            Play.Run("type textRePass newpass2");
            // A mismatched confirmation is caught before the server is asked.
            Click("changepassGroup/btnUpdate", "Mật khẩu nhập lại không khớp");
            foreach (var (old, pass, message) in new[] { ("wrongpass", "newpass1", "Mật khẩu cũ không đúng"), ("abc12345", "ab", "Mật khẩu phải từ 4 đến 12 kí tự"),
                ("abc12345", "abc12345", "Mật khẩu mới không được trùng"), ("abc12345", "newpass1", "Đổi mật khẩu thành công") })
            {
                Play.Run("click Close");
                Play.Run("click btnChangePass");
                Play.Run("type textOldPass " + old);
                Play.Run("type textNewPass " + pass);
                Play.Run("type textRePass " + pass);
                Click("changepassGroup/btnUpdate", message);
            }
            Play.Run("click Close");
            Click("btnBack", "[scene List_game_Portable]", "lobbyCell(Clone)");
            Click("btnBack", "Bạn muốn đăng xuất?");
            Click("Đồng ý", "[scene Main_2]", "version");
            // Login works with the new password after logging out to the login scene.
            Play.Login("player1", "newpass1");
            Assert.Contains("userId: \"ID: 1001\"", Play.WaitFor(10, "userId"));
        }
    }
}
