// Stand-in of the game's server: its in-memory data, loaded from the plain seed file beside it
// (seed.json). Tables hold rows keyed by "<type>_id"; singletons are the per-account rows.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;
using FluorineFx;

namespace GameServer
{
    public sealed class GameData
    {
        public string SeedPath { get; private set; }

        /// <summary>Shard string used for every "_db" key.</summary>
        public string Db { get; private set; }

        public string Login { get; private set; }
        public string Password { get; private set; }
        public string Token { get; private set; }

        /// <summary>Rows per entity type, in seed order.</summary>
        public Dictionary<string, List<ASObject>> Tables { get; } = new Dictionary<string, List<ASObject>>();

        /// <summary>Per-account rows sent at login (account, club config, resources, ...).</summary>
        public Dictionary<string, ASObject> Singletons { get; } = new Dictionary<string, ASObject>();

        /// <summary>Other seed sections (booster contents, login bonus, ...).</summary>
        public ASObject Extra { get; private set; }

        /// <summary>Transferplayer ids on the watch list.</summary>
        public List<long> Watchlist { get; } = new List<long>();

        /// <summary>Device tokens registered for push notifications.</summary>
        public List<string> DeviceTokens { get; } = new List<string>();

        public ASObject Account => Singletons["account"];
        public long AccountId => Num(Account["account_id"]);
        public long ClubId { get; set; }
        public ASObject Club => Find("club", ClubId);

        /// <summary>The own club's money, stars, tickets and career (one row per club).</summary>
        public ASObject Resources => Find("v_club_resources", ClubId);

        public static GameData Load(string path, string baseUrl)
        {
            var data = new GameData { SeedPath = Path.GetFullPath(path) };
            double now = NowStamp();
            using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(path), new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip }))
            {
                var root = (ASObject)FromJson(doc.RootElement, now, baseUrl);
                data.Db = (string)root["db"];
                var login = (ASObject)root["login"];
                data.Login = (string)login["name"];
                data.Password = (string)login["password"];
                data.Token = (string)login["token"];
                data.ClubId = Num(login["club_id"]);
                data.Extra = root.ContainsKey("extra") ? (ASObject)root["extra"] : new ASObject();
                foreach (var s in (ASObject)root["singletons"]) data.Singletons[s.Key] = (ASObject)s.Value;
                var defaults = root.ContainsKey("defaults") ? (ASObject)root["defaults"] : new ASObject();
                foreach (var t in (ASObject)root["tables"])
                {
                    var rows = new List<ASObject>();
                    foreach (object o in (object[])t.Value)
                    {
                        var row = (ASObject)o;
                        if (defaults.ContainsKey(t.Key))
                        {
                            foreach (var d in (ASObject)defaults[t.Key])
                            {
                                if (!row.ContainsKey(d.Key)) row[d.Key] = Clone(d.Value);
                            }
                        }
                        data.Normalize(t.Key, row);
                        rows.Add(row);
                    }
                    data.Tables[t.Key] = rows;
                }
                if (root.ContainsKey("watchlist")) data.Watchlist.AddRange(((object[])root["watchlist"]).Select(Num));
            }
            return data;
        }

        /// <summary>Fills the keys the client reads through its indexer, so the seed stays short.</summary>
        public void Normalize(string type, ASObject row)
        {
            switch (type)
            {
                case "player":
                case "transferplayer":
                    Default(row, type + "_db", Db);
                    Default(row, "club_db", Db);
                    Default(row, "best_type", row.ContainsKey("position") ? row["position"] : "MID");
                    if (!row.ContainsKey("v_slot_strengths")) row["v_slot_strengths"] = SlotStrengths(row);
                    break;
                case "match":
                    Default(row, "match_db", Db);
                    Default(row, "club_1_db", Db);
                    Default(row, "club_2_db", Db);
                    Default(row, "result", "-");
                    Default(row, "result_type", "regular");
                    foreach (string k in new[] { "corner", "fouls", "freekick", "offside", "pass", "penalty", "shots", "tack" })
                    {
                        Default(row, "stat_" + k + "_1", 0);
                        Default(row, "stat_" + k + "_2", 0);
                    }
                    Default(row, "stat_ha", 0);
                    Default(row, "stat_posession", 50);
                    for (int i = 1; i <= 9; i++) Default(row, "spqr_" + i, 0);
                    Default(row, "v_inj_time", new object[] { 0, 0 });
                    break;
                case "matchevent":
                    Default(row, "matchevent_db", Db);
                    Default(row, "match_db", Db);
                    break;
                case "formation_base":
                case "formation_preset":
                    Default(row, type + "_db", Db);
                    for (int n = 1; n <= 16; n++)
                    {
                        Default(row, "player" + n + "_id", 0);
                        if (type == "formation_preset") continue;
                        Default(row, "player" + n + "_grade", 0);
                        foreach (string k in new[] { "pass", "pass_r", "start_position", "end_position", "tack", "tack_r", "km", "shots", "goals", "ycards", "rcards", "f_comm", "f_vic" })
                        {
                            Default(row, "p" + n + "_" + k, 0);
                        }
                    }
                    break;
                default:
                    if (row.ContainsKey(type + "_id") && (type.EndsWith("_club") || type.StartsWith("stats_"))) Default(row, type + "_db", Db);
                    break;
            }
        }

        /// <summary>Strength per slot type [left, centre, right]: full on the own position, one less elsewhere.</summary>
        private static ASObject SlotStrengths(ASObject player)
        {
            double strength = player.ContainsKey("strength") ? Dbl(player["strength"]) : 0;
            string own = (player.GetValueOrDefault("position") as string ?? "").ToLowerInvariant();
            var slots = new ASObject();
            foreach (string slot in new[] { "kep", "def", "mid", "wng", "off", "def_mid", "def_wng", "mid_wng", "mid_off", "wng_off" })
            {
                double s = slot == own ? strength : Math.Max(0, strength - 1);
                slots[slot] = new object[] { s, s, s };
            }
            return slots;
        }

        private static void Default(ASObject row, string key, object value)
        {
            if (!row.ContainsKey(key)) row[key] = value;
        }

        public List<ASObject> Rows(string type)
        {
            if (!Tables.TryGetValue(type, out List<ASObject> rows))
            {
                rows = new List<ASObject>();
                Tables[type] = rows;
            }
            return rows;
        }

        public ASObject Find(string type, long id)
        {
            string key = type + "_id";
            return Rows(type).FirstOrDefault(r => r.ContainsKey(key) && Num(r[key]) == id);
        }

        public long NextId(string type)
        {
            string key = type + "_id";
            var rows = Rows(type);
            return rows.Count == 0 ? 1 : rows.Where(r => r.ContainsKey(key)).Select(r => Num(r[key])).DefaultIfEmpty(0).Max() + 1;
        }

        /// <summary>Stars live on the account (coins) and every club's resources (stars).</summary>
        public int Stars
        {
            get => (int)Num(Account["coins"]);
            set { Account["coins"] = value; foreach (ASObject r in Rows("v_club_resources")) r["stars"] = value; }
        }

        public int Money
        {
            get => (int)Num(Resources["money"]);
            set { Resources["money"] = value; Club["money"] = value; }
        }

        public static double NowStamp() => Math.Floor((DateTime.UtcNow - DateTime.UnixEpoch).TotalSeconds);

        public static long Num(object o)
        {
            switch (o)
            {
                case null: return 0;
                case bool b: return b ? 1 : 0;
                case string s: return long.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out long l) ? l : (long)double.Parse(s, CultureInfo.InvariantCulture);
                default: return (long)Convert.ToDouble(o, CultureInfo.InvariantCulture);
            }
        }

        public static double Dbl(object o) => o == null ? 0 : o is string s ? double.Parse(s, CultureInfo.InvariantCulture) : Convert.ToDouble(o, CultureInfo.InvariantCulture);

        public static bool Truth(object o) => o is bool b ? b : o is string s ? s == "1" || s.Equals("true", StringComparison.OrdinalIgnoreCase) : Num(o) != 0;

        /// <summary>An int when it fits the AMF3 integer, a double otherwise (timestamps).</summary>
        public static object Int(double v) => v == Math.Floor(v) && v >= -(1 << 28) && v < (1 << 28) ? (object)(int)v : v;

        public static object Clone(object o)
        {
            switch (o)
            {
                case IDictionary<string, object> d:
                    var c = new ASObject();
                    foreach (var e in d) c[e.Key] = Clone(e.Value);
                    return c;
                case object[] a: return a.Select(Clone).ToArray();
                default: return o;
            }
        }

        /// <summary>
        /// JSON to the reply value types: objects to ASObject (order kept), arrays to object[],
        /// whole numbers to int (double when beyond the AMF3 integer), strings "@now", "@now+N",
        /// "@now-N" to unix seconds, "{base}" in strings to the server's base URL.
        /// </summary>
        private static object FromJson(JsonElement e, double now, string baseUrl)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    var o = new ASObject();
                    foreach (JsonProperty p in e.EnumerateObject()) o[p.Name] = FromJson(p.Value, now, baseUrl);
                    return o;
                case JsonValueKind.Array:
                    return e.EnumerateArray().Select(x => FromJson(x, now, baseUrl)).ToArray();
                case JsonValueKind.String:
                    string s = e.GetString();
                    if (s.StartsWith("@now"))
                    {
                        double off = s.Length > 4 ? double.Parse(s.Substring(4), CultureInfo.InvariantCulture) : 0;
                        return now + off;
                    }
                    return s.Replace("{base}", baseUrl);
                case JsonValueKind.Number:
                    if (e.TryGetInt64(out long l)) return Int(l);
                    return e.GetDouble();
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                default: return null;
            }
        }
    }
}
