// Stand-in for the game's server: the profile screen (per-game stats, avatar, personal info, password).
using System.Linq;
using UnityEngine;

namespace GameServer
{
    public partial class Server
    {
        partial void ProfileHandlers()
        {
            // Per live game, from the balance records of its matches (reason code = the zone name without "_LIVE"):
            // won and lost rounds; achievements: rounds played, rounds won, best winning streak; level 1 + played / 10.
            On(WarpRequestTypeCode.GET_USER_STAT, (s, t, b) =>
            {
                var acc = State.Find((int?)b["userId"] ?? 0);
                if (acc == null) { s.Respond(t, (int)WarpResponseResultCode.INVALID_USER); return; }
                var stats = State.zones.Where(z => z.name.EndsWith("_LIVE")).Select(z =>
                {
                    var rounds = State.records.Where(r => r.userId == acc.id && r.game == z.name.Replace("_LIVE", "")).ToList();
                    int win = rounds.Count(r => r.change > 0), loss = rounds.Count(r => r.change < 0), best = 0, run = 0;
                    foreach (var r in rounds) best = System.Math.Max(best, run = r.change > 0 ? run + 1 : 0);
                    return new Stat
                    {
                        zoneId = z.id, zoneDesc = z.desc, win = win, loss = loss, level = 1 + rounds.Count / 10,
                        archs = new[] { rounds.Count, win, best }.Select((n, i) => new Arch { type = i, actual = n }).ToList()
                    };
                }).ToList();
                s.Respond(t, 0, JsonUtility.ToJson(new RootStat { userid = acc.id, data = stats }));
            });
            On(WarpRequestTypeCode.UPDATE_AVATAR, (s, t, b) =>
            {
                string avatar = (string)b["avatar"] ?? "";
                if (avatar == "") { s.Respond(t, (int)WarpResponseResultCode.BAD_REQUEST); return; }
                s.User.avatar = avatar;
                s.Respond(t, 0);
            });
            On(WarpRequestTypeCode.UPDATE_INFO, (s, t, b) =>
            {
                string name = ((string)b["name"] ?? "").Trim();
                if (name.Length < 4 || name.Length > 25) { s.Respond(t, (int)WarpResponseResultCode.INVALID_USERNAME); return; }
                var a = s.User;
                a.displayName = name;
                a.mobile = (string)b["mobile"] ?? "";
                a.passport = (int?)b["passport"] ?? 0;
                a.gender = (int?)b["gender"] ?? a.gender;
                a.email = (string)b["email"] ?? a.email;
                a.address = (string)b["address"] ?? a.address;
                s.Respond(t, 0);
            });
            On(WarpRequestTypeCode.CHANGE_PASS, (s, t, b) =>
            {
                string old = (string)b["oldPassword"] ?? "", pass = (string)b["newPassword"] ?? "";
                var code = old != s.User.password ? WarpResponseResultCode.REG_OLD_PASS_WRONG
                    : pass.Length < 4 || pass.Length > 12 ? WarpResponseResultCode.REG_PASS_LEN_WRONG
                    : pass == old ? WarpResponseResultCode.OLD_NEW_EQ_WRONG : WarpResponseResultCode.SUCCESS;
                if (code == WarpResponseResultCode.SUCCESS) s.User.password = pass;
                s.Respond(t, (int)code);
            });
        }
    }
}
