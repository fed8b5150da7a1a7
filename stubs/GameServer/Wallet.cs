// Stand-in for the game's server: the top-up popup's wallet (rate table, card top-up, SMS config, dealers, transfer, exchange).
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace GameServer
{
    // A scratch card sent for top-up: a payment, credited only once it is marked paid.
    public class Card
    {
        public int userId;
        public string provider, pin, serial;
        public bool paid;
    }

    public partial class World
    {
        public List<ValueTopup> exchangeRates = new List<ValueTopup>();   // GET_KOIN_EXCHANGE rows (type "card"/"sms")
        public List<string> cardProviders = new List<string>();
        public JArray smsConfig = new JArray();                             // per type, a list of {provider, money, gold, message, shortCode}
        public JArray dealers = new JArray();                               // agencies {name, tel, add, userId, fb}
        public bool dealersLocked;
        public DataConfig exchangeConfig = new DataConfig(), transferConfig = new DataConfig();   // GET_CONFIG 0 (koin per gold) and 2 (fee)
        public Dictionary<int, string> secondPasswords = new Dictionary<int, string>();
        [JsonIgnore] public List<Card> cards = new List<Card>();

        public bool IsDealer(Account a) { return dealers.Any(d => (int?)d["userId"] == a.id); }
    }

    public partial class Server
    {
        partial void WalletHandlers()
        {
            On(WarpRequestTypeCode.GET_KOIN_EXCHANGE, (s, t, b) => s.Respond(t, 0, JsonUtility.ToJson(new RootTopup { value = State.exchangeRates })));
            On(WarpRequestTypeCode.GET_SMS_CONFIG, (s, t, b) => s.Respond(t, 0, new JObject { ["value"] = State.smsConfig }.ToString(Formatting.None)));
            Configs[0] = (s, t, b) => s.Respond(t, 0, JsonUtility.ToJson(new RootConfig { type = 0, data = State.exchangeConfig }));
            Configs[2] = (s, t, b) => s.Respond(t, 0, JsonUtility.ToJson(new RootConfig { type = 2, data = State.transferConfig }));
            On(WarpRequestTypeCode.CARD_TOPUP, (s, t, b) =>
            {
                string pin = (string)b["pin"] ?? "", serial = (string)b["serial"] ?? "", provider = (string)b["provider"] ?? "";
                if (!State.cardProviders.Contains(provider)) { s.Respond(t, (int)WarpResponseResultCode.INVALID_PROVIDER); return; }
                if (pin == "" || serial == "" || State.cards.Any(c => c.provider == provider && c.serial == serial))
                { s.Respond(t, (int)WarpResponseResultCode.BAD_REQUEST); return; }
                State.cards.Add(new Card { userId = s.User.id, provider = provider, pin = pin, serial = serial });
                s.Respond(t, 0);
            });
            On(WarpRequestTypeCode.TRANSFER_GOLD, TransferGold);
            On(WarpRequestTypeCode.GOLD_TO_KOIN, (s, t, b) =>
            {
                var a = s.User;
                long amount = (long?)b["amount"] ?? 0, koin = (long)(amount * State.exchangeConfig.rate);
                int result = amount < State.exchangeConfig.min ? (int)WarpResponseResultCode.INVALID_GOLD
                    : amount > a.gold ? (int)WarpResponseResultCode.INVALID_BALANCE : 0;
                if (result != 0) { s.Respond(t, result); return; }
                a.gold -= amount; a.koin += koin;
                State.Record(a, "exchange", -amount, GameConstants.CHIP_TYPE_GOLD, "Đổi Bem sang Xu");
                State.Record(a, "exchange", koin, 0, "Đổi Bem sang Xu");
                s.Respond(t, 0, JsonUtility.ToJson(ToUser(a)));
            });
        }

        void TransferGold(Session s, byte t, JObject b)
        {
            var a = s.User;
            var to = State.Find((int?)b["userId"] ?? 0);
            long amount = (long?)b["amount"] ?? 0;
            int result; string desc = null;
            if (to == null || to == a) result = (int)WarpResponseResultCode.INVALID_REG_USERNAME;
            else if (State.TableOf(a) != null) result = (int)WarpResponseResultCode.TRANSFER_IN_PLAY_MOD;
            else if (amount < State.transferConfig.min) result = (int)WarpResponseResultCode.TRANSFER_SMALLER_MIN_VALUE;
            else if (amount > a.gold) result = (int)WarpResponseResultCode.TRANSFER_OVER_MAX_VALUE;
            else if (!State.IsDealer(a) && !State.IsDealer(to)) result = (int)WarpResponseResultCode.INVALID_NOT_AGENCY;
            else if (!State.secondPasswords.TryGetValue(a.id, out var pass) || pass != (string)b["second_password"])
            { result = (int)WarpResponseResultCode.NOT_SECOND_PASS; desc = "Mật khẩu cấp 2 không đúng."; }
            else result = 0;
            var reply = ToUser(a);
            if (result != 0) { reply.desc = desc; s.Respond(t, result, JsonUtility.ToJson(reply)); return; }
            long received = amount - (long)(amount * State.transferConfig.rate);
            a.gold -= amount; to.gold += received;
            State.Record(a, "transfer", -amount, GameConstants.CHIP_TYPE_GOLD, "Chuyển cho " + to.displayName + " (ID " + to.id + ")");
            State.Record(to, "transfer", received, GameConstants.CHIP_TYPE_GOLD, "Nhận từ " + a.displayName + " (ID " + a.id + ")");
            reply.gold = a.gold;
            s.Respond(t, 0, JsonUtility.ToJson(reply));
            PushMoney(to, received, (int)MoneyUpdateType.TRANSFER_FROM_OTHERS, GameConstants.CHIP_TYPE_GOLD);
        }

        // HTTP /api/dealer_cfg: the agency list of the top-up popup, for a client holding an API token.
        JObject DealerConfig(string token)
        {
            if (token == null || !State.tokens.Contains(token)) return new JObject { ["status"] = ErrorCode.CONNECT_FAIL };
            return new JObject { ["status"] = 0, ["data"] = new JObject { ["agency"] = State.dealers, ["locked"] = State.dealersLocked ? "true" : "false" } };
        }

        // A test's own call: the payment of a card sent for top-up went through; the card's value is credited as gold.
        public bool PayCard(string serial, int money)
        {
            lock (Lock)
            {
                var card = State.cards.FirstOrDefault(c => c.serial == serial && !c.paid);
                var rate = State.exchangeRates.FirstOrDefault(r => r.type == "card" && (int)r.money == money);
                var a = card == null ? null : State.Find(card.userId);
                if (a == null || rate == null) return false;
                card.paid = true;
                a.gold += rate.gold;
                State.Record(a, "topup", rate.gold, GameConstants.CHIP_TYPE_GOLD, "Nạp thẻ " + card.provider + " " + money);
                PushMoney(a, rate.gold, (int)MoneyUpdateType.CARD_TOPUP, GameConstants.CHIP_TYPE_GOLD);
                return true;
            }
        }
    }
}
