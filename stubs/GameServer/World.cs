// Stand-in for the game's server: its state, kept in memory and seeded from the data file it ships (data.json).
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public partial class Account
    {
        public int id;
        public string username, password, displayName, avatar = "1", mobile = "", email = "", address = "", device;
        public long gold, koin;
        public bool locked, isMod;
        public int modZoneId, streamerId, gender, passport;
        public int currentRoomId;
    }

    public partial class World
    {
        public List<Account> accounts = new List<Account>();
        public JObject version;          // the data object of /api/version_cfg
        public string country = "VN";    // the country the geo lookup gives a loopback client
        public Dictionary<string, string> countries = new Dictionary<string, string>(); // client address -> country
        public int maxAccountsPerDevice = 3;
        public long newAccountGold;
        [JsonIgnore] public HashSet<string> tokens = new HashSet<string>();
        [JsonIgnore] public Dictionary<string, string> captchas = new Dictionary<string, string>(); // token -> code

        public static World Load(string path)
        {
            var w = JsonConvert.DeserializeObject<World>(File.ReadAllText(path));
            return w;
        }

        // The server's record of balance changes (matches, transfers, cash-outs...) that the history screens page through.
        public List<Record> records = new List<Record>();

        public void Record(Account a, string reasonCode, long change, int chipType, string desc, string game = null)
        {
            records.Add(new Record { userId = a.id, reasonCode = reasonCode, change = change, chipType = chipType, balance = chipType == 0 ? a.koin : a.gold, desc = desc, game = game, time = System.DateTime.Now });
        }

        public Account Find(string username) { return accounts.FirstOrDefault(a => a.username == username); }
        public Account Find(int id) { return accounts.FirstOrDefault(a => a.id == id); }
    }

    public class Record
    {
        public int userId, chipType;
        public string reasonCode, desc, game;
        public long change, balance;
        public System.DateTime time;
    }

    public partial class Server
    {
        public World State;
    }
}
