/*
 * Tests the Tài Xỉu table scene while a RawClient moderator moves streamer 2's round state by
 * state. Other RawClients play extra players at table 201. Begin sets short timings and returns
 * that moderator. Enter takes player1 through the lobby into the table. Move, Dice and Bet send
 * the server requests and check their codes. Some tests change the server's State directly
 * (history, table settings, gold) before the client sees it.
 */
using System;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    // The Tài Xỉu table (Game_TaiXiu) while the moderator modtaixiu moves streamer 2's round.
    public class TaiXiuTests
    {
        // Short rounds (deal and opening wait for the moderator): bets `bet` s, cân cửa 1 s, opening, result `end` s, settling 1 s.
        static RawClient Begin(int bet = 8, int end = 8)
        {
            Play.Start();
            // Six durations in state order; the deal and opening entries matter little because the
            // moderator ends those states. For example, Begin(bet: 3, end: 3) gives {2, 3, 1, 1,
            // 3, 1}.
            lock (Play.Server.Lock) Play.Server.State.roundSeconds["TAIXIU_LIVE"] = new[] { 2, bet, 1, 1, end, 1 };
            return new RawClient("modtaixiu", "mod12345");
        }

        // player1 logs in and joins the streamer's table as the lobby does (lobby cell 0 is Tài Xỉu, then its streamer).
        static string Enter()
        {
            Play.Login("player1", "abc12345");
            Play.WaitFor(20, "lobbyCell(Clone)");
            Host.Find("lobbyContent").transform.GetChild(0).GetComponent<Button>().onClick.Invoke();
            Play.WaitFor(20, "streamerCell(Clone)");
            Play.Run("click streamerCell(Clone)");
            // Waits until both the scene and room #201 are on screen, then until the UI controller
            // has its room data. Play.Screen is read only after that, so the first snapshot
            // includes the room.
            Play.WaitFor(20, "[scene Game_TaiXiu]", "RoomId: \"#201\"");
            Until(() => TaiXiuUIController.Instance.roomData != null);
            return Play.Screen();
        }

        static void Until(Func<bool> done, int seconds = 5)
        {
            // Steps the game in 0.05 s waits, up to 20 per second. When time runs out it returns
            // without failing, so the caller's next wait or assert reports the timeout.
            for (int i = 0; i < seconds * 20 && !done(); i++) Play.Run("wait 0.05");
        }

        static RawClient Joined(string user)
        {
            var c = new RawClient(user, "abc12345");
            // No room_id is sent, only the streamer. The tests then find these users at table 201.
            Assert.Equal(0, c.Request(WarpRequestTypeCode.JOIN_ROOM, new JObject { ["streamer_id"] = 2 }).result);
            return c;
        }

        static void Move(RawClient mod, int state) { Assert.Equal(0, mod.Request(WarpRequestTypeCode.UPDATE_STATE, new JObject { ["stateId"] = state }).result); }

        // Waits for the opening (bets closed, pots evened) and gives the three dice.
        static void Dice(RawClient mod, params int[] dice)
        {
            // Dice are refused outside OPENING_RESULT, and the timers reach it by themselves after
            // bets and the cân cửa phase. So this waits up to 15 s before sending the values as
            // stateId 4.
            Until(() => Play.Server.State.StreamerOf(2).state == (int)TaiXiuGameState.OPENING_RESULT, 15);
            Assert.Equal(0, mod.Request(WarpRequestTypeCode.UPDATE_STATE, new JObject { ["stateId"] = 4, ["value"] = new JArray(dice) }).result);
        }

        static int Bet(RawClient c, int pot, long value)
        {
            // The bet request type comes from GameRequestTypesCode_XOCDIA, but the pots here are
            // Tài Xỉu's, 1 to 9.
            return c.Request(WarpRequestTypeCode.UPDATE_PEERS, new JObject { ["type"] = (int)GameRequestTypesCode_XOCDIA.USER_SET_BET, ["pot"] = pot, ["value"] = value }).result;
        }

        static string Text(string path) { return Host.Find(path).GetComponent<UnityEngine.UI.Text>().text; }

        [Fact]
        public void T1_EnterShowsSeatsBetsAndTheLastNineResults()
        {
            using var mod = Begin(bet: 30);
            lock (Play.Server.Lock)
                Play.Server.State.StreamerOf(2).history = new[] { new[] { 1, 1, 2 } }.Concat(Enumerable.Repeat(new[] { 6, 5, 4 }, 9)).Select(d => d.ToList()).ToList();
            using var p2 = Joined("player2");
            // player2's 2.000 bet on pot 2 is placed before player1 enters. Entering must restore
            // it into door2's totals and user count.
            Move(mod, 0); Move(mod, 1);
            Assert.Equal(0, Bet(p2, 2, 2000));
            var s = Enter();
            s = Play.WaitFor(8, "Bắt đầu nhận cược!", "seat0 [button] \"Player Two\"", "nameItem");
            Assert.Contains("currentUser [button] \"Player One\"", s);
            Assert.Equal("2.000", Text("door2/txtAllBet"));
            Assert.Equal("1", Text("door2/totalUser"));
            Assert.Equal(9, s.Split('\n').Count(l => l.Contains("nameItem: \"TÀI\"")));
            Assert.DoesNotContain("XỈU", s);
            Assert.Empty(Host.Errors);
        }

        [Fact]
        public void T2_RoundStatesAsTheModeratorMovesThem()
        {
            using var mod = Begin(bet: 3, end: 3);
            Enter();
            Move(mod, 0);
            Play.WaitFor(8, "Xóc nào! Xóc nào!");
            Move(mod, 1);
            var s = Play.WaitFor(8, "message: \"Đặt cược!\"", "txtCoolDown");
            Play.WaitFor(12, "Đang cân cửa!");
            Dice(mod, 3, 4, 5);
            Play.WaitFor(6, "message: \"Kết quả\"");
            s = Play.WaitFor(8, "result: \"12\"");
            Assert.Contains("result: \"12\"", s);
            Play.WaitFor(6, "Xin vui lòng chờ ván mới!");
            s = Play.WaitFor(6, "Vui lòng đợi ván tiếp theo!");
            Assert.Contains("Vui lòng đợi ván tiếp theo!", s);
            Assert.Empty(Host.Errors);
        }

        [Fact]
        public void T3_BetByChipAndByFormClearAndErrors()
        {
            using var mod = Begin();
            Enter();
            Play.Run("click door1");
            // Clicking a door before the deal is refused with the closed-betting message.
            Assert.Contains("Hết thời gian đặt cửa!", Play.WaitFor(8, "Hết thời gian đặt cửa!"));
            Move(mod, 0); Move(mod, 1);
            Play.WaitFor(8, "Đặt cược!");
            // chipButton1 is worth 5.000, so one click puts 5.000 on door1.
            Play.Run("toggle chipButton1");
            Play.Run("click door1");
            Play.WaitFor(6, "txtOwnerBet: \"5.000\"");
            // Without a chip selected, a door click opens the bet form. changeBtn switches it to
            // the keypad, where num2 then num000 gives 2.000.
            Play.Run("click destroyChipButton");
            Play.Run("click door9");
            Play.WaitFor(0.2);
            Play.Run("click changeBtn");
            foreach (var key in new[] { "num2", "num000" }) Play.Run("click " + key);
            Assert.Contains("betAmount: \"2.000\"", Play.Screen());
            Play.Run("click okBtn");
            Play.WaitFor(6, "txtAllBet: \"2.000\"");
            Assert.Equal("5.000", Text("door1/txtOwnerBet"));
            Assert.Equal("2.000", Text("door9/txtOwnerBet"));
            Play.Run("click door4");
            Play.WaitFor(0.2);
            Play.Run("click changeBtn");
            // 1500 is not a multiple of 1.000, so the server refuses it and no bet is added.
            foreach (var key in new[] { "num1", "num5", "num0", "num0" }) Play.Run("click " + key);
            Play.Run("click okBtn");
            Assert.Contains("Cược phải là bội của 1.000", Play.WaitFor(8, "Cược phải là bội của 1.000"));
            Play.Run("click clearBetBtn");
            var s = Play.WaitFor(6, "Hủy cược thành công");
            Assert.Equal("0", Text("door1/txtAllBet"));
            Assert.Equal("0", Text("door9/txtOwnerBet"));
            // Clearing takes every bet off the server's table, not just the ones on screen.
            Assert.Empty(Play.Server.State.TableOf(201).bets);
            Assert.Empty(Host.Errors);
        }

        [Fact]
        public void T4_ResultPaysTheWinningPotsAndAddsToHistory()
        {
            using var mod = Begin(bet: 5);
            Enter();
            Move(mod, 0); Move(mod, 1);
            Play.WaitFor(8, "Đặt cược!");
            Play.Run("toggle chipButton1");
            Play.Run("click door6");
            Play.WaitFor(6, "txtAllBet: \"5.000\"");
            Play.Run("toggle chipButton0");
            // Selecting chip 0 turns chip 1 off, because only one chip is active at a time.
            Assert.Contains("chipButton1 [toggle off]", Play.Screen());
            Play.Run("click door3");
            Play.WaitFor(6, "txtAllBet: \"1.000\"");
            Dice(mod, 5, 5, 1);
            // Dice 5, 5, 1 sum to 11, a TÀI result. player1's net change over its 5.000 and 1.000
            // stakes is +9.000, so gold goes from 1.000.000 to 1.009.000, and a matching endMatch
            // record is written.
            var s = Play.WaitFor(10, "result: \"11\"", "nameItem: \"TÀI\"", "chipChangeTxt: \"+9.000\"", "Thắng", "coinTxt: \"1.009.000\"");
            Assert.Contains("chipChangeTxt: \"+9.000\"", s);
            Assert.Contains("coinTxt: \"1.009.000\"", s);
            Assert.Equal(1009000, Play.Server.State.Find("player1").gold);
            Assert.Contains(Play.Server.State.records, r => r.userId == 1001 && r.game == "TAIXIU" && r.reasonCode == "endMatch" && r.change == 9000);
            Assert.Empty(Host.Errors);
        }

        [Fact]
        public void T5_ChatSeatInfoTopUpAndLeave()
        {
            using var mod = Begin();
            using var p2 = Joined("player2");
            Enter();
            Play.Run("click chatBtn");
            Play.Run("type chatInput Tài nào!");
            Play.Run("click sendchatButton");
            var s = Play.WaitFor(8, "ChatTxt: \"Tài nào!\"", "statusTxt: \"Tài nào!\"");
            Assert.Contains("statusTxt: \"Tài nào!\"", s);
            // Send, not Request, is used because the test waits for the chat line on player1's
            // screen rather than for a response.
            p2.Send(WarpRequestTypeCode.CHAT, new JObject { ["room_id"] = 201, ["message"] = "Xỉu chứ" });
            Play.WaitFor(6, "ChatTxt: \"Xỉu chứ\"");
            Play.Run("click seat0");
            s = Play.WaitFor(6, "ID: 1002");
            Assert.Contains("Player Two", s);
            Play.Run("click playerListBtn");
            Play.WaitFor(6, "MoneyTxt: \"500.000\"");
            Play.Run("click buyCoinBtn");
            Assert.Contains("tabCard [button] \"Thẻ cào\"", Play.WaitFor(6, "tabCard"));
            Play.Run("click backBtn");
            s = Play.WaitFor(10, "[scene List_game_Portable]");
            Assert.Contains("[scene List_game_Portable]", s);
            // Leaving through backBtn also removes player1 (1001) from the server's player list
            // for table 201.
            Assert.DoesNotContain(1001, Play.Server.State.TableOf(201).players);
            Assert.Empty(Host.Errors);
        }

        // Pot rules and the table's checks, seen by two players at the server: pots 1–9 only, within the round's bets and the
        // balance; cân cửa gives Tài's excess back; an odd triple pays Xỉu, Xỉu lẻ, Bộ ba and Tam phá, and takes the rest.
        [Fact]
        public void PotRulesChecksAndSettlement()
        {
            using var mod = Begin();
            using var p1 = Joined("player1");
            using var p2 = Joined("player2");
            // Bets are refused before the deal. Pots 0 and 10 lie outside 1–9. 600000 is more than
            // player2's 500000 balance, and 100001 goes past the table's maximum.
            Assert.Equal((int)WarpResponseResultCode.CASINO_GAME_NO_MORE_BET, Bet(p1, 1, 1000));
            Move(mod, 0); Move(mod, 1);
            Assert.Equal((int)WarpResponseResultCode.BAD_REQUEST, Bet(p1, 0, 1000));
            Assert.Equal((int)WarpResponseResultCode.BAD_REQUEST, Bet(p1, 10, 1000));
            Assert.Equal((int)WarpResponseResultCode.INVALID_CHIP_MIN_BET, Bet(p2, 1, 600000));
            Assert.Equal((int)WarpResponseResultCode.CASINO_INVALID_CHIP_MAX_BET, Bet(p1, 1, 100001));
            foreach (var (pot, value) in new[] { (1, 3000L), (3, 1000L), (4, 1000L), (5, 1000L), (8, 2000L), (7, 1000L) }) Assert.Equal(0, Bet(p1, pot, value));
            Assert.Equal(0, Bet(p2, 2, 1000));
            // Tài (pot 1) has 3000 against Xỉu's (pot 2) 1000, so cân cửa returns the 2000 excess
            // to player1. "value" is the 1000 left on the pot, and data holds the returned amount.
            var back = p1.WaitFor(true, (int)NotifyTypeGameString.NOTIFY_ROOM_NOTIFY_RETURN_BET, 0, 15).body;
            Assert.Equal(1, (int)back["pot"]);
            Assert.Equal(1000, (long)back["value"]);
            Assert.Equal(2000, (long)back["data"][0]["amount"]);
            Dice(mod, 3, 3, 3);
            var end = p1.WaitFor(true, (int)WarpNotifyTypeCode.END_MATCH).body;
            // The triple 3, 3, 3 wins the main pot and small pots 2, 3, 4 and 8, sorted together
            // here.
            Assert.Equal(new[] { 2, 3, 4, 8 }, end["vi"]["smallPots"].Select(x => (int)x).Prepend((int)end["vi"]["mainPot"]).OrderBy(x => x));
            // Terms follow player1's bet order: pot 1's remaining 1000 lost, pot 3 +30000, pot 4
            // +60000, pot 5 -1000, pot 8's 2000 +6000 and pot 7 -1000. The total is +93000.
            Assert.Equal(-1000 + 30000 + 60000 - 1000 + 6000 - 1000, (long)end["user"]["chipChange"]);
            Assert.Equal(1000, (long)end["users"].First(u => (int)u["id"] == 1002)["chipChange"]);
            Assert.Equal(1000000 + 93000, Play.Server.State.Find("player1").gold);
            Assert.Equal(500000 + 1000, Play.Server.State.Find("player2").gold);
            // TaiXiuVi is called directly to check two other rolls without running a round. 6, 6,
            // 6 wins pots 1, 3, 5 and 7, and 4, 4, 2 (sum 10) wins pots 2 and 9.
            var six = GameServer.Server.TaiXiuVi(new[] { 6, 6, 6 }.ToList());
            Assert.Equal(new[] { 1, 3, 5, 7 }, six.smallPots.Prepend(six.mainPot).OrderBy(x => x));
            var ten = GameServer.Server.TaiXiuVi(new[] { 4, 4, 2 }.ToList());
            Assert.Equal(new[] { 2, 9 }, ten.smallPots.Prepend(ten.mainPot).OrderBy(x => x));
        }

        // Slips mended at the table: the returned excess shows its toast and leaves the rest of the bet; clearing brings back
        // the chips of pots 7–9 too; the bet form reopens on the quick amounts with a working switch to the keypad.
        [Fact]
        public void ReturnedBetClearOnHighPotsAndFormReopen()
        {
            using var mod = Begin();
            using var p2 = Joined("player2");
            Enter();
            Move(mod, 0); Move(mod, 1);
            Play.WaitFor(8, "Đặt cược!");
            Play.Run("toggle chipButton1");
            Play.Run("click door9");
            Play.WaitFor(6, "txtOwnerBet: \"5.000\"");
            var door9 = Host.Find("door9").GetComponent<Door>();
            Assert.NotEmpty(door9.chipOnColumn);
            Play.Run("click clearBetBtn");
            Play.WaitFor(6, "Hủy cược thành công");
            // The chips on door9 are deactivated and also dropped from its column list, so a later
            // bet starts with an empty column.
            Assert.All(door9.chipOnColumn, c => Assert.False(c.gameObject.activeSelf));
            Assert.Empty(door9.chipOnColumn);
            Play.Run("click destroyChipButton");
            Play.Run("click door1");
            Play.WaitFor(0.2);
            Play.Run("click changeBtn");
            // Cancelling and reopening the form must show the quick amounts again (num5 is
            // visible) while still allowing the switch to the keypad.
            Play.Run("click cancelBtn");
            Play.Run("click door1");
            Play.Run("click changeBtn");
            Assert.Contains("num5 [button]", Play.Screen());
            foreach (var key in new[] { "num5", "num000", "okBtn" }) Play.Run("click " + key);
            Play.WaitFor(6, "txtOwnerBet: \"5.000\"");
            Assert.Equal(0, Bet(p2, 2, 1000));
            // player2's 1000 on pot 2 evens player1's 5000 on door1, so 4000 comes back and door1
            // keeps 1000.
            var s = Play.WaitFor(15, "Bạn bị trả lại 4.000");
            Assert.Contains("Bạn bị trả lại 4.000", s);
            Assert.Equal("1.000", Text("door1/txtOwnerBet"));
            Assert.Empty(Host.Errors);
        }

        // Entering a koin table during the result shows the dice's sum; a seat freed there is refilled with the waiting
        // player's koin, not gold.
        [Fact]
        public void EnterDuringResultAndKoinSeatRefill()
        {
            using var mod = Begin(end: 20);
            // Table 201 becomes a koin table with a 100 min bet and no buy-in. poorguy joins
            // before player2, so poorguy is the one waiting when player2's seat frees.
            lock (Play.Server.Lock) { var t = Play.Server.State.TableOf(201); t.chipType = 0; t.minBet = 100; t.buyIn = 0; }
            using var poor = Joined("poorguy");
            using var p2 = Joined("player2");
            Move(mod, 0); Move(mod, 1);
            // Dice 6, 6, 2 sum to 14. With the result state lasting 20 s, player1 enters while
            // that result is still showing.
            Dice(mod, 6, 6, 2);
            var s = Enter();
            s = Play.WaitFor(8, "Kết quả!", "result: \"14\"", "seat0 [button] \"Player Two\"");
            Assert.Contains("result: \"14\"", s);
            Assert.Equal(0, p2.Request(WarpRequestTypeCode.LEAVE_ROOM, new JObject()).result);
            s = Play.WaitFor(8, "seat0 [button] \"Poor Guy\"");
            // The refilled seat shows poorguy's koin balance, 0, not its gold.
            Assert.Equal("0", Text("seat0/coinTxt"));
            Assert.Empty(Host.Errors);
        }
    }
}
