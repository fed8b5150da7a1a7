// Stand-in for the game's server: the lobby (games, zones, streamers, tables, joining and creating tables, lobby chat, system messages).
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace GameServer
{
    public partial class Streamer
    {
        public string onlineTime = "";   // the hours the streamer is live, shown on the streamer card
    }

    public partial class World
    {
        public List<SystemMessage> systemMessages = new List<SystemMessage>();   // type 1: the flash at log-in; type 3: headlines
        public DailyLogin promotion;                                               // the daily-login promotion
        public ConFigCreateTable createTableConfig;                                // the rules of a table a player creates
    }

    public partial class Server
    {
        // GET_CONFIG answers by its "type"; each area adds its own types here (4: create table).
        public readonly Dictionary<int, Action<Session, byte, JObject>> Configs = new Dictionary<int, Action<Session, byte, JObject>>();

        partial void LobbyHandlers()
        {
            On(WarpRequestTypeCode.LIST_GAMES, (s, t, b) => s.Respond(t, 0, JsonUtility.ToJson(new RootGame
            {
                games = State.games.Select(g => new global::Game { id = g.id, name = g.name, desc = g.desc, status = g.status, type = g.type }).ToList()
            })));
            On(WarpRequestTypeCode.LIST_LOBBIES, (s, t, b) =>
            {
                int game = (int?)b["gameId"] ?? -1;
                s.Respond(t, 0, JsonUtility.ToJson(new RootLobby
                {
                    lobbies = State.zones.Where(z => game == -1 || z.gameId == game)
                        .Select(z => new Lobby { id = z.id, name = z.name, desc = z.desc, gameId = z.gameId, order = z.order, status = z.status }).ToList()
                }));
            });
            On(WarpRequestTypeCode.SUBSCRIBE_GAME, (s, t, b) =>
            {
                int game = (int?)b["gameId"] ?? 0;
                if (State.games.All(g => g.id != game)) { s.Respond(t, (int)WarpResponseResultCode.BAD_REQUEST); return; }
                s.SubscribedGame = game;
                s.Respond(t, 0);
            });
            On(WarpRequestTypeCode.UNSUBSCRIBE_GAME, (s, t, b) =>
            {
                if (s.SubscribedGame != ((int?)b["gameId"] ?? 0)) { s.Respond(t, (int)WarpResponseResultCode.BAD_REQUEST); return; }
                s.SubscribedGame = -2;
                s.Respond(t, 0);
            });
            On(WarpRequestTypeCode.JOIN_LOBBY, (s, t, b) =>
            {
                var z = State.ZoneOf((int?)b["lobbyId"] ?? 0);
                if (z == null) { s.Respond(t, (int)WarpResponseResultCode.BAD_REQUEST); return; }
                s.User.zoneId = z.id;
                s.Respond(t, 0);
            });
            On(WarpRequestTypeCode.SUBSCRIBE_LOBBY, (s, t, b) =>
            {
                var z = State.ZoneOf((int?)b["lobbyId"] ?? 0);
                if (z == null) { s.Respond(t, (int)WarpResponseResultCode.BAD_REQUEST); return; }
                s.SubscribedZone = z.id;
                s.Respond(t, 0, JsonUtility.ToJson(new RootRoom { desc = z.desc }));
            });
            On(WarpRequestTypeCode.UNSUBSCRIBE_LOBBY, (s, t, b) =>
            {
                if (s.SubscribedZone != ((int?)b["lobbyId"] ?? 0)) { s.Respond(t, (int)WarpResponseResultCode.BAD_REQUEST); return; }
                s.SubscribedZone = 0;
                s.Respond(t, 0);
            });
            On(WarpRequestTypeCode.LEAVE_LOBBY, (s, t, b) =>
            {
                if (s.User.zoneId != ((int?)b["lobbyId"] ?? 0)) { s.Respond(t, (int)WarpResponseResultCode.BAD_REQUEST); return; }
                s.User.zoneId = 0;
                s.Respond(t, 0);
            });
            On(WarpRequestTypeCode.GET_STREAMER_BY_GAME, StreamersOfZone);
            On(WarpRequestTypeCode.JOIN_ROOMTYPE, (s, t, b) =>
            {
                var st = State.StreamerOf((int?)b["streamer_id"] ?? 0);
                if (st == null) { s.Respond(t, (int)WarpResponseResultCode.BAD_REQUEST); return; }
                if (!st.online && s.User.id != st.modId) { s.Respond(t, (int)WarpResponseResultCode.STREAMER_NOT_ONLINE); return; }
                var rt = new JObject { ["id"] = st.id, ["name"] = st.name, ["state"] = st.state, ["timeCountDown"] = st.timeCountDown, ["hls_url"] = st.hls_url, ["rtmp_url"] = st.rtmp_url, ["roomType"] = new JObject { ["config"] = st.VideoConfig() } };
                s.Respond(t, 0, new JObject { ["roomType"] = rt }.ToString(Newtonsoft.Json.Formatting.None));
            });
            On(WarpRequestTypeCode.LIST_ROOM, (s, t, b) =>
            {
                int streamer = (int?)b["streamer_id"] ?? 0, chip = (int?)b["chip_type"] ?? 1;
                var rooms = new JArray(State.tables.Where(x => x.streamerId == streamer && x.chipType == chip).Select(x => new JObject
                {
                    ["id"] = x.id, ["name"] = x.name, ["bet"] = x.minBet, ["chipType"] = x.chipType, ["minBet"] = x.minBet, ["maxBet"] = x.maxBet,
                    ["curr_num_of_player"] = x.players.Count, ["max_player"] = x.maxPlayer, ["hasPassword"] = x.password != "",
                    ["ownerUser"] = new JObject { ["id"] = x.ownerId, ["displayName"] = State.Find(x.ownerId)?.displayName ?? "", ["buyinGold"] = x.buyIn }
                }));
                s.Respond(t, 0, new JObject { ["rooms"] = rooms }.ToString(Newtonsoft.Json.Formatting.None));
            });
            On(WarpRequestTypeCode.JOIN_ROOM, JoinRoom);
            Configs[4] = (s, t, b) => s.Respond(t, 0, JsonUtility.ToJson(new RootConFigCreateTable { type = 4, data = State.createTableConfig }));
            On(WarpRequestTypeCode.GET_CONFIG, (s, t, b) =>
            {
                if (Configs.TryGetValue((int?)b["type"] ?? -1, out var h)) h(s, t, b);
                else s.Respond(t, (int)WarpResponseResultCode.BAD_REQUEST);
            });
            On(WarpRequestTypeCode.CREATE_ROOM, CreateRoom);
            On(WarpRequestTypeCode.PROMOTION_CONFIGURE, (s, t, b) =>
            {
                var data = State.promotion;
                if (data?.days_login != null) { data.days_login.year = DateTime.Now.Year; data.days_login.month = DateTime.Now.Month; }
                s.Respond(t, 0, JsonUtility.ToJson(new PromotionConfig { data = data, status = 0 }));
            });
            On(WarpRequestTypeCode.GET_SYSTEM_MESSAGE, (s, t, b) =>
            {
                int type = (int?)b["type"] ?? 0;
                s.Respond(t, 0, JsonUtility.ToJson(new RootSystemMessage { messages = State.systemMessages.Where(m => m.type == type).ToList() }));
            });
            On(WarpRequestTypeCode.GET_USER_MESSAGE_COUNT, (s, t, b) =>
            {
                int unread = 0;
                CountUnreadMessages(s.User, ref unread);
                s.Respond(t, 0, JsonUtility.ToJson(new UserMessageCount { countMsg = unread }));
            });
            On(WarpRequestTypeCode.TOP_LEVEL_BY_GAME, (s, t, b) =>
            {
                var ranked = State.accounts.Where(a => !a.isMod).OrderByDescending(a => a.gold).ToList();
                Func<Account, TopUser> top = a => new TopUser { id = a.id, displayName = a.displayName, avatar = a.avatar, gold = (int)a.gold, position = ranked.IndexOf(a) + 1, online = sessions.Any(x => x.User == a) };
                var me = top(s.User);
                s.Respond(t, 0, JsonUtility.ToJson(new RootTopUser
                {
                    topUsers = ranked.Take(10).Select(top).ToList(),
                    myPosition = new MyPosition { id = me.id, displayName = me.displayName, avatar = me.avatar, gold = me.gold, position = me.position, online = true }
                }));
            });
            // Lobby chat: no response; the line goes to every user in the sender's zone (the zone list is zone 0).
            On(WarpRequestTypeCode.GLOBAL_CHAT, (s, t, b) =>
            {
                string text = (string)b["message"];
                if (string.IsNullOrEmpty(text)) return;
                NotifyZone(s.SubscribedZone, (int)NotifyTypeGameString.WORLD_CHAT, JsonUtility.ToJson(new RootWorldChat { message = text, user = ToUser(s.User) }));
            });
        }

        // The unread messages of a user's mailbox (the mailbox area fills it in).
        partial void CountUnreadMessages(Account a, ref int count);

        void StreamersOfZone(Session s, byte t, JObject b)
        {
            int zone = (int?)b["zone_id"] ?? 0;
            if (State.ZoneOf(zone) == null) { s.Respond(t, (int)WarpResponseResultCode.BAD_REQUEST); return; }
            var list = State.streamers.Where(x => x.zoneId == zone).ToList();
            var streamers = new JArray(list.Select(x => new JObject
            {
                ["id"] = x.id, ["name"] = x.name, ["modId"] = x.modId, ["maxPlayer"] = x.maxPlayer, ["minBlind"] = x.minBlind, ["maxBlind"] = x.maxBlind,
                ["minLevel"] = 0, ["maxLevel"] = 0,
                ["config"] = new JObject
                {
                    ["avatar"] = x.avatar == "" ? "" : "http://127.0.0.1:" + HttpPort + x.avatar, ["video_url_hls"] = x.hls_url, ["video_url_rtmp"] = x.rtmp_url,
                    ["birthyear"] = x.yearOfBirth, ["onlineTime"] = x.onlineTime, ["menh"] = x.staggering
                }.ToString(Newtonsoft.Json.Formatting.None)
            }));
            var online = new JArray(list.Where(x => x.online).Select(x => x.id));
            s.Respond(t, 0, new JObject { ["onlineStreamers"] = online, ["streamers"] = streamers }.ToString(Newtonsoft.Json.Formatting.None));
        }

        // A streamer's avatar image (/avatar/<id>), drawn from the streamer's id.
        public byte[] StreamerAvatar(string path)
        {
            return State.streamers.Any(x => x.avatar != "" && x.avatar == path) ? Captcha.Png(path.Substring(path.LastIndexOf('/') + 1)) : null;
        }

        long Balance(Account a, int chipType) { return chipType == 0 ? a.koin : a.gold; }

        // JOIN_ROOM: a table by id (password, seats, balance against the buy-in), quick play (room_id 0: the first table of
        // that chip type that takes the user), or, without "type", the table of a Tài Xỉu streamer.
        void JoinRoom(Session s, byte t, JObject b)
        {
            var acc = s.User;
            var st = State.StreamerOf((int?)b["streamer_id"] ?? 0);
            int roomId = (int?)b["room_id"] ?? 0;
            int? type = (int?)b["type"];
            if (st == null) { s.Respond(t, (int)WarpResponseResultCode.BAD_REQUEST); return; }
            if (!st.online) { s.Respond(t, (int)WarpResponseResultCode.STREAMER_NOT_ONLINE); return; }
            Table table;
            if (roomId != 0)
            {
                table = State.TableOf(roomId);
                if (table == null || table.streamerId != st.id || (type != null && type != table.chipType)) { s.Respond(t, (int)WarpResponseResultCode.BAD_REQUEST); return; }
                if (!table.players.Contains(acc.id))
                {
                    int error = table.password != "" && table.password != (string)b["password"] ? (int)WarpResponseResultCode.INVALID_TABLE_PASSWORD
                        : table.players.Count >= table.maxPlayer ? (int)WarpResponseResultCode.TABLE_IS_FULL
                        : Balance(acc, table.chipType) < table.buyIn ? (int)WarpResponseResultCode.JOIN_ROOM_NOT_ENOUGH_MONEY : 0;
                    if (error != 0) { s.Respond(t, error); return; }
                }
            }
            else
            {
                var open = State.tables.Where(x => x.streamerId == st.id && (type == null || x.chipType == type) && x.password == "").ToList();
                table = open.FirstOrDefault(x => x.players.Contains(acc.id))
                    ?? open.FirstOrDefault(x => x.players.Count < x.maxPlayer && Balance(acc, x.chipType) >= x.buyIn);
                if (table == null)
                {
                    s.Respond(t, open.Count == 0 ? (int)WarpResponseResultCode.BAD_REQUEST
                        : open.Any(x => x.players.Count < x.maxPlayer) ? (int)WarpResponseResultCode.JOIN_ROOM_NOT_ENOUGH_MONEY : (int)WarpResponseResultCode.TABLE_IS_FULL);
                    return;
                }
            }
            Seat(s, t, table);
        }

        // Seats the user (leaving any other table), answers with the room and tells the table's other players.
        void Seat(Session s, byte t, Table table)
        {
            var acc = s.User;
            bool isNew = !table.players.Contains(acc.id);
            foreach (var other in State.tables.Where(x => x != table)) other.players.Remove(acc.id);
            if (isNew) table.players.Add(acc.id);
            var room = new Room { room = ToRoomInfo(table), users = table.players.Select(id => id == table.ownerId ? ToOwner(table, State.Find(id)) : ToUser(State.Find(id))).ToList(), user = ToUser(acc) };
            s.Respond(t, 0, JsonUtility.ToJson(room));
            if (isNew)
                foreach (var o in sessions.Where(x => x != s && x.User != null && table.players.Contains(x.User.id)))
                    o.Notify((int)WarpNotifyTypeCode.JOIN_ROOM, JsonUtility.ToJson(room));
        }

        // CREATE_ROOM: checked against the create-table config and the balance (the codes of MSG_ErrorCreateTable); the creator owns it and sits at it.
        void CreateRoom(Session s, byte t, JObject b)
        {
            var cfg = State.createTableConfig;
            var st = State.StreamerOf((int?)b["streamer_id"] ?? 0);
            string name = (string)b["name"] ?? "";
            int chip = (int?)b["chip_type"] ?? 1, players = (int?)b["max_player"] ?? 0;
            long min = (long?)b["min_bet"] ?? 0, max = (long?)b["max_bet"] ?? 0, buyIn = (long?)b["buyin_amount"] ?? 0;
            int error = st == null || !st.online || name.Trim() == "" ? 4
                : players < 2 || players > cfg.maxPlayers ? 16
                : min < cfg.minBet ? 50
                : max < min * cfg.minDistanceBetTime ? 51
                : buyIn < (long)cfg.minBet * cfg.minMultipleMinBetBuyIn || buyIn < max ? 52
                : Balance(s.User, chip) < buyIn ? 15 : 0;
            if (error != 0) { s.Respond(t, error); return; }
            var table = new Table
            {
                id = State.tables.Max(x => x.id) + 1, streamerId = st.id, name = name, password = (string)b["password"] ?? "", chipType = chip,
                minBet = min, maxBet = max, maxPlayer = players, buyIn = buyIn, ownerBuyIn = buyIn, ownerId = s.User.id
            };
            State.tables.Add(table);
            Seat(s, t, table);
        }

        // The console's headline line or a test's call: the server publishes a new headline (a type-3 system message) to every logged-in user.
        public void AddHeadline(string content)
        {
            lock (Lock)
            {
                var m = new SystemMessage { id = State.systemMessages.Select(x => x.id).DefaultIfEmpty().Max() + 1, type = 3, title = "", content = content, createdDate = DateTime.Now.ToString("dd/MM/yyyy HH:mm") };
                State.systemMessages.Add(m);
                foreach (var x in sessions.Where(x => x.User != null)) x.Notify((int)SYSTEM.NOTIFY_NEW_HEADLINE, JsonUtility.ToJson(m));
            }
        }
    }
}
