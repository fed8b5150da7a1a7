// Stand-in for the game's server: log-in, sign-out, keep-alive and user info.
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace GameServer
{
    public partial class World
    {
        public HashSet<int> sessionIds = new HashSet<int>(); // the session ids given out since the start, until signed out
    }

    public partial class Server
    {
        readonly System.Random random = new System.Random();

        void RegisterHandlers()
        {
            On(WarpRequestTypeCode.AUTH, Auth);
            On(WarpRequestTypeCode.SIGNOUT, (s, t, b) => { s.Respond(t, 0); OnDisconnect(s); s.User = null; State.sessionIds.Remove(s.SessionId); s.SessionId = 0; });
            On(WarpRequestTypeCode.SEND_KEEP_ALIVE, (s, t, b) => s.Respond(t, 0));
            On(WarpRequestTypeCode.GET_USER_INFO, UserInfo);
            LobbyHandlers(); StreamerHandlers(); XocdiaHandlers(); TaiXiuHandlers();
            WalletHandlers(); MailHandlers(); UserInfoHandlers(); PopupHandlers(); ProfileHandlers();
        }

        // Each area of the game registers its requests in its own file.
        partial void LobbyHandlers();
        partial void StreamerHandlers();
        partial void XocdiaHandlers();
        partial void TaiXiuHandlers();
        partial void WalletHandlers();
        partial void MailHandlers();
        partial void UserInfoHandlers();
        partial void PopupHandlers();
        partial void ProfileHandlers();

        void Auth(Session s, byte type, JObject b)
        {
            Account acc = null;
            int result;
            int loginType = (int?)b["loginType"] ?? 0;
            if (loginType == GameConstants.LOGIN_USERNAME) acc = State.Find((string)b["username"] ?? "");
            var live = sessions.FirstOrDefault(o => o != s && o.User == acc);
            if (acc == null || acc.password != (string)b["password"]) result = ErrorCode.LOGIN_FAIL;
            else if (acc.locked) result = ErrorCode.ACCOUNT_LOCK;
            else if (live != null && live.SessionId != s.Carried) result = ErrorCode.ALREADY_LOGIN;
            else result = ErrorCode.SUCCESS;
            if (result != ErrorCode.SUCCESS) { s.Respond(type, result); return; }
            s.User = acc;
            // A login carrying the live session's id is that session coming back on a new link: it takes the session over.
            if (live != null)
            {
                sessions.Remove(live); live.Close();
                s.SessionId = live.SessionId; s.SubscribedGame = live.SubscribedGame; s.SubscribedZone = live.SubscribedZone;
            }
            if (s.SessionId == 0)
                do s.SessionId = random.Next(1, int.MaxValue); while (!State.sessionIds.Add(s.SessionId));
            var root = new RootUserData
            {
                sessionid = s.SessionId, desc = ToUser(acc), isMod = acc.isMod,
                modZoneId = acc.modZoneId, modZone = acc.isMod ? ZoneName(acc.modZoneId) : null, streamerId = acc.streamerId
            };
            FillCurrentRoom(acc, root);
            s.Respond(type, result, JsonUtility.ToJson(root));
        }

        void UserInfo(Session s, byte type, JObject b)
        {
            int id = (int?)b["userId"] ?? 0;
            Account acc = id == 0 ? s.User : State.Find(id);
            if (acc == null) { s.Respond(type, (int)WarpResponseResultCode.BAD_REQUEST); return; }
            var info = new RootUserInfo { user = ToUser(acc), mobile = acc.mobile, passport = acc.passport.ToString() };
            FillUserInfo(s.User, acc, info);
            // Email and address go to their owner alone: the update form sends them back unchanged.
            if (acc == s.User) { info.email = acc.email; info.address = acc.address; }
            s.Respond(type, 0, JsonUtility.ToJson(info));
        }

        public UserData ToUser(Account a)
        {
            return new UserData
            {
                id = a.id, userName = a.username, displayName = a.displayName, avatar = a.avatar, gold = a.gold, koin = a.koin,
                isMod = a.isMod, mobile = a.mobile, passport = a.passport.ToString(), gender = a.gender
            };
        }

        // A balance changed outside a request: the user's sessions get UPDATE_MONEY.
        public void PushMoney(Account a, long change, int moneyType, int chipType)
        {
            var data = new UpdatedMoneyData { total = (int)(chipType == 0 ? a.koin : a.gold), change = (int)change, type = moneyType, chipType = chipType };
            foreach (var s in sessions.Where(x => x.User == a)) s.Notify((int)MoneyUpdateType.UPDATE_MONEY, JsonUtility.ToJson(data));
        }

        // The console's message line or a test's call: the server tells every logged-in user a general message.
        public void GeneralMessage(string text)
        {
            lock (Lock)
                foreach (var s in sessions.Where(x => x.User != null))
                    s.Notify((int)NOTIFICATION.GENERAL_MESSAGE_NOTIFICATION, JsonUtility.ToJson(new GeneralMessage { message = text }));
        }

        string ZoneName(int zoneId) { return State.ZoneOf(zoneId)?.name; }
        void FillCurrentRoom(Account acc, RootUserData root)
        {
            var t = State.TableOf(acc);
            var st = t == null ? null : State.StreamerOf(t.streamerId);
            if (st == null) return;
            root.currentZone = new CurrentZone { id = st.zoneId };
            root.currentRoomType = new CurrentRoomType { roomType = new Roomtype { id = st.id } };
            root.currentRoom = ToRoomInfo(t);
        }
        void FillUserInfo(Account viewer, Account acc, RootUserInfo info) { info.isFriend = State.FriendsOf(viewer).Contains(acc.id); }
        void OnDisconnect(Session s) { }
    }
}
