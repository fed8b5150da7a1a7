// Stand-in for the game's server: its state, kept in memory and seeded from the data file it ships (data.json).
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public class Account
    {
        public int id;
        public string username, password, displayName, avatar = "0", mobile = "", email = "", address = "", device;
        public long gold, koin;
        public bool locked, isMod;
        public int modZoneId, streamerId, gender, passport;
        public int currentRoomId;
    }

    public class World
    {
        public List<Account> accounts = new List<Account>();
        public JObject version;          // the data object of /api/version_cfg
        public string country = "VN";    // the country the geo lookup gives a loopback client
        public Dictionary<string, string> countries = new Dictionary<string, string>(); // client address -> country
        public int nextSessionId = 1, maxAccountsPerDevice = 3;
        public long newAccountGold;
        [JsonIgnore] public HashSet<string> tokens = new HashSet<string>();
        [JsonIgnore] public Dictionary<string, string> captchas = new Dictionary<string, string>(); // token -> code

        public static World Load(string path)
        {
            var w = JsonConvert.DeserializeObject<World>(File.ReadAllText(path));
            return w;
        }

        public Account Find(string username) { return accounts.FirstOrDefault(a => a.username == username); }
        public Account Find(int id) { return accounts.FirstOrDefault(a => a.id == id); }
    }

    public partial class Server
    {
        public World State;
    }
}
