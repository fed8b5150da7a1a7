// Stand-in for the game's server: the user-info popup (achievements, daily missions and their bonuses, add friend) and the histories.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace GameServer
{
    // An achievement or daily mission: reached when the user has `target` records of reasonCode with a gain (today only for missions).
    public class Goal
    {
        public int id, target, gold, koin;
        public string name, reasonCode;
    }

    public partial class World
    {
        public List<Goal> achievements = new List<Goal>(), dailyMissions = new List<Goal>();
        public Dictionary<int, List<string>> claimedGoals = new Dictionary<int, List<string>>();   // account id -> "a:<id>" / "d:<yyyy-MM-dd>:<id>"

        public List<string> ClaimsOf(Account a)
        {
            if (!claimedGoals.TryGetValue(a.id, out var list)) claimedGoals[a.id] = list = new List<string>();
            return list;
        }
    }

    public partial class Server
    {
        partial void UserInfoHandlers()
        {
            On(WarpRequestTypeCode.GET_USER_ACHIEVEMENT, (s, t, b) => s.Respond(t, 0, JsonUtility.ToJson(Goals(s.User, false))));
            On(WarpRequestTypeCode.GET_DAILY_MISSION, (s, t, b) => s.Respond(t, 0, JsonUtility.ToJson(Goals(s.User, true))));
            On(WarpRequestTypeCode.GET_ACHIEVEMENT_BONUS, (s, t, b) => ClaimGoal(s, t, (int?)b["id"] ?? 0, false));
            On(WarpRequestTypeCode.GET_DAILY_BONUS, (s, t, b) => ClaimGoal(s, t, (int?)b["id"] ?? 0, true));
            On(WarpRequestTypeCode.ADD_FRIENDS, (s, t, b) =>
            {
                var friend = State.Find((int?)b["friendId"] ?? 0);
                var mine = State.FriendsOf(s.User);
                if (friend == null || friend == s.User) { s.Respond(t, (int)WarpResponseResultCode.INVALID_USER); return; }
                if (mine.Contains(friend.id)) { s.Respond(t, (int)WarpResponseResultCode.BAD_REQUEST); return; }
                mine.Add(friend.id);
                s.Respond(t, 0);
            });
            On(WarpRequestTypeCode.GET_HISTORY_GOLD, (s, t, b) => History(s, t, b, GameConstants.CHIP_TYPE_GOLD, "goldChange", "gold"));
            On(WarpRequestTypeCode.GET_HISTORY_KOIN, (s, t, b) => History(s, t, b, 0, "koinChange", "koin"));
        }

        string ClaimKey(Goal g, bool daily) { return daily ? "d:" + DateTime.Now.ToString("yyyy-MM-dd") + ":" + g.id : "a:" + g.id; }

        int Progress(Account a, Goal g, bool daily)
        {
            return State.records.Count(r => r.userId == a.id && r.reasonCode == g.reasonCode && r.change > 0 && (!daily || r.time.Date == DateTime.Today));
        }

        // status: 0 in progress, 1 reached (claimable), 2 claimed.
        RootAchievement Goals(Account a, bool daily)
        {
            var claims = State.ClaimsOf(a);
            return new RootAchievement
            {
                data = (daily ? State.dailyMissions : State.achievements).Select(g =>
                {
                    int actual = Math.Min(Progress(a, g, daily), g.target);
                    return new Achievement { id = g.id, name = g.name, actual = actual, target = g.target, gold = g.gold, koin = g.koin, status = claims.Contains(ClaimKey(g, daily)) ? 2 : actual >= g.target ? 1 : 0 };
                }).ToList()
            };
        }

        void ClaimGoal(Session s, byte t, int id, bool daily)
        {
            var a = s.User;
            var g = (daily ? State.dailyMissions : State.achievements).FirstOrDefault(x => x.id == id);
            if (g == null || Progress(a, g, daily) < g.target) { s.Respond(t, (int)WarpResponseResultCode.INVALID_CLAIM_VALUE); return; }
            if (State.ClaimsOf(a).Contains(ClaimKey(g, daily))) { s.Respond(t, (int)WarpResponseResultCode.ALREADY_CLAIMED); return; }
            State.ClaimsOf(a).Add(ClaimKey(g, daily));
            string reason = daily ? ConfigGetHistory.daily_task.ToString() : ConfigGetHistory.achivement.ToString();
            if (g.gold != 0) { a.gold += g.gold; State.Record(a, reason, g.gold, GameConstants.CHIP_TYPE_GOLD, g.name); }
            if (g.koin != 0) { a.koin += g.koin; State.Record(a, reason, g.koin, 0, g.name); }
            s.Respond(t, 0, JsonUtility.ToJson(new Reward { gold = g.gold, koin = g.koin }));
        }

        // A page of the user's balance records of one chip type, newest first, by the reason code(s) the request names.
        void History(Session s, byte t, JObject b, int chipType, string changeKey, string balanceKey)
        {
            var codes = b["reasonCodes"] is JArray list ? list.Select(x => (string)x["reasonCode"]).ToList() : new List<string> { (string)b["reasonCode"] };
            int first = (int?)b["firstIndex"] ?? 0, size = (int?)b["pageSize"] ?? 10;
            var rows = State.records.Where(r => r.userId == s.User.id && r.chipType == chipType && codes.Contains(r.reasonCode))
                .OrderByDescending(r => r.time).Skip(first).Take(size)
                .Select(r => new JObject { ["datetime"] = r.time.ToString("dd/MM/yyyy HH:mm"), ["reason"] = r.desc, [changeKey] = r.change, [balanceKey] = r.balance });
            s.Respond(t, 0, new JObject { ["data"] = new JArray(rows) }.ToString(Formatting.None));
        }
    }
}
