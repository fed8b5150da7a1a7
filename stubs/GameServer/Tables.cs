// Stand-in for the game's server: the table requests of the live tables (room info, the game actions sent as UPDATE_PEERS,
// leave, kick, room chat) and the Xóc Đĩa settlement of a round.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace GameServer
{
    public partial class Table
    {
        public long ownerBuyIn;   // the dealer's stake on the table, a reserved part of its balance
        [JsonIgnore] public int nextOwnerId;
        [JsonIgnore] public long nextBuyIn;
        [JsonIgnore] public bool ownerStops;
        // Sold doors (pot -> amount left to buy), the dealer's offers on a main door (pot -> amount left to eat),
        // and the players who bought a door (counterparty of its bettors) or ate an offer (counterparty of the dealer).
        [JsonIgnore] public Dictionary<int, long> selling = new Dictionary<int, long>(), offers = new Dictionary<int, long>();
        [JsonIgnore] public List<Bet> buys = new List<Bet>(), eats = new List<Bet>();
    }

    public partial class World
    {
        public Dictionary<int, long> xocdiaPayout = new Dictionary<int, long>();   // door -> winnings per unit staked
    }

    public partial class Server
    {
        partial void XocdiaHandlers()
        {
            On(WarpRequestTypeCode.GET_ROOM_INFO, RoomInfoOf);
            On(WarpRequestTypeCode.UPDATE_PEERS, Peers);
            On(WarpRequestTypeCode.LEAVE_ROOM, Leave);
            On(WarpRequestTypeCode.CHAT, (s, type, b) =>
            {
                var t = State.TableOf(s.User);
                string text = (string)b["message"];
                // The chat notification is the only answer: the client's timer just paces its sends.
                if (t != null && !string.IsNullOrEmpty(text))
                    NotifyTable(t, (int)NotifyTypeGameString.CHAT, JsonUtility.ToJson(new RootChatData { userId = s.User.id, message = text, userName = s.User.displayName }));
            });
        }

        partial void SettleTaiXiu(Table t, Streamer st);

        // A dealer keeps at least this much on the table (the create-table rule).
        long MinBuyIn(Table t) { return (long)State.createTableConfig.minMultipleMinBetBuyIn * t.minBet; }

        bool IsXocdia(Table t) { var st = State.StreamerOf(t.streamerId); return st != null && IsXocdia(st); }
        long Staked(Table t, int userId) { return t.bets.Concat(t.buys).Concat(t.eats).Where(x => x.userId == userId).Sum(x => x.amount); }

        // A dealer's seat shows its buy-in on the table.
        public UserData ToOwner(Table t, Account a)
        {
            var u = ToUser(a);
            if (t.chipType == GameConstants.CHIP_TYPE_GOLD) u.buyinGold = t.ownerBuyIn; else u.buyinKoin = t.ownerBuyIn;
            return u;
        }

        // A player as the table shows it: balance, what is still free of the round's stakes, and its bets per door.
        UserData Player(Table t, Account a)
        {
            var u = t.ownerId == a.id ? ToOwner(t, a) : ToUser(a);
            u.avaiableAmount = Balance(a, t.chipType) - Staked(t, a.id);
            u.properties = BetsOf(t, a.id);
            return u;
        }

        static Properties BetsOf(Table t, int userId)
        {
            var p = new Properties();
            var f = typeof(Properties);
            foreach (var g in t.bets.Where(x => x.userId == userId).GroupBy(x => x.pot))
                f.GetField("pot_bet_" + g.Key)?.SetValue(p, (int)g.Sum(x => x.amount));
            p.pot_buy_1 = t.selling.GetValueOrDefault(1); p.pot_buy_2 = t.selling.GetValueOrDefault(2);
            p.pot_eat_1 = t.offers.GetValueOrDefault(1); p.pot_eat_2 = t.offers.GetValueOrDefault(2);
            return p;
        }

        // The four coins as faces (1 = red) from the round's result: the faces themselves or the red count.
        static List<int> Faces(List<int> result)
        {
            if (result.Count != 1) return result.ToList();
            return Enumerable.Range(0, 4).Select(i => i < result[0] ? 1 : 0).ToList();
        }

        // Chẵn (1) or lẻ (2) from the red count; the sấp door of that count: 0 → 3, 4 → 4, 1 → 5, 3 → 6, 2 → none (7).
        public static int[] Doors(int red) { return new[] { red % 2 == 0 ? GameConstants.CHAN : GameConstants.LE, new[] { 3, 5, 7, 6, 4 }[red] }; }

        void RoomInfoOf(Session s, byte type, JObject b)
        {
            var t = State.TableOf((int?)b["room_id"] ?? 0);
            if (t == null || !t.players.Contains(s.User.id)) { s.Respond(type, (int)WarpResponseResultCode.NOT_IN_THE_ROOM); return; }
            var st = State.StreamerOf(t.streamerId);
            var turn = new CasinoTurnData { room = ToRoomInfo(t), user = Player(t, s.User), history = st.history.Select(h => IsXocdia(t) ? new CasinoVi { face = Faces(h) } : TaiXiuVi(h)).ToList() };
            if (st.result.Count > 0) turn.room.vi = IsXocdia(t) ? new CasinoVi { face = Faces(st.result) } : TaiXiuVi(st.result);
            var json = JObject.Parse(JsonUtility.ToJson(turn));
            // The stream address rides in the room type's config, a JSON text.
            json["room"]["roomType"] = new JObject { ["roomType"] = new JObject { ["config"] = new JObject { ["video_url_rtmp"] = st.rtmp_url }.ToString(Formatting.None) } };
            s.Respond(type, 0, json.ToString(Formatting.None));
        }

        void Fail(Session s, byte type, WarpResponseResultCode code, int reason = 0, string desc = "")
        {
            s.Respond(type, (int)code, JsonUtility.ToJson(new BadData { type = reason, desc = desc }));
        }

        static string Json(object o) { return JObject.FromObject(o).ToString(Formatting.None); }

        void Peers(Session s, byte type, JObject b)
        {
            var a = s.User;
            var t = State.TableOf(a);
            int peer = (int?)b["type"] ?? 0, pot = (int?)b["pot"] ?? 0;
            long value = (long?)b["value"] ?? 0;
            if (t == null) { Fail(s, type, WarpResponseResultCode.NOT_IN_THE_ROOM); return; }
            int state = State.StreamerOf(t.streamerId).state;
            bool owner = t.ownerId == a.id, xocdia = IsXocdia(t);
            switch (peer)
            {
                case (int)GameRequestTypesCode_XOCDIA.USER_SET_BET:
                    if (state != (int)CASINOGameState.BET) { Fail(s, type, WarpResponseResultCode.CASINO_GAME_NO_MORE_BET); return; }
                    if (owner || pot < 1 || pot > (xocdia ? 6 : 9) || (xocdia && t.ownerId == 0 && pot > 2) || value <= 0)
                    { Fail(s, type, WarpResponseResultCode.BAD_REQUEST, 0, "cửa không hợp lệ"); return; }
                    if (value > Balance(a, t.chipType) - Staked(t, a.id))
                    { Fail(s, type, WarpResponseResultCode.INVALID_CHIP_MIN_BET, (int)GameResponseResultsCode.CASINO_CANNOT_SET_BET_AS_ROOM_STARTED); return; }
                    if (t.maxBet > 0 && t.bets.Where(x => x.userId == a.id).Sum(x => x.amount) + value > t.maxBet)
                    { Fail(s, type, WarpResponseResultCode.CASINO_INVALID_CHIP_MAX_BET); return; }
                    t.bets.Add(new Bet { userId = a.id, pot = pot, amount = value });
                    if (xocdia && t.ownerId != 0 && Exposure(t) > t.ownerBuyIn)
                    {
                        t.bets.RemoveAt(t.bets.Count - 1);
                        Fail(s, type, WarpResponseResultCode.OWNER_NOT_ENOUGH_CHIP, (int)GameResponseResultsCode.CANNOT_SET_BET_AS_BANKER_NOT_ENOUGH_CHIP);
                        return;
                    }
                    s.Respond(type, 0, Json(new { type = peer }));
                    NotifyTable(t, (int)GameRequestTypeCode.NOTIFY_USER_SET_BET, JsonUtility.ToJson(new CasinoTurnData { user = Player(t, a), bet = (int)value, pot = pot, room = ToRoomInfo(t) }));
                    return;
                case (int)GameRequestTypesCode_XOCDIA.USER_CLEAR_BET:
                    if (state != (int)CASINOGameState.BET) { Fail(s, type, WarpResponseResultCode.CASINO_GAME_NO_MORE_BET); return; }
                    var old = BetsOf(t, a.id);
                    t.bets.RemoveAll(x => x.userId == a.id);
                    s.Respond(type, 0, Json(new { type = peer }));
                    var cleared = Player(t, a);
                    cleared.oldProperties = old;
                    // Every door is listed, so the emptied ones show 0 again.
                    var room = ToRoomInfo(t);
                    room.slots = Enumerable.Range(1, xocdia ? 6 : 9).Select(p => new Slot { pot = p, bet = (int)t.bets.Where(x => x.pot == p).Sum(x => x.amount) }).ToList();
                    NotifyTable(t, (int)GameRequestTypeCode.NOTIFY_USER_CLEAR_BET, JsonUtility.ToJson(new CasinoTurnData { user = cleared, room = room }));
                    return;
                case (int)WarpRequestTypeCode.GET_PLAYERS_IN_ROOM:
                    s.Respond(type, 0, JsonUtility.ToJson(new UpdatePeerData { type = peer, users = t.players.Select(State.Find).Where(x => x != null).Select(x => Player(t, x)).ToList() }));
                    return;
            }
            if (!xocdia) { Fail(s, type, WarpResponseResultCode.BAD_REQUEST, 0, "không hỗ trợ"); return; }
            long minBuyIn = MinBuyIn(t);
            switch (peer)
            {
                case (int)WarpPeerTypeCode.UPDATE_SHOULD_PLAY:
                    bool play = (bool?)b["shouldPlay"] ?? false;
                    var turn = new CasinoTurnData { type = peer, targetOwner = new UserData(), room = ToRoomInfo(t) };
                    if (owner) t.ownerStops = !play;
                    else if (play && t.ownerId == 0 && t.nextOwnerId == 0 && value > minBuyIn && value <= Balance(a, t.chipType) - Staked(t, a.id))
                    { t.nextOwnerId = a.id; t.nextBuyIn = value; turn.targetOwner = ToUser(a); }
                    else if (!play && t.nextOwnerId == a.id) t.nextOwnerId = 0;
                    else { Fail(s, type, WarpResponseResultCode.COULD_NOT_UPDATE_PEER); return; }
                    turn.room.shouldPlay = play;
                    s.Respond(type, 0, JsonUtility.ToJson(turn));
                    NotifyTable(t, (int)NotifyTypeGameString.NOTIFY_OWNER_SHOULD_PLAY, JsonUtility.ToJson(turn));
                    return;
                case (int)WarpPeerTypeCode.UPDATE_BUY_IN:
                    long buyIn = t.ownerBuyIn + value;
                    if (!owner || buyIn < minBuyIn || buyIn > Balance(a, t.chipType) || buyIn < Exposure(t)) { Fail(s, type, WarpResponseResultCode.COULD_NOT_UPDATE_PEER); return; }
                    t.ownerBuyIn = buyIn;
                    var ownerJson = JObject.Parse(JsonUtility.ToJson(ToOwner(t, a)));
                    s.Respond(type, 0, new JObject { ["type"] = peer, ["owner"] = ownerJson }.ToString(Formatting.None));
                    return;
            }
            if (state != (int)CASINOGameState.CELL_POT && !(state == (int)CASINOGameState.BUY_POT && (peer == (int)WarpPeerTypeCode.USER_BUY_POT || peer == (int)WarpPeerTypeCode.USER_EAT_BET)))
            { Fail(s, type, WarpResponseResultCode.COULD_NOT_UPDATE_PEER, 0, "sai trạng thái"); return; }
            long onPot = t.bets.Where(x => x.pot == pot).Sum(x => x.amount);
            switch (peer)
            {
                case (int)WarpPeerTypeCode.OWNER_RETURN_POT:
                    if (!owner || onPot == 0) break;
                    var back = t.bets.Where(x => x.pot == pot).GroupBy(x => x.userId).Select(g => new { userId = g.Key, amount = g.Sum(x => x.amount) }).ToList();
                    t.bets.RemoveAll(x => x.pot == pot);
                    s.Respond(type, 0, Json(new { type = peer, pot, value = onPot }));
                    NotifyTable(t, (int)NotifyTypeGameString.NOTIFY_ROOM_NOTIFY_RETURN_BET, Json(new { type = peer, pot, value = onPot, data = back }));
                    return;
                case (int)WarpPeerTypeCode.OWNER_SELL_POT:
                    if (!owner || pot < 1 || pot > 2 || onPot == 0 || t.selling.ContainsKey(pot)) break;
                    t.selling[pot] = onPot;
                    s.Respond(type, 0, Json(new { type = peer, pot, value = onPot }));
                    NotifyTable(t, (int)NotifyTypeGameString.NOTIFY_ROOM_NOTIFY_SELL_POT, Json(new { pot, value = onPot }));
                    return;
                case (int)WarpPeerTypeCode.OWNER_BET_POT:
                    if (!owner || pot < 1 || pot > 2 || value < t.minBet) break;
                    t.offers[pot] = t.offers.GetValueOrDefault(pot) + value;
                    if (Exposure(t) > t.ownerBuyIn) { t.offers[pot] -= value; Fail(s, type, WarpResponseResultCode.OWNER_NOT_ENOUGH_CHIP); return; }
                    s.Respond(type, 0, Json(new { type = peer, pot, value }));
                    NotifyTable(t, (int)NotifyTypeGameString.NOTIFY_OWNER_BET_POT, Json(new { totalValue = t.offers[pot], value, pot, id = a.id }));
                    return;
                case (int)WarpPeerTypeCode.USER_BUY_POT:
                case (int)WarpPeerTypeCode.USER_EAT_BET:
                    var left = peer == (int)WarpPeerTypeCode.USER_BUY_POT ? t.selling : t.offers;
                    if (owner || value <= 0 || value > left.GetValueOrDefault(pot) || value > Balance(a, t.chipType) - Staked(t, a.id)) break;
                    left[pot] -= value;
                    (peer == (int)WarpPeerTypeCode.USER_BUY_POT ? t.buys : t.eats).Add(new Bet { userId = a.id, pot = pot, amount = value });
                    s.Respond(type, 0, Json(new { type = peer, pot, value }));
                    NotifyTable(t, (int)(peer == (int)WarpPeerTypeCode.USER_BUY_POT ? NotifyTypeGameString.NOTIFY_USER_BUY_POT : NotifyTypeGameString.NOTIFY_USER_EAT_POT), Json(new { pot, userId = a.id, value }));
                    return;
            }
            Fail(s, type, WarpResponseResultCode.BAD_REQUEST, 0, "không hợp lệ");
        }

        // What each player wins or loses on a red count, the dealer taking the other side of every stake it holds.
        Dictionary<int, long> Outcome(Table t, int red)
        {
            var win = Doors(red);
            var net = new Dictionary<int, long>();
            void Add(int id, long v) { net[id] = net.GetValueOrDefault(id) + v; }
            foreach (var x in t.bets) Add(x.userId, win.Contains(x.pot) ? x.amount * State.xocdiaPayout.GetValueOrDefault(x.pot, 1) : -x.amount);
            // Buying a door takes its bettors' side against them; eating an offer takes the dealer's bet against it.
            foreach (var x in t.buys.Concat(t.eats)) Add(x.userId, win.Contains(x.pot) ? -x.amount : x.amount);
            if (t.ownerId != 0) Add(t.ownerId, -net.Where(kv => kv.Key != t.ownerId).Sum(kv => kv.Value));
            return net;
        }

        // The most the dealer can lose on any red count, counting what is still offered as if eaten.
        long Exposure(Table t)
        {
            return Enumerable.Range(0, 5).Max(r => -Outcome(t, r).GetValueOrDefault(t.ownerId) + t.offers.Sum(o => Doors(r).Contains(o.Key) ? 0 : o.Value));
        }

        partial void OnRoundResult(Streamer st)
        {
            foreach (var t in State.tables.Where(x => x.streamerId == st.id).ToList())
            {
                if (IsXocdia(t)) SettleXocdia(t, st);
                else SettleTaiXiu(t, st);
            }
        }

        void SettleXocdia(Table t, Streamer st)
        {
            var faces = Faces(st.result);
            int red = faces.Count(x => x > 0);
            var win = Doors(red);
            // With no dealer the house evens the two main doors first: the excess of the heavier one goes back.
            if (t.ownerId == 0) EvenDoors(t);
            var net = Outcome(t, red);
            var bets = t.players.ToDictionary(id => id, id => BetsOf(t, id));
            var users = new List<UserData>();
            foreach (var kv in net)
            {
                var a = State.Find(kv.Key);
                if (a == null || kv.Value == 0) continue;
                if (t.chipType == GameConstants.CHIP_TYPE_GOLD) a.gold += kv.Value; else a.koin += kv.Value;
                if (a.id == t.ownerId) t.ownerBuyIn += kv.Value;
                State.Record(a, ConfigGetHistory.endMatch.ToString(), kv.Value, t.chipType, "Xóc Đĩa bàn " + t.id + ": " + red + " đỏ", "XOCDIA");
            }
            long Paid(int pot) { return t.bets.Where(x => x.pot == pot).Sum(x => x.amount * State.xocdiaPayout.GetValueOrDefault(pot, 1)); }
            var vi = new CasinoVi { face = faces, mainPot = win[0], smallPot = win[1] };
            int mainPaid = (int)Paid(win[0]), smallPaid = (int)Paid(win[1]);
            t.bets.Clear(); t.buys.Clear(); t.eats.Clear(); t.selling.Clear(); t.offers.Clear();
            // The dealer who asked to stop, or can no longer cover a round, leaves the seat (the round's users still show its
            // buy-in); a registered player takes it.
            var left = t.ownerId != 0 && (t.ownerStops || t.ownerBuyIn < MinBuyIn(t)) ? ToOwner(t, State.Find(t.ownerId)) : null;
            if (left != null) { t.ownerId = 0; t.ownerBuyIn = 0; }
            t.ownerStops = false;
            if (t.ownerId == 0 && t.nextOwnerId != 0 && t.players.Contains(t.nextOwnerId)) { t.ownerId = t.nextOwnerId; t.ownerBuyIn = t.nextBuyIn; }
            t.nextOwnerId = 0;
            foreach (var id in t.players)
            {
                var a = State.Find(id);
                if (a == null) continue;
                var u = Player(t, a);
                if (id == left?.id) { u.buyinGold = left.buyinGold; u.buyinKoin = left.buyinKoin; }
                u.chipChange = net.GetValueOrDefault(id);
                users.Add(u);
            }
            foreach (var s in sessions.Where(x => x.User != null && t.players.Contains(x.User.id)))
            {
                var me = users.First(u => u.id == s.User.id);
                var turn = new CasinoTurnData { vi = vi, mainPot = mainPaid, smallPot = smallPaid, users = users, room = ToRoomInfo(t), user = Clone(me) };
                turn.user.properties = bets.GetValueOrDefault(me.id) ?? new Properties();
                s.Notify((int)WarpNotifyTypeCode.END_MATCH, JsonUtility.ToJson(turn));
            }
        }

        static UserData Clone(UserData u) { return JsonUtility.FromJson<UserData>(JsonUtility.ToJson(u)); }

        // Each bettor of the heavier main door gets back its share of the excess (the last bets first).
        void EvenDoors(Table t)
        {
            long excess = t.bets.Where(x => x.pot == 1).Sum(x => x.amount) - t.bets.Where(x => x.pot == 2).Sum(x => x.amount);
            int pot = excess > 0 ? 1 : 2;
            excess = Math.Abs(excess);
            if (excess == 0) return;
            var back = new Dictionary<int, long>();
            for (int i = t.bets.Count - 1; i >= 0 && excess > 0; i--)
            {
                var x = t.bets[i];
                if (x.pot != pot) continue;
                long r = Math.Min(excess, x.amount);
                x.amount -= r; excess -= r;
                back[x.userId] = back.GetValueOrDefault(x.userId) + r;
            }
            t.bets.RemoveAll(x => x.amount == 0);
            NotifyTable(t, (int)NotifyTypeGameString.NOTIFY_ROOM_NOTIFY_RETURN_BET,
                Json(new { pot, value = t.bets.Where(x => x.pot == pot).Sum(x => x.amount), data = back.Select(kv => new { userId = kv.Key, amount = kv.Value }) }));
        }

        void Leave(Session s, byte type, JObject b)
        {
            var a = s.User;
            var t = State.TableOf(a);
            if (t == null) { s.Respond(type, (int)WarpResponseResultCode.NOT_IN_THE_ROOM); return; }
            int state = State.StreamerOf(t.streamerId).state;
            // Stakes in the round, or a dealer holding other players' bets, keep the user at the table until it ends.
            if (Staked(t, a.id) > 0 || (t.ownerId == a.id && t.bets.Count > 0 && state > (int)CASINOGameState.DEAL))
            { s.Respond(type, (int)WarpResponseResultCode.ROOM_STARTED); return; }
            RemovePlayer(t, a);
            s.Respond(type, 0);
            NotifyTable(t, (int)WarpNotifyTypeCode.LEAVE_ROOM, Json(new { userId = a.id }));
        }

        void RemovePlayer(Table t, Account a)
        {
            t.players.Remove(a.id);
            t.bets.RemoveAll(x => x.userId == a.id);
            if (t.nextOwnerId == a.id) t.nextOwnerId = 0;
            if (t.ownerId == a.id) { t.ownerId = 0; t.ownerBuyIn = 0; }
            a.currentRoomId = 0;
        }

        // An administrator's reset of a user (the console's kick line or a test's call): the table is told, the user goes back to the lobby.
        public void Kick(int tableId, int userId, int reason)
        {
            lock (Lock)
            {
                var t = State.TableOf(tableId);
                var a = State.Find(userId);
                if (t == null || a == null || !t.players.Contains(userId)) return;
                NotifyTable(t, (int)WarpNotifyTypeCode.KICK_USER, Json(new { userId, reason }));
                RemovePlayer(t, a);
            }
        }
    }
}
