// Stand-in for the game's server: the Tài Xỉu table's pots (a slot per pot), the pots three dice win and the settlement of a round.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace GameServer
{
    public partial class World
    {
        public Dictionary<int, long> taixiuPayout = new Dictionary<int, long>();   // pot -> winnings per unit staked
    }

    public partial class Server
    {
        // Every pot 1–9 in order, with its total and how many players bet on it (the table reads Tài and Xỉu by position).
        List<Slot> TaiXiuSlots(Table t)
        {
            return Enumerable.Range(1, 9).Select(p => new Slot
            {
                pot = p, bet = (int)t.bets.Where(b => b.pot == p).Sum(b => b.amount), count = t.bets.Where(b => b.pot == p).Select(b => b.userId).Distinct().Count()
            }).ToList();
        }

        // The pots three dice win: Tài (sum above 10) or Xỉu; Tài/Xỉu lẻ/chẵn by the sum; on a triple also Bộ ba and the odd (tam phá)
        // or even (tam mới) triple.
        public static CasinoVi TaiXiuVi(List<int> dice)
        {
            int sum = dice.Sum();
            bool tai = sum > 10, odd = sum % 2 == 1;
            var parity = tai ? (odd ? Aspot.TAI_LE : Aspot.TAI_CHAN) : (odd ? Aspot.XIU_LE : Aspot.XIU_CHAN);
            var small = new List<int>();
            if (dice.Distinct().Count() == 1) small.AddRange(new[] { (int)Aspot.BO_BA, (int)(dice[0] % 2 == 1 ? Aspot.TAM_PHA : Aspot.TAM_MOI) });
            small.Add((int)parity);
            return new CasinoVi { faces = dice.ToList(), point = sum, mainPot = (int)(tai ? Aspot.TAI : Aspot.XIU), smallPot = (int)parity, smallPots = small };
        }

        // Cân cửa (the round enters SELL_POT): on each table of the streamer the heavier of Tài and Xỉu gives its excess back.
        void EvenTaiXiu(Streamer st)
        {
            foreach (var t in State.tables.Where(x => x.streamerId == st.id)) EvenDoors(t);
        }

        // The house banks every pot: winning stakes are paid at the pot's rate and losing ones taken; each player gets END_MATCH
        // with its change, its bets and the dice.
        partial void SettleTaiXiu(Table t, Streamer st)
        {
            var vi = TaiXiuVi(st.result);
            var win = new HashSet<int>(vi.smallPots) { vi.mainPot };
            long Won(Bet x) { return win.Contains(x.pot) ? x.amount * State.taixiuPayout.GetValueOrDefault(x.pot, 1) : -x.amount; }
            var net = t.bets.GroupBy(x => x.userId).ToDictionary(g => g.Key, g => g.Sum(Won));
            var bets = t.players.ToDictionary(id => id, id => BetsOf(t, id));
            foreach (var kv in net.Where(kv => kv.Value != 0))
            {
                var a = State.Find(kv.Key);
                if (a == null) continue;
                if (t.chipType == GameConstants.CHIP_TYPE_GOLD) a.gold += kv.Value; else a.koin += kv.Value;
                State.Record(a, ConfigGetHistory.endMatch.ToString(), kv.Value, t.chipType, "Tài Xỉu bàn " + t.id + ": " + string.Join("-", vi.faces) + " = " + vi.point, "TAIXIU");
            }
            int Paid(int pot) { return (int)t.bets.Where(x => x.pot == pot).Sum(Won); }
            int mainPaid = Paid(vi.mainPot), smallPaid = Paid(vi.smallPot);
            t.bets.Clear();
            var users = t.players.Select(State.Find).Where(a => a != null).Select(a => { var u = Player(t, a); u.chipChange = net.GetValueOrDefault(a.id); return u; }).ToList();
            foreach (var s in sessions.Where(x => x.User != null && t.players.Contains(x.User.id)))
            {
                var me = Clone(users.First(u => u.id == s.User.id));
                me.properties = bets.GetValueOrDefault(me.id) ?? new Properties();
                s.Notify((int)WarpNotifyTypeCode.END_MATCH, JsonUtility.ToJson(new CasinoTurnData { vi = vi, mainPot = mainPaid, smallPot = smallPaid, users = users, room = ToRoomInfo(t), user = me }));
            }
        }
    }
}
