/*
 * Drives the player program from its first scene through start-up checks, log-in, registration,
 * password recovery, and the link's loss and recovery. Tests assert on the screen text Play
 * returns and on the server's state. Every test begins with Play.Start, some with the server down
 * or its version data changed right after. Until polls by running the game's own wait command, so
 * game time passes while it checks. Frame, Message and Push build framed bytes by hand and write
 * them into player1's server-side stream. This checks how the client handles frames that arrive
 * joined or cut across reads.
 */
using System.Linq;
using Xunit;
using UnityEngine;

namespace Game.Tests
{
    public class LoginSceneTests
    {
        /// <summary>
        /// Runs "wait 0.02" until ok holds or the given seconds pass on a stopwatch, default 10. It
        /// never fails by itself, so the assertion after it reports a miss.
        /// </summary>
        static void Until(System.Func<bool> ok, double seconds = 10)
        {
            var clock = System.Diagnostics.Stopwatch.StartNew();
            while (!ok() && clock.Elapsed.TotalSeconds < seconds) Play.Run("wait 0.02");
        }

        /// <summary>
        /// With no server, the start-up check fails into a retry popup and the log-in form stays
        /// hidden. Starting the server on the ports Play already holds and pressing the popup's
        /// button makes the same run reach the form.
        /// </summary>
        [Fact]
        public void StartWithoutServerShowsRetryPopupThenLoginForm()
        {
            Play.Start(withServer: false);
            string screen = Play.WaitFor(10, "Kết nối internet của bạn gặp sự cố");
            Assert.Contains("[scene Main_2]", screen);
            Assert.DoesNotContain("textLoginUsername", screen);   // the form waits for the version config
            Assert.Contains("Kết nối internet của bạn gặp sự cố", screen);
            Assert.Empty(Host.Errors);
            // The server comes up; the popup's button retries the check.
            Play.Server.Start(Play.Server.TcpPort, Play.Server.HttpPort);
            Play.Run("click Đồng ý");
            screen = Play.WaitFor(10, "Hotline: 0901234567", "textLoginUsername");
            Assert.Contains("textLoginPassword", screen);
            Assert.Contains("btn_login", screen);
        }

        /// <summary>
        /// Start-up shows the version line, sets the location to "VN", and fetches an API token
        /// that the server must have issued. The token arrives separately, so Until waits for it.
        /// </summary>
        [Fact]
        public void StartUpLooksUpCountryAndVersionAndFetchesToken()
        {
            Play.Start();
            string screen = Play.WaitFor(10, "Hotline: 0901234567", "8Bem 1.1.3 - a7ARK");
            Assert.Contains("version: \"8Bem 1.1.3 - a7ARK\"", screen);
            Assert.Equal("VN", Global._G.location);
            Until(() => TemplateWarpClient._wc.apiToken != null);
            Assert.Contains(TemplateWarpClient._wc.apiToken, Play.Server.State.tokens);
            Assert.DoesNotContain("CẬP NHẬT", screen);
        }

        /// <summary>
        /// Three runs against one client at 1.1.3. A latest_version of 1.1.5 only offers the
        /// update, with cancel and forceDownload false. supported_versions 1.1.4 is above 1.1.3 in
        /// its last part, so updating becomes mandatory: after dismissing it, the log-in click must
        /// not reach the lobby within 3 s, and the prompt is still shown. A supported 1.0.12 is
        /// below 1.1.3, so log-in shows no prompt.
        /// </summary>
        [Fact]
        public void NewerVersionOffersUpdateAndUnsupportedVersionBlocksLogin()
        {
            Play.Start();
            Play.Server.State.version["download_urls"][0]["latest_version"] = "1.1.5";
            string screen = Play.WaitFor(10, "Đã có phiên bản mới của valdeFen.com!");
            Assert.Contains("Hủy [button]", screen);
            Assert.False(Global._G.forceDownload);

            Play.Start();
            Play.Server.State.version["download_urls"][0]["supported_versions"] = "1.1.4";
            Play.WaitFor(10, "bạn cần phải cập nhật phiên bản mới nhất");
            Play.Run("click Đồng ý");
            Play.Run("type textLoginUsername player1");
            Play.Run("type textLoginPassword abc12345");
            Play.Run("click btn_login");
            screen = Play.WaitFor(3, "[scene List_game_Portable]");
            Assert.Contains("[scene Main_2]", screen);
            Assert.Contains("bạn cần phải cập nhật phiên bản mới nhất", screen);

            Play.Start();
            Play.Server.State.version["download_urls"][0]["supported_versions"] = "1.0.12"; // older than 1.1.3, part by part
            Assert.DoesNotContain("CẬP NHẬT", Play.Login("player1", "abc12345"));
        }

        [Fact]
        public void LoginLandsInLobbyAndSavedLoginPrefillsNextStart()
        {
            Play.Start();
            Assert.Contains("[scene List_game_Portable]", Play.Login("player1", "abc12345"));
            // The session id taken after log-in must leave the server's list once Host.Quit runs,
            // polled for up to 500 × 0.02 s, about 10 s.
            int session = WarpConfig.session_id;
            Host.Quit();
            for (int i = 0; i < 500 && Play.Server.State.sessionIds.Contains(session); i++) Play.Run("wait 0.02");
            Assert.DoesNotContain(session, Play.Server.State.sessionIds); // signed out on quit
            string prefs = Host.PrefsPath;
            // The restarted program is given the same --prefs file the first run used, so the
            // prefilled user name and password come from what that run saved there.
            Host.Reset();
            Player.Program.Start(new[] { "--server", "127.0.0.1:" + Play.Server.TcpPort, "--api", "http://127.0.0.1:" + Play.Server.HttpPort + "/api/", "--prefs", prefs });
            Assert.Contains("textLoginPassword [input: \"abc12345\"]", Play.WaitFor(5, "textLoginUsername [input: \"player1\"]"));
        }

        [Fact]
        public void LoginAnswersEachAccountCase()
        {
            // An empty form is checked without waiting: the message is on the screen right after
            // the click. Fail types both fields, clicks, waits for the given text and dismisses
            // it. A wrong password keeps the login scene, and the locked account gets its own
            // message. The moderator account lands in the streamer lobby.
            Play.Start();
            Play.WaitFor(10, "Hotline");
            Play.Run("click btn_login");
            Assert.Contains("Tên đăng nhập và mật khẩu không được để trống", Play.Screen());
            Play.Run("click Close");
            string Fail(string user, string pass, string text)
            {
                Play.Run("type textLoginUsername " + user);
                Play.Run("type textLoginPassword " + pass);
                Play.Run("click btn_login");
                string s = Play.WaitFor(10, text);
                Play.Run("click Đồng ý");
                return s;
            }
            Assert.Contains("[scene Main_2]", Fail("player1", "wrong123", "Đăng nhập thất bại, kiểm tra lại thông tin và thử lại (1)"));
            Fail("lockeduser", "abc12345", "Tài khoản của bạn đang bị khóa");
            // The RawClient stays connected only inside this using, so player2 counts as logged in
            // elsewhere for just this one attempt.
            using (new RawClient("player2", "abc12345"))
                Fail("player2", "abc12345", "Tài khoản đang được đăng nhập ở thiết bị khác");
            Assert.Contains("[scene List_game_portable_streamer]", Play.Login("modxocdia", "mod12345", "List_game_portable_streamer"));
        }

        /// <summary>
        /// Fills the four registration fields, with the repeat password separate so a test can make
        /// it differ, then presses the register button.
        /// </summary>
        static void Register(string user, string pass, string again, string captcha)
        {
            Play.Run("type textRegUsername " + user);
            Play.Run("type textRegPassword " + pass);
            Play.Run("type textRegRepassword " + again);
            Play.Run("type ipCapcha " + captcha);
            Play.Run("click btn_registerM");
        }

        /// <summary>
        /// The register form is opened only after the API token arrives. The captcha the server
        /// issued last is returned once the client holds its texture, so it matches the image
        /// shown.
        /// </summary>
        static string OpenRegister()
        {
            Play.Start();
            Until(() => TemplateWarpClient._wc.apiToken != null);
            Play.Run("click btn_register");
            Until(() => Global._G.textureCapcha != null);
            return Play.Server.LatestCaptcha();
        }

        [Fact]
        public void RegisterWithCaptchaLogsInAsTheNewUser()
        {
            // The user name "Newbie1" comes back as newbie1 in the success popup, the display name
            // and the server's account, while the password keeps its capitals.
            string captcha = OpenRegister();
            Assert.Contains("textRegUsername", Play.WaitFor(1, "title: \"Đăng ký\""));
            Assert.NotNull(Global._G.textureCapcha);
            Register("Newbie1", "Secret123", "Secret123", captcha);
            Assert.Contains("Bạn đã đăng ký tài khoản đầu tiên trên thiết bị này", Play.WaitFor(10, "Bạn đã đăng ký thành công tài khoản newbie1"));
            Play.Run("click Đồng ý");
            Assert.Contains("displayName: \"newbie1\"", Play.WaitFor(10, "[scene List_game_Portable]", "displayName: \"newbie1\""));
            Assert.Equal("Secret123", Play.Server.State.Find("newbie1").password); // as typed, as log-in sends it
        }

        [Fact]
        public void RegisterChecksFormAndServerRules()
        {
            // The empty and mismatched repeat passwords are read from the screen at once, without
            // a wait. The server's answers follow through Answer. "short1" has 6 characters, below
            // the 8-to-15 rule, and "newbie2abc" contains the user name. No newbie2 account may
            // exist afterwards.
            string captcha = OpenRegister();
            Register("newbie2", "secret123", "", captcha);
            Assert.Contains("Bạn cần nhập tên đăng nhập, mật khẩu và nhập lại mật khẩu", Play.Screen());
            Register("newbie2", "secret123", "secret124", captcha);
            Assert.Contains("Mật khẩu và nhập lại mật khẩu phải giống nhau", Play.Screen());
            // Each answer; a wrong captcha loads a new one by itself, after the others the player reloads it.
            string Answer(string user, string pass, string code, string text)
            {
                string used = Play.Server.LatestCaptcha();
                Register(user, pass, pass, code);
                Play.WaitFor(10, text);
                if (code == used) Play.Run("click btnLoadCapcha");
                // A null latest captcha counts as unchanged, so Until waits until the server has
                // issued a new code, which the next answer then uses.
                Until(() => (Play.Server.LatestCaptcha() ?? used) != used);
                return Play.Server.LatestCaptcha();
            }
            // Prefixing "x" gives a code that cannot equal the one in use, so Answer clicks no
            // reload here.
            captcha = Answer("newbie2", "secret123", "x" + captcha, "Captcha không đúng vui lòng nhập lại Captcha");
            captcha = Answer("player1", "secret123", captcha, "Tài khoản đã tồn tại");
            captcha = Answer("newbie2", "short1", captcha, "Mật khẩu phải từ 8 đến 15 kí tự");
            Answer("newbie2", "newbie2abc", captcha, "Mật khẩu không được có chứa nội dung của tên đăng nhập");
            Assert.Null(Play.Server.State.Find("newbie2"));
            Assert.Empty(Host.Errors);
        }

        [Fact]
        public void RegisterWithoutTokenWhenTheTokenCallFailsSaysConnectionFailed()
        {
            // With the server stopped and the token cleared, registering must end in the
            // connection-failed popup, not a message carrying a "(100)" code.
            OpenRegister();
            Play.Server.Stop();
            TemplateWarpClient._wc.apiToken = null; // as when the start-up token call failed
            Register("newbie3", "secret123", "secret123", "1234");
            string screen = Play.WaitFor(10, "Kết nối thất bại, vui lòng thử lại");
            Assert.Contains("Thông Báo", screen);
            Assert.DoesNotContain("(100)", screen);
        }

        /// <summary>
        /// Opens the forgot-password box, sends the two fields, and returns the screen captured
        /// before the popup is closed, so callers can look for the answer text.
        /// </summary>
        static string Forgot(string user, string mobile, string text)
        {
            Play.Run("click btn_forgotPassword");
            Play.WaitFor(2, "textAccount");
            Play.Run("type textAccount " + user);
            Play.Run("type textMobile " + mobile);
            Play.Run("click btnSend");
            string screen = Play.WaitFor(10, text);
            Play.Run("click Close");
            return screen;
        }

        [Fact]
        public void ForgotPasswordWithTheRightPhoneIsAccepted()
        {
            Play.Start();
            Play.WaitFor(10, "Hotline");
            Assert.Contains("Gửi yêu cầu thành công", Forgot("player1", "0912345678", "Gửi yêu cầu thành công"));
        }

        [Fact]
        public void ForgotPasswordChecksFieldsAndServerAnswers()
        {
            Play.Start();
            Play.WaitFor(10, "Hotline");
            // Five cases in one run: an empty phone, the too-short "0912", an unknown user,
            // poorguy, whose account has no phone, and a phone other than the one accepted in the
            // test above.
            Assert.Contains("Bạn cần nhập số điện thoại và tên đăng nhập", Forgot("player1", "", "Bạn cần nhập số điện thoại"));
            Assert.Contains("Số điện thoại không hợp lệ", Forgot("player1", "0912", "Số điện thoại không hợp lệ"));
            Assert.Contains("Không tồn tại người sử dụng", Forgot("nobody", "0912345678", "Không tồn tại người sử dụng"));
            Assert.Contains("Không có số điện thoại", Forgot("poorguy", "0912345678", "Không có số điện thoại"));
            Assert.Contains("Số điện thoại không đúng", Forgot("player1", "0987654321", "Số điện thoại không đúng"));
            Assert.Empty(Host.Errors);
        }

        [Fact]
        public void FacebookLoginShowsItsPopup()
        {
            // The Facebook button leads to a popup saying log-in failed, and the login scene
            // stays.
            Play.Start();
            Play.WaitFor(10, "Hotline");
            Play.Run("click btn_facebook");
            string screen = Play.WaitFor(5, "Không thể đăng nhập vào facebook, vui lòng thử lại!");
            Assert.Contains("Không thể đăng nhập vào facebook, vui lòng thử lại!", screen);
            Assert.Contains("[scene Main_2]", screen);
            Assert.Empty(Host.Errors);
        }

        [Fact]
        public void IdleSessionStaysUpAndStoppedServerEndsInLoginScene()
        {
            Play.Start();
            Play.Login("player1", "abc12345");
            // For 13 s after log-in no connection error may show, so an idle session is kept
            // alive. With the server stopped, the client first says it is retrying. It then gives
            // up with a time-out popup and returns to the login scene within the 15 s wait.
            string screen = Play.WaitFor(13, "Lỗi kết nối");
            Assert.Contains("[scene List_game_Portable]", screen);
            Assert.DoesNotContain("Lỗi kết nối", screen);
            WarpConfig.recoveryInterval = 2; // give up after 3 attempts instead of 16
            Play.Server.Stop();
            Play.WaitFor(10, "Mất kết nối tới máy chủ, đang thử lại");
            screen = Play.WaitFor(15, "Quá thời gian kết nối, Vui lòng đăng nhập lại", "[scene Main_2]");
            Assert.Contains("[scene Main_2]", screen);
            Assert.Contains("Quá thời gian kết nối, Vui lòng đăng nhập lại", screen);
        }

        [Fact]
        public void LobbyRecoversWhenOnlyTheClientsSideOfTheLinkDrops()
        {
            Play.Start();
            Play.Login("player1", "abc12345");
            Play.WaitFor(10, "lobbyCell(Clone)");
            // A second log-in of player1 from a RawClient is refused with an
            // InvalidOperationException whose message contains 42, which shows the game's own
            // session is live at the server.
            Assert.Contains("42", Assert.Throws<System.InvalidOperationException>(() => new RawClient("player1", "abc12345")).Message);
            // The client loses its socket while the server's side stays open, as when the network drops.
            var lost = WarpChannel.Channel.client_socket;
            WarpChannel.Channel.client_socket = new Engine.TCPSocket("127.0.0.1", Play.Server.TcpPort);
            Play.WaitFor(10, "Mất kết nối tới máy chủ, đang thử lại");
            Until(() => TemplateWarpClient._wc.connectionState == (int)WarpConnectionState.CONNECTED, 30);
            // Picked as soon as the link is back: the lobby's replies come in the read after the reconnect's.
            Play.Run("click lobbyContent/lobbyCell(Clone)#2");
            Assert.Contains("streamerCell(Clone)", Play.WaitFor(10, "streamerCell(Clone)"));
            Assert.Single(Play.Server.Sessions, x => x.User?.username == "player1");
            lost.Close();
        }

        [Fact]
        public void SessionUnknownAfterServerRestartExpires()
        {
            Play.Start();
            Play.Login("player1", "abc12345");
            Play.Server.Stop();
            // Reset makes the restarted server forget the session, so the client's reconnect is
            // told its session expired and returns to the login scene.
            Play.Server.Reset();
            Play.Server.Start(Play.Server.TcpPort, Play.Server.HttpPort);
            string screen = Play.WaitFor(15, "Phiên làm việc hết hạn, Vui lòng đăng nhập lại", "[scene Main_2]");
            Assert.Contains("Phiên làm việc hết hạn, Vui lòng đăng nhập lại", screen);
            Assert.Contains("[scene Main_2]", screen);
            Play.Run("click Close");
            Play.WaitFor(10, "Hotline");
            // btn_login is clicked without typing, so the second log-in relies on the fields still
            // holding the account from the first.
            Play.Run("click btn_login");
            Assert.Contains("[scene List_game_Portable]", Play.WaitFor(15, "[scene List_game_Portable]"));
        }

        [Fact]
        public void MoneyPushAndGeneralMessageShowTheirPopups()
        {
            Play.Start();
            Play.Login("player1", "abc12345");
            var account = Play.Server.State.Find("player1");
            // Gold is raised on the server and pushed in one locked step. The client's 1,050,000
            // (1,000,000 plus 50,000) and its dotted label come from the push. The console message
            // follows right after.
            lock (Play.Server.Lock)
            {
                account.gold += 50000;
                Play.Server.PushMoney(account, 50000, (int)MoneyUpdateType.TOPUP_BY_ADMIN, GameConstants.CHIP_TYPE_GOLD);
            }
            GameServer.Program.Admin(Play.Server, "message Bảo trì lúc 23h"); // a line typed on the server's console
            // Both frames arrive in one read and are handled in the same frame.
            string screen = Play.WaitFor(5, "Tài khoản vừa nạp thành công 50.000 Bem từ hệ thống.");
            Assert.Contains("Bảo trì lúc 23h", screen);
            Assert.Equal(1050000, Global._G.user.gold);
            Assert.Equal("1.050.000", list_game.instance.gold.text);
            // One write ending inside a short message after a long one; the rest of it comes in a later write.
            byte[] first = Message("Bàn Xóc Đĩa của Linh mở lại lúc 20:00, mời các bạn vào chơi"), second = Message("Chúc vui");
            lock (Play.Server.Lock)
            {
                Push(first.Concat(second.Take(12)));
                Play.WaitFor(5, "mời các bạn vào chơi");
                Push(second.Skip(12));
                Assert.Contains("Chúc vui", Play.WaitFor(5, "Chúc vui"));
                // A dealer's refusal of a bet that reaches the lobby (the player has left the table), a message behind it.
                string refused = JsonUtility.ToJson(new BadData { type = (int)GameResponseResultsCode.CANNOT_SET_BET_AS_BANKER_NOT_ENOUGH_CHIP });
                // The dealer's refusal frame has a five-byte head and is followed by a general
                // message in the same write. The refusal must show its popup without stopping the
                // message behind it from being read.
                Push(Frame(new byte[] { 1, (byte)WarpRequestTypeCode.UPDATE_PEERS, (byte)WarpResponseResultCode.OWNER_NOT_ENOUGH_CHIP, 0, 3 }, refused)
                    .Concat(Message("Hẹn gặp lại")));
                screen = Play.WaitFor(5, "Hẹn gặp lại", "Cái không đủ tiền");
                Assert.Contains("Cái không đủ tiền", screen);
                Assert.Contains("Hẹn gặp lại", screen);
            }
        }

        // A frame as the server writes it (Session.Write): its head, the payload's length, the payload (a MessagePack string).
        static byte[] Frame(byte[] head, string json)
        {
            // The 4-byte length after the head is big-endian: a 300-byte payload writes 0, 0, 1,
            // 44.
            byte[] payload = MessagePack.MessagePackSerializer.Serialize(json);
            int n = payload.Length;
            return head.Concat(new[] { (byte)(n >> 24), (byte)(n >> 16), (byte)(n >> 8), (byte)n }).Concat(payload).ToArray();
        }

        static byte[] Message(string text)
        {
            // The GeneralMessage goes in as JSON, which Frame wraps as a MessagePack string.
            return Frame(new byte[] { 2, (byte)NOTIFICATION.GENERAL_MESSAGE_NOTIFICATION, 0, 3 }, JsonUtility.ToJson(new GeneralMessage { message = text }));
        }

        // Bytes written to player1's link at the server in one write.
        static void Push(System.Collections.Generic.IEnumerable<byte> bytes)
        {
            // Single fails unless exactly one session belongs to player1. Session keeps its stream
            // private, so reflection reads it and the test can write any bytes to the client in
            // one Write call.
            var link = Play.Server.Sessions.Single(x => x.User?.username == "player1");
            var stream = (System.IO.Stream)typeof(GameServer.Session).GetField("stream", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(link);
            byte[] b = bytes.ToArray();
            stream.Write(b, 0, b.Length);
        }
    }
}
