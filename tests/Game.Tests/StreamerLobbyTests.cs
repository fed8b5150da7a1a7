/*
 * Drives the moderator's streamer lobby through the UI while RawClient users stand in for a seated
 * player or extra moderators. EnterStreamer shortens every round timing and opens a streamer's
 * control screen. Seated puts player1 at a table over the socket, and StateSeen reads the
 * room-state notifications that player receives. The UI tests follow one round from deal to result
 * and stop. The last test drives the server's state rules purely over sockets: who may move a
 * round, in which order, and which results are accepted.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    // The moderator's lobby (List_game_portable_streamer) and the live round it moves, seen by a seated player.
    public class StreamerLobbyTests
    {
        // Logs the moderator in, enters the lobby cell at index (0 Tài Xỉu, 1 Xóc Đĩa) and its first streamer.
        static string EnterStreamer(string mod, int lobby)
        {
            Play.Start();
            // Every game's state durations are cut to 2 s for the first state and 1 s for the
            // rest, so rounds move within a test's waits. The server lock is held because the
            // server's own code reads these arrays.
            lock (Play.Server.Lock) foreach (var k in Play.Server.State.roundSeconds.Keys.ToList()) Play.Server.State.roundSeconds[k] = new[] { 2, 1, 1, 1, 1, 1, 1 };
            Play.Login(mod, "mod12345", "List_game_portable_streamer");
            Play.WaitFor(10, "lobbyCell(Clone)");
            Host.Find("lobbyContent").transform.GetChild(lobby).GetComponent<Button>().onClick.Invoke();
            Play.WaitFor(10, "streamerCell(Clone)");
            Play.Run("click streamerCell(Clone)");
            // The streamer screen counts as open only once it reaches the waiting state and shows
            // the deal button. The returned screen text is what the tests assert on.
            return Play.WaitFor(10, "stateName: \"Chờ ván mới\"", "btnCallDealState");
        }

        static RawClient Seated(int streamer, int room)
        {
            var p = new RawClient("player1", "abc12345");
            // The join must succeed (result 0). Otherwise the test fails here rather than later,
            // while it waits for notifications that would never come.
            Assert.Equal(0, p.Request(WarpRequestTypeCode.JOIN_ROOM, new JObject { ["streamer_id"] = streamer, ["room_id"] = room, ["type"] = 1 }).result);
            return p;
        }

        // The room of the first state-change notification the client got with that state.
        static JObject StateSeen(RawClient c, int state, double seconds = 10)
        {
            var clock = Stopwatch.StartNew();
            while (clock.Elapsed.TotalSeconds < seconds)
            {
                lock (c.Frames)
                {
                    // Frames is scanned from its start, so the earliest notification with that
                    // state wins, including one that arrived before the call. A default tuple has
                    // a null body, which is how a miss is told apart from a match.
                    var f = c.Frames.FirstOrDefault(x => x.notify && x.type == (int)NotifyTypeGameString.NOTIFY_ROOM_STATE_CHANGED && (int)x.body["room"]["state"] == state);
                    if (f.body != null) return (JObject)f.body["room"];
                }
                Thread.Sleep(10);
            }
            throw new TimeoutException("state " + state);
        }

        [Fact]
        public void M1_ModeratorLobbyShowsOwnStreamerControlsAndBackStepsOneLevel()
        {
            string screen = EnterStreamer("modxocdia", 1);
            Assert.Contains("stateDuration", screen);
            Assert.Contains("btnInsertLinkStream", screen);
            // Moderator screens have stream and timing controls but no quick-play button.
            Assert.DoesNotContain("btnQuickPlay", screen);
            Play.Run("click btnChip");
            screen = Play.WaitFor(2, "Vui lòng vào chơi game");
            // The chip button gives exactly one message line, not a stacked duplicate.
            Assert.Single(screen.Split('\n'), l => l.Contains("Vui lòng vào chơi game"));
            Play.Run("click Close");
            Play.Run("click btnBack");
            screen = Play.WaitFor(3, "\"Linh\"");
            Assert.Contains("streamerCell(Clone) [button] \"Linh\"", screen);
            // Back goes one level, to the streamer list, instead of asking whether to quit.
            Assert.DoesNotContain("Bạn muốn thoát không?", screen);
            Assert.DoesNotContain("btnCallDealState", screen);
            Assert.Empty(Host.Errors);
        }

        [Fact]
        public void M2_XocdiaRoundDealBetResultAfterConfirmThenStop()
        {
            EnterStreamer("modxocdia", 1);
            using var player = Seated(1, 101);
            Play.Run("click btnCallDealState");
            Play.WaitFor(5, "stateName: \"Xóc đĩa\"");
            // In the deal state the room has no owning user, so ownerUser id is 0.
            Assert.Equal(0, (int)StateSeen(player, 0)["ownerUser"]["id"]);
            Play.WaitFor(5, "btnOpenBet");
            Play.Run("click btnOpenBet");
            Play.WaitFor(10, "cb3Up");
            Play.Run("toggle cb3Up");
            // Toggling cb3Up both picks the result and plays its sound clip.
            Assert.Contains("bado", SoundManager.instance.audioSource.played);
            Play.Run("click btnSendXocDiaResult");
            Play.WaitFor(3, "Bạn chắc chắn chọn 3 đỏ không?");
            // The confirmation dialog is still open, so the server is still in state 4, waiting
            // for the result.
            Assert.Equal(4, Play.Server.State.StreamerOf(1).state);
            // The result's state is held until it is seen (the client reads the socket once a second), then let go.
            lock (Play.Server.Lock) Play.Server.State.roundSeconds["XOCDIA_LIVE"][5] = 600;
            Play.Run("click Có");
            Assert.Contains("stateName: \"Gửi kết quả\"", Play.WaitFor(5, "Gửi kết quả"));
            // Three 1s and a 0 in the face array is the three-red pick made by cb3Up. The server's
            // history holds the same array as its last entry.
            Assert.Equal(new[] { 1, 1, 1, 0 }, StateSeen(player, 5)["vi"]["face"].Select(x => (int)x));
            Assert.Equal(new[] { 1, 1, 1, 0 }, Play.Server.State.StreamerOf(1).history.Last());
            lock (Play.Server.Lock) Play.Server.State.roundSeconds["XOCDIA_LIVE"][5] = 0;
            Play.WaitFor(10, "Chờ ván mới");
            Play.Run("click stopSession");
            Assert.Contains("stateName: \"Dừng phiên\"", Play.WaitFor(5, "Dừng phiên"));
            // After the stop, the seated player gets the -2 state notification.
            StateSeen(player, -2);
            Assert.Empty(Host.Errors);
        }

        [Fact]
        public void M3_TaixiuRoundSendsThreeDiceAfterConfirm()
        {
            EnterStreamer("modtaixiu", 0);
            using var player = Seated(2, 201);
            Play.Run("click btnCallDealState");
            Play.WaitFor(6, "btnOpenBet");
            Play.Run("click btnOpenBet");
            Play.WaitFor(10, "Q1_1");
            // The three Q buttons pick dice 2, 5 and 6, then the send button asks for
            // confirmation.
            foreach (var b in new[] { "Q1_2", "Q2_5", "Q3_6", "btnSendTaiXiuResult" }) Play.Run("click " + b);
            Play.WaitFor(3, "Bạn chắc chắn chọn 2-5-6 không?");
            lock (Play.Server.Lock) Play.Server.State.roundSeconds["TAIXIU_LIVE"][4] = 600;   // held until it is seen
            Play.Run("click Có");
            Assert.Contains("stateName: \"Mở bát\"", Play.WaitFor(5, "Mở bát"));
            var room = StateSeen(player, 4);
            Assert.Equal(new[] { 2, 5, 6 }, room["vi"]["faces"].Select(x => (int)x));
            // The point is the dice sum: 2 + 5 + 6 = 13.
            Assert.Equal(13, (int)room["vi"]["point"]);
            Assert.Empty(Host.Errors);
        }

        [Fact]
        public void M4_StreamLinkFormSetsAddressThenClosesAndReopens()
        {
            EnterStreamer("modtaixiu", 0);
            Play.Run("click btnInsertLinkStream");
            Play.WaitFor(2, "btnSendLink");
            // Selecting type option 1 happens only for the first link. The second send reuses
            // whatever the form still holds.
            Play.Run("type link rtmp://127.0.0.1/live/mai");
            Play.Run("select linkTypeOptions 1");
            Play.Run("click btnSendLink");
            Assert.Contains("showLinkStream: \"rtmp://127.0.0.1/live/mai\"", Play.WaitFor(5, "showLinkStream"));
            // A second link within the first one's 10 s timeout goes through too (its reply stops the timer).
            Play.Run("click btnInsertLinkStream");
            Play.WaitFor(2, "btnSendLink");
            Play.Run("type link rtmp://127.0.0.1/live/mai2");
            Play.Run("click btnSendLink");
            Assert.Contains("showLinkStream: \"rtmp://127.0.0.1/live/mai2\"", Play.WaitFor(5, "live/mai2"));
            // The server stores only the latest address.
            Assert.Equal("rtmp://127.0.0.1/live/mai2", Play.Server.State.StreamerOf(2).rtmp_url);
            Play.Run("click btnInsertLinkStream");
            Play.WaitFor(2, "btnSendLink");
            // The values -3 and -4 are sent as the link text. After -3 the screen shows no
            // address, and after -4 the stored mai2 address is shown again.
            Play.Run("type link -3");
            Play.Run("click btnSendLink");
            string screen = Play.WaitFor(5, "Đóng stream");
            Assert.DoesNotContain("live/mai", screen);
            Play.Run("click btnInsertLinkStream");
            Play.WaitFor(2, "btnSendLink");
            Play.Run("type link -4");
            Play.Run("click btnSendLink");
            Assert.Contains("showLinkStream: \"rtmp://127.0.0.1/live/mai2\"", Play.WaitFor(5, "Mở lại stream"));
        }

        [Fact]
        public void RoundRulesRefuseNonModeratorsAndMovesOutOfTurn()
        {
            Play.Start();
            // Only the Xóc Đĩa timings are shortened here, to 1 s for every state.
            lock (Play.Server.Lock) Play.Server.State.roundSeconds["XOCDIA_LIVE"] = new[] { 1, 1, 1, 1, 1, 1, 1 };
            using var player = Seated(1, 101);
            using var mod = new RawClient("modxocdia", "mod12345");
            using var tx = new RawClient("modtaixiu", "mod12345");
            // Local helper that sends a state move and returns only the result code.
            int Send(RawClient c, JObject b) => c.Request(WarpRequestTypeCode.UPDATE_STATE, b).result;
            // A seated player is refused both a state move and a stream address, because it does
            // not own the round.
            Assert.Equal((int)WarpResponseResultCode.NOT_ROOM_OWNER, Send(player, new JObject { ["stateId"] = 0 }));
            Assert.Equal((int)WarpResponseResultCode.NOT_ROOM_OWNER, player.Request(WarpRequestTypeCode.ROOMTYPE_UPDATE_STREAM_URL, new JObject { ["url"] = "x", ["type"] = "hls" }).result);
            // The moderator is refused a stream address with type "flv", while "hls" got past the
            // ownership check above.
            Assert.Equal((int)WarpResponseResultCode.BAD_REQUEST, mod.Request(WarpRequestTypeCode.ROOMTYPE_UPDATE_STREAM_URL, new JObject { ["url"] = "x", ["type"] = "flv" }).result);
            // Before the deal, states 1, 5 and -4 are out of turn and are refused as ROOM_STARTED.
            // A red count of 5 is refused as BAD_REQUEST regardless, and so is a die of 7 from the
            // Tài Xỉu moderator.
            Assert.Equal((int)WarpResponseResultCode.ROOM_STARTED, Send(mod, new JObject { ["stateId"] = 1 }));
            Assert.Equal((int)WarpResponseResultCode.ROOM_STARTED, Send(mod, new JObject { ["stateId"] = 5, ["red"] = 2 }));
            Assert.Equal((int)WarpResponseResultCode.ROOM_STARTED, Send(mod, new JObject { ["stateId"] = -4 }));
            Assert.Equal((int)WarpResponseResultCode.BAD_REQUEST, Send(mod, new JObject { ["stateId"] = 5, ["red"] = 5 }));
            Assert.Equal((int)WarpResponseResultCode.BAD_REQUEST, Send(tx, new JObject { ["stateId"] = 4, ["value"] = new JArray(1, 2, 7) }));
            // The deal is accepted once and refused when repeated. Betting is accepted after it,
            // and the stop (-2) is refused mid-round.
            Assert.Equal(0, Send(mod, new JObject { ["stateId"] = 0 }));
            Assert.Equal((int)WarpResponseResultCode.ROOM_STARTED, Send(mod, new JObject { ["stateId"] = 0 }));
            Assert.Equal(0, Send(mod, new JObject { ["stateId"] = 1 }));
            Assert.Equal((int)WarpResponseResultCode.ROOM_STARTED, Send(mod, new JObject { ["stateId"] = -2 }));
            // Bets, pots and buying run out by themselves; the opening waits for the moderator's result.
            Assert.Equal(1, (int)StateSeen(player, 4)["timeCountDown"]);
            var clock = Stopwatch.StartNew();
            while (Play.Server.State.StreamerOf(1).timeCountDown > 0 && clock.Elapsed.TotalSeconds < 10) Thread.Sleep(50);
            Thread.Sleep(500);
            Assert.Equal(4, Play.Server.State.StreamerOf(1).state);
            Assert.Equal(0, Play.Server.State.StreamerOf(1).timeCountDown);
            // Sending stateId 3 with red 0 at the opening is accepted and produces the all-white
            // result (four 0s) in state 5. State -1 follows it.
            Assert.Equal(0, Send(mod, new JObject { ["stateId"] = 3, ["red"] = 0 }));
            Assert.Equal(new[] { 0, 0, 0, 0 }, StateSeen(player, 5)["vi"]["face"].Select(x => (int)x));
            StateSeen(player, -1);
        }
    }
}
