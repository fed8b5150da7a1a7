// Stand-in for the game's server: the live lobbies (zones), their streamers with the live round, and the tables.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;

namespace GameServer
{
    // A lobby ("zone"): XOCDIA_LIVE, TAIXIU_LIVE, with the game it belongs to.
    public partial class Zone
    {
        public int id, gameId, order, status = 1;
        public string name, desc;
    }

    public partial class Game
    {
        public int id, type, status = 1;
        public string name, desc;
    }

    // A streamer of a zone; its moderator (modId) moves the live round that every table of the streamer follows.
    public partial class Streamer
    {
        public int id, zoneId, modId, yearOfBirth, maxPlayer, minBlind, maxBlind;
        public string name, avatar = "", staggering = "", hls_url = "", rtmp_url = "";
        public bool online;
        [JsonIgnore] public DateTime onlineSince = DateTime.Now;
        // The live round: its state (CASINOGameState / TaiXiuGameState values), when it entered it, its countdown and result.
        [JsonIgnore] public int state = -1, timeCountDown;
        [JsonIgnore] public DateTime stateSince = DateTime.Now;
        [JsonIgnore] public List<int> result = new List<int>();
        [JsonIgnore] public List<List<int>> history = new List<List<int>>();
    }

    public class Bet
    {
        public int userId, pot;
        public long amount;
    }

    // A table of a streamer: seats, buy-in, the owner (dealer) and the bets of the current round.
    public partial class Table
    {
        public int id, streamerId, chipType = 1, maxPlayer = 9, ownerId;
        public string name, password = "";
        public long minBet, maxBet, buyIn;
        public List<int> players = new List<int>();
        [JsonIgnore] public List<Bet> bets = new List<Bet>();
    }

    public partial class Account
    {
        public int zoneId;   // the lobby the user joined
    }

    public partial class Session
    {
        public int SubscribedZone, SubscribedGame = -2;
    }

    public partial class World
    {
        public List<Game> games = new List<Game>();
        public List<Zone> zones = new List<Zone>();
        public List<Streamer> streamers = new List<Streamer>();
        public List<Table> tables = new List<Table>();

        public Zone ZoneOf(int id) { return zones.FirstOrDefault(z => z.id == id); }
        public Streamer StreamerOf(int id) { return streamers.FirstOrDefault(s => s.id == id); }
        public Table TableOf(int id) { return tables.FirstOrDefault(t => t.id == id); }
        public Table TableOf(Account a) { return tables.FirstOrDefault(t => t.players.Contains(a.id)); }
    }

    public partial class Server
    {
        // A notification to every logged-in user seated at a table.
        public void NotifyTable(Table t, int code, string json)
        {
            foreach (var s in sessions.Where(x => x.User != null && t.players.Contains(x.User.id))) s.Notify(code, json);
        }

        // A notification to every logged-in user subscribed to a zone (lobby).
        public void NotifyZone(int zoneId, int code, string json)
        {
            foreach (var s in sessions.Where(x => x.User != null && x.SubscribedZone == zoneId)) s.Notify(code, json);
        }

        public void NotifyUser(Account a, int code, string json)
        {
            foreach (var s in sessions.Where(x => x.User == a)) s.Notify(code, json);
        }

        // The live round of a streamer reached its result (called by the round control); the tables settle their bets.
        partial void OnRoundResult(Streamer st);
        public void RoundResult(Streamer st) { OnRoundResult(st); }

        // The room as the client's RoomInfo: the streamer's live round seen from this table.
        public RoomInfo ToRoomInfo(Table t)
        {
            var st = State.StreamerOf(t.streamerId);
            var owner = State.Find(t.ownerId);
            return new RoomInfo
            {
                id = t.id, chipType = t.chipType, minBet = (int)t.minBet, state = st?.state ?? -1, timeCountDown = st?.timeCountDown ?? 0,
                ownerUser = owner == null ? null : ToOwner(t, owner),
                slots = !IsXocdia(t) ? TaiXiuSlots(t) : t.bets.GroupBy(b => b.pot).Select(g => new Slot { pot = g.Key, bet = (int)g.Sum(b => b.amount), count = g.Count() }).ToList()
            };
        }
    }
}
