// Stand-in for the game's server: the lobby's popups part 2 (cash-out rewards, friends, daily login, gift codes, feedback).
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace GameServer
{
    public class GiftCode
    {
        public string code;
        public long amount;
        public int chipType = 1, usedBy;   // usedBy: the account that used it (0 = unused)
    }

    public partial class World
    {
        public List<CashoutProduct> rewards = new List<CashoutProduct>();
        public List<CashoutHistory> cashouts = new List<CashoutHistory>();
        public Dictionary<int, List<int>> friends = new Dictionary<int, List<int>>();   // account id -> friend ids
        public Dictionary<int, int> loginStreaks = new Dictionary<int, int>();         // days logged in a row, up to the last login day
        [JsonIgnore] public Dictionary<int, DateTime> lastLoginDay = new Dictionary<int, DateTime>();
        public List<GiftCode> giftCodes = new List<GiftCode>();
        public List<string> feedbacks = new List<string>();

        public List<int> FriendsOf(Account a)
        {
            if (!friends.TryGetValue(a.id, out var list)) friends[a.id] = list = new List<int>();
            return list;
        }
    }

    public partial class Server
    {
        partial void PopupHandlers()
        {
            On(WarpRequestTypeCode.REWARD_LIST, (s, t, b) => s.Respond(t, 0, JsonUtility.ToJson(new RootCashout { data = State.rewards })));
            On(WarpRequestTypeCode.CASHOUT, (s, t, b) =>
            {
                var acc = s.User;
                var reward = State.rewards.FirstOrDefault(r => r.id == ((int?)b["id"] ?? 0));
                if (reward == null) { s.Respond(t, (int)WarpResponseResultCode.CASHOUT_ITEM_NOT_EXIST); return; }
                if (acc.gold < reward.gold) { s.Respond(t, (int)WarpResponseResultCode.INVALID_BALANCE); return; }
                acc.gold -= reward.gold;
                State.Record(acc, "cashout", -reward.gold, GameConstants.CHIP_TYPE_GOLD, reward.name);
                // The request waits for the operator (status 0): no card is handed out here.
                State.cashouts.Add(new CashoutHistory { userId = acc.id, requestDate = DateTime.Now.ToString("dd/MM/yyyy HH:mm"), item = reward.name, gold = reward.gold, status = 0 });
                s.Respond(t, 0, JsonUtility.ToJson(new CashoutData { gold = (int)acc.gold, goldChange = -reward.gold, status = 0, card = new List<CardInfo>() }));
            });
            On(WarpRequestTypeCode.CASHOUT_HISTORY, (s, t, b) =>
                s.Respond(t, 0, JsonUtility.ToJson(new RootCashoutHistory { data = State.cashouts.Where(c => c.userId == s.User.id).Reverse().ToList() })));
            On(WarpRequestTypeCode.GET_FRIENDS, (s, t, b) =>
                s.Respond(t, 0, JsonUtility.ToJson(new RootFriend { friends = State.FriendsOf(s.User).Select(id => ToUser(State.Find(id))).ToList() })));
            On(WarpRequestTypeCode.DELETE_FRIEND, (s, t, b) =>
            {
                var other = State.Find((int?)b["friendId"] ?? 0);
                if (other == null || !State.FriendsOf(s.User).Remove(other.id)) { s.Respond(t, (int)WarpResponseResultCode.INVALID_USER); return; }
                State.FriendsOf(other).Remove(s.User.id);
                s.Respond(t, 0);
            });
            // Today's day of the month and the days logged in a row up to today (the user is logged in today).
            On(WarpRequestTypeCode.CURRENT_DAILY_LOGIN, (s, t, b) =>
            {
                int id = s.User.id;
                DateTime today = DateTime.Today;
                int streak = State.loginStreaks.GetValueOrDefault(id);
                // A streak from the data file ends the day before the server started.
                if (!State.lastLoginDay.TryGetValue(id, out var last)) last = streak > 0 ? today.AddDays(-1) : DateTime.MinValue;
                if (last < today)
                {
                    State.loginStreaks[id] = streak = last == today.AddDays(-1) ? streak + 1 : 1;
                    State.lastLoginDay[id] = today;
                }
                s.Respond(t, 0, new JObject { ["day"] = today.Day, ["consecutive"] = streak }.ToString(Formatting.None));
            });
            On(WarpRequestTypeCode.GIFT_CODE, (s, t, b) =>
            {
                var acc = s.User;
                var gift = State.giftCodes.FirstOrDefault(g => string.Equals(g.code, ((string)b["code"] ?? "").Trim(), StringComparison.OrdinalIgnoreCase));
                if (gift == null) { s.Respond(t, (int)WarpResponseResultCode.GIFT_CODE_NOT_EXITS); return; }
                if (gift.usedBy != 0) { s.Respond(t, (int)WarpResponseResultCode.GIFT_CODE_USED); return; }
                gift.usedBy = acc.id;
                if (gift.chipType == 0) acc.koin += gift.amount; else acc.gold += gift.amount;
                State.Record(acc, "giftcode", gift.amount, gift.chipType, gift.code);
                s.Respond(t, 0);
                PushMoney(acc, gift.amount, (int)MoneyUpdateType.GIRT_REWARD, gift.chipType);
            });
            On(WarpRequestTypeCode.FEEDBACK, (s, t, b) =>
            {
                string text = ((string)b["content"] ?? "").Trim();
                if (text == "") { s.Respond(t, (int)WarpResponseResultCode.BAD_REQUEST); return; }
                State.feedbacks.Add(s.User.id + ": " + text);
                s.Respond(t, 0);
            });
        }
    }
}
