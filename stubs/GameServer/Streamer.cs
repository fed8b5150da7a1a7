// Stand-in for the game's server: a moderator's control of its streamer's live round, the stream address.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace GameServer
{
    public partial class World
    {
        // Seconds each state of a zone's round lasts (index = state); from the data file.
        public Dictionary<string, int[]> roundSeconds = new Dictionary<string, int[]>();
    }

    public partial class Streamer
    {
        // The video addresses as the client reads them: a JSON text inside a string; a closed stream (-3) shows none.
        public string VideoConfig()
        {
            bool closed = state == -3;
            return new JObject { ["avatar"] = avatar, ["video_url_hls"] = closed ? "" : hls_url, ["video_url_rtmp"] = closed ? "" : rtmp_url }.ToString(Formatting.None);
        }
    }

    public partial class Server
    {
        Timer roundTimer;

        partial void StreamerHandlers()
        {
            On(WarpRequestTypeCode.UPDATE_STATE, ChangeState);
            On(WarpRequestTypeCode.ROOMTYPE_UPDATE_STREAM_URL, UpdateStreamUrl);
            if (roundTimer == null) roundTimer = new Timer(_ => { lock (Lock) Tick(); }, null, 200, 200);
        }

        Streamer ModeratedBy(Account a) { return a.isMod ? State.streamers.FirstOrDefault(x => x.modId == a.id) : null; }
        bool IsXocdia(Streamer st) { return State.ZoneOf(st.zoneId)?.name == "XOCDIA_LIVE"; }
        int OpeningState(Streamer st) { return IsXocdia(st) ? (int)CASINOGameState.OPENING_RESULT : (int)TaiXiuGameState.OPENING_RESULT; }
        int EndState(Streamer st) { return IsXocdia(st) ? (int)CASINOGameState.END : (int)TaiXiuGameState.END; }

        // UPDATE_STATE {stateId, red, value}: deal 0, open bets 1, result (Xóc Đĩa 3/5 + red count, Tài Xỉu 4 + three dice),
        // stop the session -2, close/reopen the stream -3/-4. Each is allowed only from the states named here.
        void ChangeState(Session s, byte type, JObject b)
        {
            var st = ModeratedBy(s.User);
            if (st == null) { s.Respond(type, (int)WarpResponseResultCode.NOT_ROOM_OWNER); return; }
            int id = (int?)b["stateId"] ?? int.MinValue;
            bool xd = IsXocdia(st), isResult = xd ? id == 3 || id == 5 : id == 4;
            List<int> result = null;
            if (isResult)
            {
                int red = (int?)b["red"] ?? -1;
                var dice = (b["value"] as JArray)?.Select(v => (int?)v ?? 0).ToList();
                if (xd && red >= 0 && red <= 4) result = Enumerable.Range(0, 4).Select(i => i < red ? 1 : 0).ToList();
                else if (!xd && dice != null && dice.Count == 3 && dice.All(d => d >= 1 && d <= 6)) result = dice;
                if (result == null) { s.Respond(type, (int)WarpResponseResultCode.BAD_REQUEST); return; }
            }
            bool allowed = isResult ? st.state == OpeningState(st)
                : id == 0 ? st.state == -1 || st.state == -2 || st.state == -4
                : id == 1 ? st.state == 0
                : id == -2 || id == -3 ? st.state <= 0 && st.state != id
                : id == -4 && st.state == -3;
            if (!allowed) { s.Respond(type, (int)WarpResponseResultCode.ROOM_STARTED); return; }
            s.Respond(type, 0);
            if (id == 0) st.result = new List<int>();
            if (result != null) { st.result = result; st.history.Add(result); }
            Move(st, isResult ? EndState(st) : id);
            if (result != null) RoundResult(st);
        }

        // ROOMTYPE_UPDATE_STREAM_URL {url, type: "hls" | "rtmp"} from the moderator: stores the address, shows it back.
        void UpdateStreamUrl(Session s, byte type, JObject b)
        {
            var st = ModeratedBy(s.User);
            string url = (string)b["url"] ?? "", kind = (string)b["type"];
            if (st == null) { s.Respond(type, (int)WarpResponseResultCode.NOT_ROOM_OWNER); return; }
            if (url == "" || (kind != "hls" && kind != "rtmp")) { s.Respond(type, (int)WarpResponseResultCode.BAD_REQUEST); return; }
            if (kind == "hls") st.hls_url = url; else st.rtmp_url = url;
            s.Respond(type, 0);
            NotifyModerator(st);
        }

        // The round enters a state: its countdown starts from the zone's seconds for it; tables and moderator are told.
        void Move(Streamer st, int state)
        {
            st.state = state;
            st.stateSince = DateTime.Now;
            st.timeCountDown = Seconds(st, state);
            if (state == (int)TaiXiuGameState.SELL_POT && !IsXocdia(st)) EvenTaiXiu(st);
            BroadcastState(st);
        }

        int Seconds(Streamer st, int state)
        {
            State.roundSeconds.TryGetValue(State.ZoneOf(st.zoneId)?.name ?? "", out var secs);
            return secs != null && state >= 0 && state < secs.Length ? secs[state] : 0;
        }

        // Each tick: countdowns from the time each state was entered; the timed states (bets, pots, end, settling) move on
        // by themselves; deal and the opening wait for the moderator.
        void Tick()
        {
            foreach (var st in State.streamers.Where(x => x.state >= 0))
            {
                int left = Seconds(st, st.state) - (int)(DateTime.Now - st.stateSince).TotalSeconds;
                st.timeCountDown = Math.Max(0, left);
                if (left > 0 || st.state == 0 || st.state == OpeningState(st)) continue;
                int last = IsXocdia(st) ? (int)CASINOGameState.CALCULATE : (int)TaiXiuGameState.CALCULATE;
                Move(st, st.state == last ? -1 : st.state + 1);
            }
        }

        void BroadcastState(Streamer st)
        {
            foreach (var t in State.tables.Where(x => x.streamerId == st.id))
            {
                var room = ToRoomInfo(t);
                if (room.ownerUser == null) room.ownerUser = new UserData();
                if (st.result.Count > 0)
                    room.vi = IsXocdia(st) ? new CasinoVi { face = st.result, point = st.result.Sum() } : new CasinoVi { faces = st.result, point = st.result.Sum() };
                NotifyTable(t, (int)NotifyTypeGameString.NOTIFY_ROOM_STATE_CHANGED, JsonUtility.ToJson(new CasinoTurnData { room = room }));
            }
            NotifyModerator(st);
        }

        // STREAMER_REQUEST.CHANGE_URL_VIDEO to the moderator: roomType.state, timeCountDown and roomType.roomType.config.
        void NotifyModerator(Streamer st)
        {
            var mod = State.Find(st.modId);
            if (mod == null) return;
            var rt = new JObject { ["id"] = st.id, ["name"] = st.name, ["config"] = st.VideoConfig() };
            var json = new JObject { ["roomType"] = new JObject { ["state"] = st.state, ["timeCountDown"] = st.timeCountDown, ["roomType"] = rt } };
            NotifyUser(mod, (int)STREAMER_REQUEST.CHANGE_URL_VIDEO, json.ToString(Formatting.None));
        }
    }
}
