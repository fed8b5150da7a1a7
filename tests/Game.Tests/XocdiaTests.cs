/*
 * Tests the Xóc Đĩa table scene for player1 at one of streamer 1's tables, with RawClients as the
 * moderator, other players and dealers. Start shortens the seven state durations. Enter walks the
 * lobby into a table, and OpenBets has the moderator deal and open betting. The later rule tests
 * skip the UI. They set State directly (Bets forces the betting state, Dealer installs a dealer)
 * and call RoundResult under the server lock, then read balances and END_MATCH notifications.
 */
using System;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The Xóc Đĩa table (Game_Xocdia_V2): player1 at a table of streamer Linh, whose round the moderator modxocdia moves.
    public class XocdiaTests
    {
        /// <summary>
        /// Streamer 1, whose round all these tests move; it is read fresh from the server each
        /// time.
        /// </summary>
        static GameServer.Streamer Linh { get { return Play.Server.State.StreamerOf(1); } }
        static GameServer.Account Acc(int id) { return Play.Server.State.Find(id); }

        // Short round timings for the tests (deal, bets, sell, buy, opening, end, settle).
        static void Start()
        {
            Play.Start();
            // Seven durations in state order (deal, bets, sell, buy, opening, end, settle). Tests
            // change single entries afterwards, for example index 1 to 60 s to keep betting open.
            Play.Server.State.roundSeconds["XOCDIA_LIVE"] = new[] { 5, 3, 4, 4, 5, 7, 2 };
        }

        // player1 joins a table of streamer Linh through the lobby: Xóc Đĩa live, Linh, the table's cell (gold tab);
        // back from a table the lobby reopens that table list.
        static string Enter(int room = 101, bool login = true)
        {
            if (login)
            {
                Play.Login("player1", "abc12345");
                Play.WaitFor(10, "lobbyCell(Clone)");
                // The #n suffix picks the nth matching cell. The third lobby cell is Xóc Đĩa live,
                // and the first streamer cell is the one whose list shows "LINH(1998)".
                Play.Run("click lobbyContent/lobbyCell(Clone)#2");
                Play.WaitFor(10, "LINH(1998)");
                Play.Run("click streamerContent/streamerCell(Clone)#1");
            }
            Play.WaitFor(10, "tableName: \"Bàn 1\"");
            // Tables are numbered from 101, so room 102 clicks the second gold cell.
            Play.Run("click goldBetGroup/betCellVip(Clone)#" + (room - 100));
            Until(() => XocdiaUIController.Instance != null && XocdiaUIController.Instance.roomData != null);
            return Play.WaitFor(10, "[scene Game_Xocdia_V2]", "#" + room);
        }

        static void Until(Func<bool> ok, double seconds = 15)
        {
            var clock = System.Diagnostics.Stopwatch.StartNew();
            // Host.Frame is called in each 10 ms step, so the client keeps running while it waits.
            // A timeout returns quietly, and later asserts report the failure.
            while (!ok() && clock.Elapsed.TotalSeconds < seconds) { Host.Frame(); System.Threading.Thread.Sleep(10); }
        }

        static RawClient Join(string user, int room)
        {
            var c = new RawClient(user, "abc12345");
            // The join result is not checked. Tests that need to see a refusal call Request
            // themselves.
            c.Request(WarpRequestTypeCode.JOIN_ROOM, new JObject { ["streamer_id"] = 1, ["room_id"] = room, ["type"] = 1 });
            return c;
        }

        /// <summary>
        /// Wraps an UPDATE_PEERS request with a numeric type, pot and value. The tests use types
        /// 214, 227, 228 and 233 with the codes shown at each call.
        /// </summary>
        static int Peer(RawClient c, int type, int pot = 0, long value = 0)
        {
            return c.Request(WarpRequestTypeCode.UPDATE_PEERS, new JObject { ["type"] = type, ["pot"] = pot, ["value"] = value }).result;
        }

        static int State(RawClient mod, int state, int red = 0)
        {
            // red is the count of red faces; it only matters for the result move (stateId 5).
            return mod.Request(WarpRequestTypeCode.UPDATE_STATE, new JObject { ["stateId"] = state, ["red"] = red }).result;
        }

        // Deal and open the bets; the table shows the betting state.
        static RawClient OpenBets()
        {
            var mod = new RawClient("modxocdia", "mod12345");
            State(mod, 0);
            State(mod, 1);
            Play.WaitFor(5, "Đặt cược!");
            return mod;
        }

        // A table whose dealer is a user already seated there with that buy-in (as after its registration).
        static void Dealer(int table, int id, long buyIn, bool seat = true)
        {
            var t = Play.Server.State.TableOf(table);
            t.buyIn = 100000;
            // The table's buy-in is always set to 100000, while the dealer's own buy-in is the
            // buyIn argument. With seat false the dealer is only recorded as owner, not added to
            // the table's players.
            t.ownerId = id; t.ownerBuyIn = buyIn;
            if (seat && !t.players.Contains(id)) t.players.Add(id);
        }

        [Fact]
        public void X1_EnterShowsSeatsBetsInPlaceAndState()
        {
            Start();
            Play.Server.State.roundSeconds["XOCDIA_LIVE"][1] = 60;
            using var p2 = Join("player2", 101);
            using var mod = new RawClient("modxocdia", "mod12345");
            State(mod, 0); State(mod, 1);
            // player2's 5.000 on pot 2 is placed before player1 enters, so entering must show it
            // on door2 ("cửa Lẻ").
            Assert.Equal(0, Peer(p2, 214, 2, 5000));
            string s = Enter();
            s = Play.WaitFor(5, "Nhà cái bắt đầu nhận cược!", "5.000");
            Assert.Contains("ownerUser [button] \"valdeFen.com\"", s);
            Assert.Contains("currentUser [button] \"Player One\"", s);
            Assert.Contains("seat0 [button] \"Player Two\"", s);
            Assert.Contains("door2 [button] \"cửa Lẻ\"\n    txtAllBet: \"5.000\"", s);
            Assert.Contains("Nhà cái bắt đầu nhận cược!", s);
        }

        [Fact]
        public void X2_RoundStatesAsTheModeratorMovesThem()
        {
            Start();
            Enter();
            using var mod = new RawClient("modxocdia", "mod12345");
            State(mod, 0);
            // With no dealer, the deal state announces that the house will do the cân cửa.
            string s = Play.WaitFor(5, "Xóc nào! Xóc nào!", "Không có cái. valdeFen.com sẽ cân cửa!");
            Assert.Contains("Không có cái. valdeFen.com sẽ cân cửa!", s);
            State(mod, 1);
            Assert.Contains("quickBetBtn [button] \"Cược nhanh\"", Play.WaitFor(5, "Đặt cược!"));
            // The quick-bet button exists only while bets are open.
            Assert.DoesNotContain("quickBetBtn", Play.WaitFor(5, "Nhà cái đang cân cửa!"));
            Play.WaitFor(5, "Chờ em Xóc mở bát!");
            Until(() => Linh.state == 4);
            // The result is sent only after the timers reach the opening (state 4). Sending it
            // earlier is refused as out of turn.
            State(mod, 5, 4);
            Assert.Contains("Kết quả", Play.WaitFor(5, "Kết quả"));
            Assert.Contains("Vui lòng đợi ván tiếp theo!", Play.WaitFor(15, "Vui lòng đợi ván tiếp theo!"));
            // No dealer at the stop: the players may register to deal the next round.
            Play.WaitFor(5, "ĐĂNG KÝ\\nLÀM CÁI");
            Play.Run("click shouldPlayBtn");
            Play.WaitFor(5, "Player One sẽ làm cái ván sau!");
            // Registering records player1 (1001) as the next round's dealer on the server.
            Assert.Equal(1001, Play.Server.State.TableOf(101).nextOwnerId);
        }

        [Fact]
        public void X3_BetClearAndRefusals()
        {
            Start();
            Enter();
            using var mod = OpenBets();
            Play.Run("toggle chipButton1");
            Assert.Contains("chipButton0 [toggle off]", Play.Screen());
            Play.Run("click door1");
            Assert.Contains("door1 [button] \"cửa Chẵn\"\n    txtAllBet: \"5.000\"\n    txtOwnerBet: \"5.000\"", Play.WaitFor(3, "txtOwnerBet: \"5.000\""));
            Play.Run("click clearBetBtn");
            string s = Play.WaitFor(3, "Hủy cược thành công");
            Assert.Contains("door1 [button] \"cửa Chẵn\"\n    txtAllBet: \"0\"", s);
            Assert.Empty(Host.Find("door1").GetComponent<Door>().chipOnColumn);   // its chips went back to the pool
            Play.Run("click door3");
            // Pot 3 is refused at a table with no dealer.
            Play.WaitFor(3, "Đang cân cửa. Không được đặt vị!");
            // Gold is lowered on the server after log-in, so the shortfall is caught by the
            // server's check, not by the client's cached balance.
            Acc(1001).gold = 500;   // spent elsewhere since the log-in
            Play.Run("click door2");
            Play.WaitFor(3, "Không đủ tiền");
            Play.WaitFor(5, "Nhà cái đang cân cửa!");
            Play.Run("click door1");
            // After the 3 s betting state, the same door click is refused as betting closed.
            Play.WaitFor(3, "Hết thời gian đặt cửa!");
            Assert.Empty(Play.Server.State.TableOf(101).bets);
        }

        [Fact]
        public void X4_ResultSettlesBalancesSeatsAndHistory()
        {
            Start();
            using var p2 = Join("player2", 101);
            Enter();
            using var mod = OpenBets();
            Play.Run("click door1");
            Play.WaitFor(3, "txtOwnerBet: \"1.000\"");
            Play.Run("click door1");
            Play.WaitFor(3, "txtOwnerBet: \"2.000\"");
            Assert.Equal(0, Peer(p2, 214, 2, 1000));
            Until(() => Linh.state == 4);
            // red 2 makes chẵn (door1) win. player1's 2000 meets player2's 1000 on lẻ, so the
            // house first returns player1's 1000 excess. Then player1 gains 1000 and player2 loses
            // 1000.
            State(mod, 5, 2);
            // No dealer: the house evens chẵn with lẻ and gives player1 back its excess.
            Assert.Contains("Bạn bị trả lại 1.000", Play.WaitFor(5, "Bạn bị trả lại 1.000"));
            string s = Play.WaitFor(10, "Thắng", "Thua");
            Assert.Contains("currentUser [button] \"Player One\"\n    coinTxt: \"1.001.000\"\n    effectTxt: \"Thắng\"\n    chipChangeTxt: \"+1.000\"", s);
            Assert.Contains("seat0 [button] \"Player Two\"\n    coinTxt: \"499.000\"\n    effectTxt: \"Thua\"\n    chipChangeTxt: \"-1.000\"", s);
            Assert.Contains("evenRatio: \"100%\"", s);
            Assert.Equal(1001000, Acc(1001).gold);
            Assert.Equal(499000, Acc(1002).gold);
            Assert.Contains(Play.Server.State.records, r => r.userId == 1002 && r.change == -1000 && r.reasonCode == "endMatch" && r.game == "XOCDIA");
        }

        [Fact]
        public void X5_DealerReturnsADoorBetsAndStops()
        {
            Start();
            // player1 is made dealer of table 102 with 400000 but not seated, so it appears in the
            // owner seat.
            Dealer(102, 1001, 400000, false);
            Enter(102);
            const string seat = "ownerUser [button] \"Player One\"\n    coinTxt: ";
            Assert.Contains(seat + "\"400.000\"", Play.WaitFor(5, seat + "\"400.000\""));
            // The top-up's own configs leave the table's rules alone: the cash-out keeps 20 × the min bet on the table.
            Play.Run("click buyCoinBtn");
            Play.WaitFor(10, "phí giao dịch 2%");
            Play.Run("click btnCloseTopup");
            Play.Run("click cashOutBtn");
            // The cash-out slider runs from 10000 to 200000 of the 400000 buy-in.
            Assert.Contains("sellSlider [slider 10000 (10000..200000)]", Play.WaitFor(3, "sellSlider"));
            Play.Run("click cancelBtn");
            using var bettor = Join("player2", 102);
            using var mod = OpenBets();
            Assert.Equal(0, Peer(bettor, 214, 1, 20000));
            Assert.Equal(0, Peer(bettor, 214, 2, 20000));
            Play.WaitFor(5, "Đuổi cửa Chẵn");
            // returnBtn1 sends back all of door1's bets. Both the chips on screen and the server's
            // bets on pot 1 go.
            Play.Run("click returnBtn1");
            Play.Run("click UIHelper/Popup/Đuổi");
            Play.WaitFor(3, "Đuổi thành công cửa Chẵn");
            Assert.Contains("Chủ bàn đuổi cửa Chẵn", Play.WaitFor(3, "Chủ bàn đuổi cửa Chẵn"));
            Assert.Empty(Host.Find("door1").GetComponent<Door>().chipOnColumn);
            Assert.DoesNotContain(Play.Server.State.TableOf(102).bets, b => b.pot == 1);
            Play.Run("click ownerBetEvenBtn");
            Play.Run("click submitBtn");
            Play.WaitFor(3, "Chẵn thừa 10.000 thành công!");
            // The dealer's offer on chẵn is stored as 10000 under key 1 of the table's offers.
            Assert.Equal(10000, Play.Server.State.TableOf(102).offers[1]);
            // A toast that follows another within its 2 s keeps its own 2 s.
            Play.Run("wait 1");
            Play.Run("click shouldPlayBtn");
            Play.WaitFor(3, "Dừng cái thành công!");
            // 1 s into the first toast plus 1.2 s is past that toast's 2 s end, but within the
            // second toast's own 2 s, so the second one must still be on screen.
            Play.Run("wait 1.2");
            Assert.Contains("Dừng cái thành công!", Play.Screen());
            Until(() => Linh.state == 4);
            // red 1 makes lẻ win. The dealer pays player2's 20000 on lẻ: 400000 − 20000 = 380000
            // shows on its seat. Having asked to stop, it leaves the table with ownerId 0
            // afterwards.
            State(mod, 5, 1);
            // Lẻ won: the leaving dealer's seat shows what is left of its buy-in beside its loss.
            Assert.Contains(seat + "\"380.000\"", Play.WaitFor(15, "chipChangeTxt: \"-20.000\""));
            Play.WaitFor(15, "Vui lòng đợi ván tiếp theo!");
            Assert.Equal(0, Play.Server.State.TableOf(102).ownerId);
            Assert.Contains("ownerUser [button] \"valdeFen.com\"", Play.WaitFor(5, "ownerUser [button] \"valdeFen.com\""));
        }

        [Fact]
        public void X6_PlayerBuysASoldDoorAndEatsTheDealersBet()
        {
            Start();
            Dealer(102, 1002, 400000);
            Enter(102);
            using var owner = new RawClient("player2", "abc12345");
            using var bettor = Join("seated1", 102);
            using var mod = OpenBets();
            Assert.Equal(0, Peer(bettor, 214, 1, 50000));
            // Selling (type 227) is accepted only in state 2, so the test waits for it before the
            // dealer sells pot 1 and sends type 233 on pot 2.
            Until(() => Linh.state == 2);
            Assert.Equal(0, Peer(owner, 227, 1));
            Assert.Equal(0, Peer(owner, 233, 2, 20000));
            Play.WaitFor(3, "Mua chẵn", "Ăn lẻ");
            Play.Run("click buyChanBtn");
            Play.Run("click submitBtn");
            Play.WaitFor(3, "Bạn đã mua thành công 10.000 cửa Chẵn");
            Play.Run("click eatLeBtn");
            Play.Run("click submitBtn");
            Play.WaitFor(3, "Bạn đã ăn thành công 10.000 cửa Lẻ");
            Until(() => Linh.state == 4);
            State(mod, 5, 0);
            // Chẵn won: the bought door's bettor is paid by its buyer; the dealer's lẻ bet lost to its eater.
            Until(() => Acc(1005).gold != 300000);
            Assert.Equal(1000000, Acc(1001).gold);
            Assert.Equal(350000, Acc(1005).gold);
            Assert.Equal(450000, Acc(1002).gold);
        }

        [Fact]
        public void X7_ChatPlayerListAndASeatsInfo()
        {
            Start();
            using var p2 = Join("player2", 101);
            Enter();
            Play.Run("click chatBtn");
            Play.Run("type inputField xin chào");
            Play.Run("click sendchatButton");
            // Send is used without waiting; both chat lines are checked on player1's screen below.
            p2.Send(WarpRequestTypeCode.CHAT, new JObject { ["room_id"] = 101, ["message"] = "chào bạn" });
            string s = Play.WaitFor(5, "ChatTxt: \"xin chào\"", "statusTxt: \"chào bạn\"");
            Assert.Contains("statusTxt: \"chào bạn\"", s);
            Play.Run("click playerListBtn");
            s = Play.WaitFor(5, "MoneyTxt: \"500.000\"");
            Assert.Contains("NameTxt: \"Player One\"\n", s);
            Play.Run("click seat0");
            Assert.Contains("Player Two", Play.WaitFor(5, "ID: 1002"));
        }

        [Fact]
        public void X8_LeaveAndBeingKicked()
        {
            Start();
            Enter();
            Play.Run("click backBtn");
            Play.WaitFor(10, "[scene List_game_Portable]", "tableName: \"Bàn 1\"");
            Assert.DoesNotContain(1001, Play.Server.State.TableOf(101).players);
            // Leaving reopened the table list, so this entry skips the log-in and lobby steps.
            Enter(101, false);
            GameServer.Program.Admin(Play.Server, "kick 101 1001 10");   // a line typed on the server's console
            Play.WaitFor(5, "Quản trị reset phòng. Vui lòng chọn phòng khác!");
            Play.Run("click UIHelper/Popup/Đồng ý");
            Play.WaitFor(10, "[scene List_game_Portable]");
        }

        // The server's round put straight into its betting state, held there (the rules tests settle it themselves).
        static void Bets()
        {
            // The bet, sell and buy states are held for 600 s so that no timer moves the round.
            // The state is set to betting and its start time reset directly, with no moderator.
            Play.Server.State.roundSeconds["XOCDIA_LIVE"] = new[] { 5, 600, 600, 600, 5, 8, 2 };
            Linh.state = 1;
            Linh.stateSince = DateTime.Now;
        }

        // Each red count pays its doors: chẵn/lẻ 1:1, sấp 0 and 4 1:12, sấp 1 and 3 1:3, and the dealer takes the rest.
        [Fact]
        public void SettlementPaysTheDoorsOfEachRedCount()
        {
            Start();
            Dealer(101, 1002, 800000);
            using var p = Join("player1", 101);
            // Each stake of 1000 on pots 1–6 nets: red 0 gives chẵn +1000 and a 1:12 door +12000,
            // minus four losing doors −4000, for 9000. red 1 gives lẻ +1000 and a 1:3 door +3000,
            // minus 4000, for 0. red 2 gives chẵn +1000 minus 5000, for −4000. Red counts 3 and 4
            // mirror 1 and 0.
            long[] expected = { 9000, 0, -4000, 0, 9000 };
            for (int red = 0; red <= 4; red++)
            {
                long before = Acc(1001).gold, owner = Acc(1002).gold;
                Bets();
                for (int pot = 1; pot <= 6; pot++) Assert.Equal(0, Peer(p, 214, pot, 1000));
                // The result list holds `red` ones followed by zeros; for example, red 2 gives 1,
                // 1, 0, 0.
                Linh.result = Enumerable.Range(0, 4).Select(i => i < red ? 1 : 0).ToList();
                int seen;
                // The count is taken before settling, so the wait below matches this round's
                // END_MATCH and not an earlier one.
                lock (p.Frames) seen = p.Frames.Count;
                lock (Play.Server.Lock) Play.Server.RoundResult(Linh);
                var end = p.WaitFor(true, (int)WarpNotifyTypeCode.END_MATCH, seen);
                Assert.Equal(expected[red], Acc(1001).gold - before);
                Assert.Equal(-expected[red], Acc(1002).gold - owner);
                Assert.Equal(expected[red], (long)end.body["user"]["chipChange"]);
            }
        }

        [Fact]
        public void BetRequestsAreCheckedAgainstStateDoorsBalanceAndDealer()
        {
            Start();
            using var p = Join("player1", 101);
            // Betting is refused before the betting state. With no dealer only pots 1 and 2 are
            // allowed. 2000000 is above player1's balance and 100001 above the table maximum.
            Assert.Equal((int)WarpResponseResultCode.CASINO_GAME_NO_MORE_BET, Peer(p, 214, 1, 1000));
            Bets();
            Assert.Equal((int)WarpResponseResultCode.BAD_REQUEST, Peer(p, 214, 3, 1000));           // no dealer: only chẵn/lẻ
            Assert.Equal((int)WarpResponseResultCode.INVALID_CHIP_MIN_BET, Peer(p, 214, 1, 2000000));
            Assert.Equal((int)WarpResponseResultCode.CASINO_INVALID_CHIP_MAX_BET, Peer(p, 214, 1, 100001));
            Assert.Equal(0, Peer(p, 214, 1, 3000));
            // A player holding a bet may not leave while the round runs.
            Assert.Equal((int)WarpResponseResultCode.ROOM_STARTED, p.Request(WarpRequestTypeCode.LEAVE_ROOM, new JObject()).result);
            Dealer(101, 1002, 20000);
            // A 1:12 door on 2000 would pay 24000, which is more than the dealer's 20000, so the
            // bet is refused.
            Assert.Equal((int)WarpResponseResultCode.OWNER_NOT_ENOUGH_CHIP, Peer(p, 214, 3, 2000)); // 1:12 on 2.000 > what the dealer holds
            using var owner = new RawClient("player2", "abc12345");
            // Type 227 is refused outside state 2 and accepted once the state is forced to 2. A
            // type 228 request for 4000 is then refused as more than is on offer.
            Assert.Equal((int)WarpResponseResultCode.COULD_NOT_UPDATE_PEER, Peer(owner, 227, 1));   // selling waits for its state
            Linh.state = 2;
            Assert.Equal(0, Peer(owner, 227, 1));
            Assert.Equal((int)WarpResponseResultCode.BAD_REQUEST, Peer(p, 228, 1, 4000));           // more than is for sale
        }

        // With no dealer the house evens chẵn and lẻ before paying: the last stakes on the heavier door go back.
        [Fact]
        public void HouseEvensTheMainDoorsWithNoDealer()
        {
            Start();
            using var p1 = Join("player1", 101);
            using var p2 = Join("player2", 101);
            Bets();
            // Chẵn holds 7000 (5000 from player1, then 2000 from player2) against lẻ's 3000.
            // Evening returns the 4000 excess from the latest stakes: all of player2's 2000, then
            // 2000 of player1's 5000. "value" is the 3000 left on chẵn.
            Peer(p1, 214, 1, 5000); Peer(p2, 214, 1, 2000); Peer(p1, 214, 2, 3000);
            Linh.result = new[] { 1, 1, 0, 0 }.ToList();
            lock (Play.Server.Lock) Play.Server.RoundResult(Linh);
            var back = p1.WaitFor(true, (int)NotifyTypeGameString.NOTIFY_ROOM_NOTIFY_RETURN_BET).body;
            Assert.Equal(3000, (long)back["value"]);
            Assert.Equal(2000, (long)back["data"].Single(x => (int)x["userId"] == 1002)["amount"]);
            Assert.Equal(2000, (long)back["data"].Single(x => (int)x["userId"] == 1001)["amount"]);
            // red 2 makes chẵn win: player1's remaining 3000 on chẵn gains 3000 and its 3000 on lẻ
            // is lost, so its balance is unchanged. player2 got everything back.
            Assert.Equal(1000000, Acc(1001).gold);   // +3.000 on chẵn, -3.000 on lẻ
            Assert.Equal(500000, Acc(1002).gold);
        }
    }
}
