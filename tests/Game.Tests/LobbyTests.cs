/*
 * Drives the player program through its lobby with Play's text commands (click, type, toggle,
 * load). Each test checks both the screen text that Play returns and the server's own data in
 * Play.Server.State. Lobby and Tables both reach Play.Start, so every test, and every helper call
 * within a test, begins a fresh run. Tables builds on Lobby by picking the live game's lobby cell
 * and then the first streamer. RawClient plays a second account talking to the same server, and
 * Host.Errors must stay empty wherever a test asserts it.
 */
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The lobby List_game_Portable (jobs G1-G8) and the way back into a table at log-in (L6).
    public class LobbyTests
    {
        /// <summary>
        /// A '#n' suffix picks one of several clones of the same name: the second lobby cell, which
        /// G2 shows to be the live game, and the first streamer cell, which G2 lists ahead of the
        /// offline one.
        /// </summary>
        const string XocdiaCell = "lobbyContent/lobbyCell(Clone)#2", Linh = "streamerContent/streamerCell(Clone)#1";

        /// <summary>
        /// Logs in with the given account and a fixed password, then returns the screen once a
        /// lobby cell and the announcement title show, waiting up to 10 seconds.
        /// </summary>
        static string Lobby(string user = "player1")
        {
            Play.Start();
            Play.Login(user, "abc12345");
            return Play.WaitFor(10, "lobbyCell(Clone)", "THÔNG BÁO");
        }

        // The table list of streamer Linh (Xóc Đĩa live), gold tab.
        static string Tables(string user = "player1")
        {
            // Waiting for the full-table label means the streamer's table list has arrived before
            // the screen is returned.
            Lobby(user);
            Play.Run("click " + XocdiaCell);
            Play.WaitFor(10, "LINH(1998)");
            Play.Run("click " + Linh);
            return Play.WaitFor(10, "Bàn đầy");
        }

        /// <summary>
        /// Polls at most 500 times, each a zero-second WaitFor followed by a 10 ms sleep, so it
        /// gives up after about five seconds of sleeping. It never fails by itself; the caller's
        /// next assertion reports a miss.
        /// </summary>
        static void Until(System.Func<bool> ok)
        {
            for (int i = 0; i < 500 && !ok(); i++) { Play.WaitFor(0, ""); System.Threading.Thread.Sleep(10); }
        }

        /// <summary>
        /// The click command itself must answer "ok" before the wait for the given texts begins, so
        /// a wrong path fails here and not as a time-out.
        /// </summary>
        static string Click(string name, params string[] texts)
        {
            Assert.Equal("ok", Play.Run("click " + name));
            return Play.WaitFor(10, texts);
        }

        /// <summary>
        /// Checks the user header, including gold with dot thousands separators, and that the lobby
        /// lists two cells: splitting on lobbyCell(Clone) gives three pieces. The unread count must
        /// equal the server's mail for user 1001 with status 0. The headline then changes with no
        /// client action, pushed after a line on the admin console.
        /// </summary>
        [Fact]
        public void G1_LobbyStartShowsUserLobbiesAnnouncementAndHeadlines()
        {
            string s = Lobby();
            Assert.Contains("displayName: \"Player One\"", s);
            Assert.Contains("userId: \"ID: 1001\"", s);
            Assert.Contains("gold: \"1.000.000\"", s);
            Assert.Equal(2, s.Split("lobbyCell(Clone)").Length - 1);
            Assert.Contains("messages: \"Chào mừng bạn đến với sòng live!\"", s);
            int unread = Play.Server.State.MailOf(Play.Server.State.Find(1001)).Count(m => m.status == 0);
            Assert.Contains("messageCount: \"" + unread + "\"", s);
            Assert.Contains("headlineText: \"Tối nay 20:00 Linh lên sóng Xóc Đĩa\"", Play.WaitFor(10, "headlineText"));
            GameServer.Program.Admin(Play.Server, "headline Tin mới");   // a line typed on the server's console
            Assert.Contains("headlineText: \"Tin mới\"", Play.WaitFor(10, "Tin mới"));
            Assert.Empty(Host.Errors);
        }

        /// <summary>
        /// Online streamers come first, so the first name must appear before the second. The avatar
        /// loads asynchronously, so Until waits for its sprite; a second byte of 'P' matches the
        /// PNG signature. Clicking the offline second streamer only toasts and leaves currStreamer
        /// null. After the popup is closed, back returns to the lobby with no streamer name left.
        /// </summary>
        [Fact]
        public void G2_LiveLobbyListsStreamersOnlineFirstAndBack()
        {
            Lobby();
            string s = Click(XocdiaCell, "HOA(1999)");
            Assert.Contains("gameName: \"XÓC ĐĨA LIVE\"", s);
            Assert.True(s.IndexOf("LINH(1998)") < s.IndexOf("HOA(1999)"));
            Assert.Contains("timeOnline: \"20:00 - 23:00\"", s);
            var avatar = Host.Find("streamerContent").transform.GetChild(0).GetComponent<StreamerCell>().avatar;
            Until(() => avatar.sprite != null);
            Assert.Equal((byte)'P', avatar.sprite.texture.bytes[1]);
            Click("streamerContent/streamerCell(Clone)#2", "Streamer hiện tại không online");
            Assert.Null(Global._G.currStreamer);
            Play.Run("click Close");
            s = Click("btnBack", "lobbyCell(Clone)");
            Assert.DoesNotContain("LINH", s);
            Assert.Empty(Host.Errors);
        }

        /// <summary>
        /// The gold tab lists the locked table with its password label and a full 2/2 table, but no
        /// koin table. btnChipBet swaps in the koin tables and drops the gold ones. Back then
        /// returns to the streamer list with the tables gone.
        /// </summary>
        [Fact]
        public void G3_StreamerTablesByChipTabAndBack()
        {
            string s = Tables();
            Assert.Contains("tableName: \"Bàn khoá\"", s);
            Assert.Contains("Lock: \"Có mật khẩu\"", s);
            Assert.Contains("seats: \"2/2\"", s);
            Assert.DoesNotContain("Bàn koin", s);
            s = Click("btnChipBet", "Bàn koin");
            Assert.DoesNotContain("Bàn 1", s);
            s = Click("btnBack", "LINH(1998)");
            Assert.DoesNotContain("Bàn koin", s);
            Assert.Empty(Host.Errors);
        }

        /// <summary>
        /// Joining the first VIP cell seats user 1001 at table 101 on the server and loads the game
        /// scene. A second run logged in as player2 reaches the same table through quick play.
        /// </summary>
        [Fact]
        public void G4_JoinTableAndQuickPlayLoadTheGame()
        {
            Tables();
            Click("goldBetGroup/betCellVip(Clone)#1", "[scene Game_Xocdia_V2]");
            Assert.Contains(1001, Play.Server.State.TableOf(101).players);
            Tables("player2");
            Click("btnQuickPlay", "[scene Game_Xocdia_V2]");
            Assert.Contains(1002, Play.Server.State.TableOf(101).players);
        }

        /// <summary>
        /// Cell 2 is refused for lack of money and cell 4, table 104, for being full. The refusal
        /// must leave the player off that table's seat list.
        /// </summary>
        [Fact]
        public void G4_JoinRefusedToasts()
        {
            Tables();
            Click("goldBetGroup/betCellVip(Clone)#2", "Tiền của bạn không đủ để tham gia bàn chơi này");
            Click("goldBetGroup/betCellVip(Clone)#4", "Bàn đã đầy vui lòng chọn bàn khác");
            Assert.DoesNotContain(1001, Play.Server.State.TableOf(104).players);
        }

        // A moderator in this lobby (where leaving a table brings it; loaded here at once) deals a round with these
        // seconds per state and opens its bets.
        static void ModeratorOpensBets(int[] seconds, params string[] texts)
        {
            // Round lengths and user 2001's gold are changed under the server's lock before the
            // moderator logs in, so the round dealt below uses them. Index 0 of roundSeconds is
            // the deal.
            Play.Start();
            lock (Play.Server.Lock) { Play.Server.State.roundSeconds["XOCDIA_LIVE"] = seconds; Play.Server.State.Find(2001).gold = 1000000; }
            Play.Login("modxocdia", "mod12345", "List_game_portable_streamer");
            // The moderator lands in the streamer lobby, so the player lobby is loaded explicitly
            // before walking to the first streamer's tables.
            Play.Run("load List_game_Portable");
            Play.WaitFor(10, "[scene List_game_Portable]", "lobbyCell(Clone)");
            Click(XocdiaCell, "LINH(1998)");
            Click(Linh, "btnCallDealState");
            // Each click waits for the control the next step needs: dealing brings btnOpenBet, and
            // opening bets waits for the caller's texts.
            Click("btnCallDealState", "btnOpenBet");
            Click("btnOpenBet", texts);
        }

        // Each state's countdown replaces the last; the round's pushes that come while the moderator sits at a table
        // stay away from the lobby it left.
        [Fact]
        public void G4_ModeratorCountsEachStateOnceAndLeavesForATable()
        {
            // The deal lasts 30 s and every other state 1 s. A leftover deal countdown would read
            // 29, 28 and so on within the next 2.5 s, each starting with "2". The later states can
            // only show 1 or 0, so no duration beginning with 2 may appear.
            ModeratorOpensBets(new[] { 30, 1, 1, 1, 1, 1, 1 }, "stateName: \"Mở bát\"");
            Assert.DoesNotContain("stateDuration: \"2", Play.WaitFor(2.5, "stateDuration: \"2"));   // the deal's 30 s no longer counts
            Assert.Empty(Host.Errors);
            // In this second, fresh run, betting lasts 600 s, so the moderator has time to sit at
            // table 1 while bets are open.
            ModeratorOpensBets(new[] { 1, 600, 1, 1, 1, 1, 1 }, "stateName: \"Đặt cược\"");
            Click("goldBetGroup/betCellVip(Clone)#1", "[scene Game_Xocdia_V2]", "Đặt cược!");
            // Setting index 1 to 0 in the array the server keeps for this game cuts the betting
            // state short. The wait that follows sees the next state's text, and leaving the table
            // must bring back the lobby on its table list.
            lock (Play.Server.Lock) Play.Server.State.roundSeconds["XOCDIA_LIVE"][1] = 0;
            Play.WaitFor(10, "Chờ em Xóc mở bát!");
            Click("backBtn", "[scene List_game_Portable]", "tableName: \"Bàn 1\"");
            Assert.Empty(Host.Errors);
        }

        /// <summary>
        /// Table 103, cell 3, asks for a password. A wrong one shows an error and closes the
        /// password box; a second attempt with 1234 seats 1001 at 103.
        /// </summary>
        [Fact]
        public void G5_LockedTableAsksForItsPassword()
        {
            Tables();
            Click("goldBetGroup/betCellVip(Clone)#3", "roomPassword");
            Play.Run("type roomPassword 9999");
            string s = Click("btnSendPassword", "Mật khẩu không chính xác");
            Assert.DoesNotContain("roomPassword", s);
            Click("goldBetGroup/betCellVip(Clone)#3", "roomPassword");
            Play.Run("type roomPassword 1234");
            Click("btnSendPassword", "[scene Game_Xocdia_V2]");
            Assert.Contains(1001, Play.Server.State.TableOf(103).players);
        }

        [Fact]
        public void G6_CreateTableEntersIt()
        {
            Tables();
            // The top-up's config replies come through the popup's config callback too, ahead of its own.
            Click("btnTopup", "BEM NAP10 >> 8798");
            Play.Run("click btnCloseTopup");
            // The buy-in slider starts at the player's 1,000,000 gold and spans the 200,000
            // minimum up to that gold.
            Click("btnCreateTable", "buyIn [slider 1000000 (200000..1000000)]");
            Assert.Empty(Host.Errors);
            // tgThuong and tgVip act as one group: toggling tgThuong turns tgVip off, and toggling
            // tgVip picks it again.
            Play.Run("toggle tgThuong");
            Assert.Contains("tgVip [toggle off]", Play.Screen());
            Play.Run("toggle tgVip");
            Play.Run("type tableName Bàn của tôi");
            Play.Run("type tablePassword 42");
            Click("ButtonSubmit", "[scene Game_Xocdia_V2]");
            // The new table, last in the server's list, must hold the typed name and password,
            // owner 1001, the full buy-in, and no one but its owner.
            var t = Play.Server.State.tables.Last();
            Assert.Equal(("Bàn của tôi", "42", 1001, 1000000L), (t.name, t.password, t.ownerId, t.buyIn));
            Assert.Equal(new[] { 1001 }, t.players);
        }

        /// <summary>
        /// Three refusals, none of which may add a table. An empty name gives the
        /// fill-in-everything popup. A streamer set offline on the server makes the server answer
        /// CREATE_ERROR. poorguy, in a fresh run, lacks the 200,000 minimum; only that last run's
        /// table count is compared, since Tables restarts.
        /// </summary>
        [Fact]
        public void G6_CreateTableErrorsShowPopups()
        {
            Tables();
            Click("btnCreateTable", "taxRateValue: \"5%\"");
            Play.Run("type tableName");
            Assert.Contains("Bạn phải nhập đầy đủ thông tin", Click("ButtonSubmit", "Bạn phải nhập"));
            Play.Run("click Close");
            Play.Run("type tableName Bàn");
            Play.Server.State.StreamerOf(1).online = false;
            Assert.Contains("CREATE_ERROR", Click("ButtonSubmit", "CREATE_ERROR"));
            Play.Run("click Close");
            Tables("poorguy");
            int tables = Play.Server.State.tables.Count;
            Click("btnCreateTable", "taxRateValue: \"5%\"");
            Click("ButtonSubmit", "Bạn không đủ tiền để tạo bàn. Số Bem phải >= 200.000");
            Assert.Equal(tables, Play.Server.State.tables.Count);
        }

        /// <summary>
        /// The line the player sends shows under their own display name and reaches the other
        /// client as a WORLD_CHAT notification. A GLOBAL_CHAT request from the other client shows
        /// under that client's name.
        /// </summary>
        [Fact]
        public void G7_WorldChatSendsAndReceivesLines()
        {
            Lobby();
            using var other = new RawClient("player2", "abc12345");
            Play.Run("type chatInput xin chào");
            string s = Click("btnSendChat", "ChatTxt: \"xin chào\"");
            Assert.Contains("NameTxt: \"Player One\"", s);
            Assert.Equal("xin chào", (string)other.WaitFor(true, (int)NotifyTypeGameString.WORLD_CHAT).body["message"]);
            other.Send(WarpRequestTypeCode.GLOBAL_CHAT, new JObject { ["message"] = "chào bạn" });
            s = Play.WaitFor(10, "ChatTxt: \"chào bạn\"");
            Assert.Contains("NameTxt: \"Player Two\"", s);
        }

        /// <summary>
        /// saveLogin is switched on only if it shows off, so the test holds whichever way the
        /// toggle starts. After log-in the username is saved. Signing out through back and the
        /// confirm button must return to the login scene and leave both username and password
        /// empty; the concatenation checks both at once. No server session may keep a user.
        /// </summary>
        [Fact]
        public void G8_SignOutClearsTheSavedLogin()
        {
            Play.Start();
            Play.WaitFor(10, "textLoginUsername");
            Play.Run("type textLoginUsername player1");
            Play.Run("type textLoginPassword abc12345");
            if (Play.Screen().Contains("saveLogin [toggle off]")) Play.Run("toggle saveLogin");
            Click("btn_login", "lobbyCell(Clone)");
            Assert.Equal("player1", PlayerPrefs.GetString("username", ""));
            Click("btnBack", "Bạn muốn đăng xuất?");
            Click("Đồng ý", "[scene Main_2]");
            Assert.Equal("", PlayerPrefs.GetString("username", "") + PlayerPrefs.GetString("password", ""));
            Assert.DoesNotContain(Play.Server.Sessions, x => x.User != null);
        }

        [Fact]
        public void L6_LogInBackIntoTheTableStillSeatedAt()
        {
            Play.Start();
            // seated1 is already seated at table 104 with 1006, so logging in goes straight to the
            // game scene in that room. The server's seat list stays [1005, 1006] with no
            // duplicate.
            Play.Login("seated1", "abc12345", "Game_Xocdia_V2");
            Assert.Equal(104, Global._G.currentRoom.room.id);
            Assert.Equal(new[] { 1005, 1006 }, Play.Server.State.TableOf(104).players);
        }

        // The server's rules for joining and creating, as any client meets them.
        [Fact]
        public void JoinAndCreateRulesOfTheServer()
        {
            Play.Start();
            using var c = new RawClient("player2", "abc12345");
            using var seated = new RawClient("seated1", "abc12345");
            // Read before any create, so the last assertion can show that none of the refused
            // creates added a table.
            int tables = Play.Server.State.tables.Count;
            // Returns only the request's result code; with no password given, a JSON null is sent.
            int Join(int room, int type, string pass = null) =>
                c.Request(WarpRequestTypeCode.JOIN_ROOM, new JObject { ["streamer_id"] = 1, ["room_id"] = room, ["type"] = type, ["password"] = pass }).result;
            // Player2 tries each room in turn. Locked table 103 with no password and with the
            // wrong "12" both give 73. Full table 104 gives 71, 102 gives 70, and 105 and 999 both
            // give 4.
            Assert.Equal(new[] { 73, 73, 71, 70, 4, 4 }, new[] { Join(103, 1), Join(103, 1, "12"), Join(104, 1), Join(102, 1), Join(105, 1), Join(999, 1) });
            Assert.Equal(0, Join(103, 1, "1234"));
            // After 1234 opens 103, room 0 succeeds too. The next two checks show it put player2
            // at 101 and left 103 empty, so a new join takes the player off the table they were
            // at.
            Assert.Equal(0, Join(0, 1));
            Assert.Equal(new[] { 1002 }, Play.Server.State.TableOf(101).players);
            Assert.Empty(Play.Server.State.TableOf(103).players);
            // seated1 joining 101 succeeds, and player2, already there, gets a JOIN_ROOM
            // notification naming user 1005.
            Assert.Equal(0, seated.Request(WarpRequestTypeCode.JOIN_ROOM, new JObject { ["streamer_id"] = 1, ["room_id"] = 101, ["type"] = 1 }).result);
            Assert.Equal(1005, (int)c.WaitFor(true, (int)WarpNotifyTypeCode.JOIN_ROOM).body["user"]["id"]);
            // With only streamer_id 2 and no room, the server still seats the player, at table
            // 201.
            var tx = c.Request(WarpRequestTypeCode.JOIN_ROOM, new JObject { ["streamer_id"] = 2 });
            Assert.Equal((0, 201), (tx.result, (int)tx.body["room"]["id"]));
            int Create(int players, long min, long max, long buyIn) => c.Request(WarpRequestTypeCode.CREATE_ROOM, new JObject
            {
                ["name"] = "x", ["streamer_id"] = 1, ["max_player"] = players, ["min_bet"] = min, ["max_bet"] = max, ["buyin_amount"] = buyIn, ["chip_type"] = 1
            }).result;
            // Each call changes one field from a base of 9 players, bets 10,000 to 100,000 and a
            // 200,000 buy-in. 10 players gives 16, a 5,000 minimum 50, a 90,000 maximum 51, a
            // 300,000 maximum 52, and a 600,000 buy-in 15.
            Assert.Equal(new[] { 16, 50, 51, 52, 15 },
                new[] { Create(10, 10000, 100000, 200000), Create(9, 5000, 100000, 200000), Create(9, 10000, 90000, 200000), Create(9, 10000, 300000, 200000), Create(9, 10000, 100000, 600000) });
            Assert.Equal(tables, Play.Server.State.tables.Count);
        }
    }
}
