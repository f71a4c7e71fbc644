// Stand-in of the game's server: the seven procedures (getData, getElement, getElements, getInfo,
// getTranslation, processData, setElement), answered from and applied to the in-memory data.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using FluorineFx;

namespace GameServer
{
    public sealed partial class Server
    {
        private GameData D => Data;

        private ASObject Call(string procedure, List<object> a, Dictionary<string, object> headers)
        {
            switch (procedure)
            {
                case "getInfo": return GetInfo(S(a, 0));
                case "getTranslation": return Translation(V(P(a, 2), "lcode") as string);
                case "getData": return S(a, 0) == "main" ? Login(headers) : GetData(S(a, 0), P(a, 1));
                case "getElement": return GetElement(S(a, 0), GameData.Num(At(a, 1)));
                case "getElements": return GetElements(S(a, 0), P(a, 2), (int)GameData.Num(At(a, 3)), (int)GameData.Num(At(a, 4)), At(a, 5) as string, At(a, 6) as string);
                case "processData": return ProcessData(S(a, 0), S(a, 1), P(a, 2));
                case "setElement": return SetElement(S(a, 0), GameData.Num(At(a, 1)), S(a, 2), P(a, 3));
                default: return new Reply(D).Fail("label_error", "Unknown procedure " + procedure);
            }
        }

        private static object At(List<object> a, int i) => i < a.Count ? a[i] : null;
        private static string S(List<object> a, int i) => At(a, i) as string ?? "";
        private static IDictionary<string, object> P(List<object> a, int i) => At(a, i) as IDictionary<string, object> ?? new Dictionary<string, object>();
        private static object V(IDictionary<string, object> p, string k) => p != null && p.TryGetValue(k, out object v) ? v : null;

        // ---- login ----

        private ASObject Login(Dictionary<string, object> headers)
        {
            var r = new Reply(D);
            if (headers.TryGetValue("Token", out object tokenHeader))
            {
                if (!(V(tokenHeader as IDictionary<string, object>, "key") is string key) || key != D.Token)
                {
                    return r.Meta("token_delete", 1).NotOk();
                }
            }
            else
            {
                string alias = null, pass = null;
                foreach (var h in headers)
                {
                    if (h.Key == "pellanix" || h.Key == "RequestPersistentHeader") continue;
                    Credentials(h.Value, ref alias, ref pass);
                }
                if (alias == null || !string.Equals(alias.Trim(), D.Login, StringComparison.OrdinalIgnoreCase) || !PasswordMatches(pass))
                {
                    return r.Fail("label_login_failed", "Unknown user name or wrong password.");
                }
            }

            r.Meta("token", D.Token);
            foreach (string t in new[] { "account", "v_config_general", "v_config_game", "v_config_player", "v_config_transfer", "v_config_match" })
            {
                r.Notify(t, D.Singletons[t]);
            }
            r.Notify("v_config_club", D.Find("v_config_club", D.ClubId));
            r.Notify("club", D.Club);
            r.Notify("v_club_resources", D.Resources);
            foreach (string t in new[] { "v_shop_offer_states", "v_united1on1", "v_tick_interval" })
            {
                r.Notify(t, D.Singletons[t]);
            }
            r.Notify("league", OwnLeague());
            foreach (ASObject p in OwnPlayers()) r.Notify("player", p);
            foreach (ASObject s in D.Rows("v_card_stack")) r.Notify("v_card_stack", s);
            r.Notify("v_user_event_list", D.Rows("club_user_event").Cast<object>().ToArray());
            _boostersTold = D.Rows("v_card_deck_booster").Count;
            r.Add("v_config_lang", D.Singletons["v_config_lang"]);
            return r.Build();
        }

        /// <summary>The credentials header as the game's NetConnection sends it: a map with a user and a
        /// password key, or a list [user, password].</summary>
        private static void Credentials(object content, ref string alias, ref string pass)
        {
            if (content is IDictionary<string, object> d)
            {
                foreach (var e in d)
                {
                    string k = e.Key.ToLowerInvariant();
                    if (!(e.Value is string s)) continue;
                    if (k.Contains("pass")) pass = s;
                    else if (k.Contains("user") || k.Contains("alias") || k.Contains("name") || k.Contains("login")) alias = s;
                }
            }
            else if (content is IList l && l.Count >= 2)
            {
                alias = l[0] as string;
                pass = l[1] as string;
            }
        }

        /// <summary>The game sends md5(password) followed by a login id.</summary>
        private bool PasswordMatches(string pass)
        {
            if (pass == null) return false;
            byte[] hash = MD5.HashData(Encoding.Latin1.GetBytes(D.Password));
            string md5 = Convert.ToHexString(hash).ToLowerInvariant();
            return pass.StartsWith(md5, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>The texts of the asked language from the seed's "translations" (under "extra"), if it
        /// has them; otherwise an empty reply, and the game keeps the translation it has.</summary>
        private ASObject Translation(string lcode)
        {
            var r = new Reply(D);
            if (lcode != null && D.Extra.TryGetValue("translations", out object all) && ((ASObject)all).TryGetValue(lcode, out object texts))
            {
                r.Add("translation", texts);
            }
            return r.Build();
        }

        // ---- getInfo ----

        private ASObject GetInfo(string context)
        {
            var r = new Reply(D);
            switch (context)
            {
                case "gateway": return r.Add("v_config_gateway", D.Singletons["v_config_gateway"]).Build();
                case "configInfo": return r.Add("v_config_info", D.Singletons["v_config_info"]).Build();
                case "configTransfer": return r.Add("v_config_transfer", D.Singletons["v_config_transfer"]).Build();
            }
            return r.Build();
        }

        // ---- getData ----

        private ASObject GetData(string context, IDictionary<string, object> p)
        {
            var r = new Reply(D);
            switch (context)
            {
                case "transfers":
                {
                    int offset = (int)GameData.Num(V(p, "offset"));
                    int limit = V(p, "limit") == null ? 25 : (int)GameData.Num(V(p, "limit"));
                    var filter = V(p, "filter") as IDictionary<string, object> ?? new Dictionary<string, object>();
                    foreach (ASObject t in D.Rows("transferplayer").Where(t => !GameData.Truth(t.GetValueOrDefault("finished")) && filter.All(f => Passes(t, f.Key == "type" ? "position" : f.Key, f.Value))).Skip(offset).Take(limit > 0 ? limit : int.MaxValue))
                    {
                        r.Add("transferplayer", t);
                    }
                    return r.Build();
                }
                case "transfersWatchlist":
                {
                    var entries = D.Watchlist.Select(id => D.Find("transferplayer", id)).Where(t => t != null).Select(t => (object)new ASObject { { "v_transferplayer", t } }).ToArray();
                    return r.Add("result", Result(new ASObject { { "watchlistEntries", entries } })).Build();
                }
                case "liveTable":
                {
                    var table = new ASObject();
                    int i = 1;
                    foreach (ASObject l in LeagueTable(OwnLeague())) table["league" + (i++).ToString("D2")] = l;
                    return r.Add("v_live_table", table).Build();
                }
                case "matches":
                {
                    long club = V(p, "club_id") == null ? D.ClubId : GameData.Num(V(p, "club_id"));
                    var mine = D.Rows("match").Where(m => GameData.Num(m["club_1_id"]) == club || GameData.Num(m["club_2_id"]) == club).OrderBy(m => GameData.Dbl(m["gmt_time"])).ToList();
                    if (V(p, "season") != null) mine = mine.Where(m => GameData.Num(m.GetValueOrDefault("season")) == GameData.Num(V(p, "season"))).ToList();
                    if (GameData.Truth(V(p, "checkForRunningMatches")))
                    {
                        int past = V(p, "loadPastMatches") == null ? 2 : (int)GameData.Num(V(p, "loadPastMatches"));
                        int next = V(p, "loadUpcomingMatches") == null ? 3 : (int)GameData.Num(V(p, "loadUpcomingMatches"));
                        var played = mine.Where(m => GameData.Truth(m["played"])).ToList();
                        mine = played.Skip(Math.Max(0, played.Count - past)).Concat(mine.Where(m => !GameData.Truth(m["played"])).Take(next)).ToList();
                    }
                    if (string.Equals(V(p, "order") as string, "DESC", StringComparison.OrdinalIgnoreCase)) mine.Reverse();
                    foreach (ASObject m in mine) r.Add("match", m);
                    // The own club's matches also as notifications: the game keeps a match only from
                    // those (a push notification opens the lineup or liveticker of a kept one).
                    if (club == D.ClubId) foreach (ASObject m in mine) r.Notify("match", m);
                    return r.Build();
                }
                case "matchReport":
                {
                    ASObject m = D.Find("match", GameData.Num(V(p, "matchId")));
                    if (m == null) return r.Fail("label_error", "No such match");
                    r.Add("match", m);
                    for (int side = 1; side <= 2; side++)
                    {
                        r.Add("club", D.Find("club", GameData.Num(m["club_" + side + "_id"])));
                        ASObject f = D.Find("formation_base", GameData.Num(m["formation_base_id" + side]));
                        if (f != null) r.Add("formation_base", f);
                    }
                    for (int side = 1; side <= 2; side++)
                    {
                        long club = GameData.Num(m["club_" + side + "_id"]);
                        foreach (ASObject pl in D.Rows("player").Where(x => GameData.Num(x["club_id"]) == club)) r.Add("player", pl);
                    }
                    foreach (ASObject k in D.Rows("keyevent").Where(k => GameData.Num(k["match_id"]) == GameData.Num(m["match_id"]))) r.Add("keyevent", k);
                    return r.Build();
                }
                case "clubSearch":
                {
                    string name = (V(p, "name") as string ?? "").ToLowerInvariant();
                    int limit = V(p, "limit") == null ? 25 : (int)GameData.Num(V(p, "limit"));
                    // type "club" looks at club names, "account" at manager names, "all" at both.
                    string kind = V(p, "type") as string ?? "all";
                    foreach (ASObject c in D.Rows("club").Where(c => kind != "account" && ((string)c["name"]).ToLowerInvariant().Contains(name) || kind != "club" && (Manager(c)?["alias"] as string ?? "").ToLowerInvariant().Contains(name)).Take(limit))
                    {
                        ASObject league = D.Rows("league").FirstOrDefault(l => GameData.Num(l["club_id"]) == GameData.Num(c["club_id"]));
                        r.Add("search_result", new ASObject
                        {
                            { "search_result_id", c["club_id"] }, { "club_id", c["club_id"] }, { "club_db", c["club_db"] }, { "club_name", c["name"] }, { "account_alias", Manager(c)?["alias"] ?? "" },
                            { "lcode", Manager(c)?["lcode"] }, { "strength11", c["strength11"] }, { "career_level", c.GetValueOrDefault("v_career_level") },
                            { "league_layer", league?["layer"] }, { "league_pos", league?["position"] }, { "league_flag", league?["ccode"] }, { "league_name", league == null ? null : "League " + league["layer"] + "." + league["division"] }
                        });
                    }
                    return r.Build();
                }
                case "statsPlayerSingle":
                    foreach (ASObject s in D.Rows("stats_player").Where(s => V(p, "player_id") == null || GameData.Num(s["player_id"]) == GameData.Num(V(p, "player_id")))) r.Add("stats_player", s);
                    return r.Build();
                case "buddylist":
                    foreach (ASObject b in D.Rows("buddylist").Where(b => V(p, "buddyType") == null || Equals(b.GetValueOrDefault("buddyType"), V(p, "buddyType")))) r.Add("buddylist", b);
                    return r.Build();
                case "ticker":
                {
                    // The match's events from the given minute on, future ones too: the client holds
                    // those back until their time comes.
                    long match = GameData.Num(V(p, "match_id"));
                    double from = V(p, "from") == null ? -5 : GameData.Dbl(V(p, "from"));
                    foreach (ASObject e in D.Rows("matchevent").Where(e => GameData.Num(e["match_id"]) == match && GameData.Dbl(e["playtime"]) >= from)) r.Add("matchevent", e);
                    return r.Build();
                }
                case "getShopOffers":
                    foreach (string t in new[] { "boosterpack_offers", "global_shop_offer", "v_user_offer" })
                    {
                        // A global offer is in the shop once it is active (an event's offer is activated first).
                        foreach (ASObject o in D.Rows(t).Where(o => t != "global_shop_offer" || Equals(o.GetValueOrDefault("status"), "active"))) r.Add(t, o);
                    }
                    return r.Build();
                case "premiumAccountOffers": return AddAll(r, "v_shop_premium_offer");
                case "buildingUpgradeOffers": return AddAll(r, "upgrade_offer");
                case "getBoosterOffers": return AddAll(r, "boosterpack_offers");
                case "cardDeckBooster": return AddAll(r, "v_card_deck_booster");
                case "saiPackages": return r.Add("v_mobile_shop_products", new ASObject { { "normal", D.Rows("shop_product").Cast<object>().ToArray() } }).Build();
                case "accountSettingPushNotification": return AddAll(r, "account_setting_pushnotification");
            }
            return r.Build();
        }

        private ASObject AddAll(Reply r, string type)
        {
            foreach (ASObject o in D.Rows(type)) r.Add(type, o);
            return r.Build();
        }

        private static ASObject Result(object value) => new ASObject { { "value", value } };

        /// <summary>Whether a transfer player passes one filter: a {min, max} range or an equal value.</summary>
        private static bool Passes(ASObject t, string key, object want)
        {
            if (!(want is IDictionary<string, object> range)) return Equals(t.GetValueOrDefault(key), want);
            double v = GameData.Dbl(t.GetValueOrDefault(key));
            return v >= GameData.Dbl(V(range, "min")) && v <= GameData.Dbl(V(range, "max"));
        }

        /// <summary>The club's manager account; null for a computer club.</summary>
        private ASObject Manager(ASObject club) => GameData.Num(club["account_id"]) == D.AccountId ? D.Account : D.Find("account", GameData.Num(club["account_id"]));

        /// <summary>The club's figures that follow from its players: count, team value, youngest and oldest.</summary>
        private void ClubStats(ASObject s)
        {
            var players = D.Rows("player").Where(x => GameData.Num(x["club_id"]) == GameData.Num(s["club_id"])).OrderBy(x => GameData.Num(x["age"])).ToList();
            s["cs_player_num"] = players.Count;
            s["cs_team_value"] = GameData.Int(players.Sum(x => GameData.Dbl(x["sv"])));
            if (players.Count == 0) return;
            s["cs_player_youngest"] = players[0]["age"];
            s["cs_player_youngest_id"] = players[0]["player_id"];
            s["cs_player_oldest"] = players[^1]["age"];
            s["cs_player_oldest_id"] = players[^1]["player_id"];
        }

        private IEnumerable<ASObject> OwnPlayers() => D.Rows("player").Where(x => GameData.Num(x["club_id"]) == D.ClubId);

        private ASObject OwnLeague() => D.Rows("league").FirstOrDefault(l => GameData.Num(l["club_id"]) == D.ClubId);

        private IEnumerable<ASObject> LeagueTable(ASObject own)
        {
            if (own == null) return Enumerable.Empty<ASObject>();
            return D.Rows("league").Where(l => Same(l, own, "season") && Same(l, own, "layer") && Same(l, own, "division")).OrderBy(l => GameData.Num(l["position"]));
        }

        private static bool Same(ASObject a, ASObject b, string k) => GameData.Num(a.GetValueOrDefault(k)) == GameData.Num(b.GetValueOrDefault(k));

        // ---- getElement / getElements ----

        private ASObject GetElement(string type, long id)
        {
            var r = new Reply(D);
            switch (type)
            {
                case "v_match_influence": return r.Add(type, D.Singletons[type]).Build();
                case "v_united1on1": return r.Add(type, D.Singletons[type]).Build();
                case "v_user_event_history_list":
                    return r.Add(type, new ASObject { { "cueh_list", D.Rows("club_user_event_history").Cast<object>().ToArray() } }).Build();
                case "account":
                    return GameData.Num(D.Account["account_id"]) == id ? r.Add(type, D.Account).Build() : AddFound(r, type, id);
                case "v_liveticker_match": return Liveticker(r, D.Find("match", id));
                case "stats_player":
                {
                    ASObject s = D.Find(type, id) ?? D.Rows(type).FirstOrDefault(x => GameData.Num(x["player_id"]) == id);
                    ASObject pl = D.Find("player", id);
                    if (s == null && pl != null)
                    {
                        // A season row made from the player, so the reply is never empty.
                        s = new ASObject { { "stats_player_id", (int)id }, { "stats_player_db", D.Db }, { "player_id", (int)id }, { "club_id", pl["club_id"] }, { "type", pl["position"] }, { "save_type", "seasonal" }, { "season", 1 } };
                        foreach (string k in new[] { "age", "trikot_number", "goals_season", "goals_career", "matches_played", "matches_played_season" }) if (pl.ContainsKey(k)) s[k] = pl[k];
                    }
                    return s == null ? r.Fail("label_error", "No stats") : r.Add(type, s).Build();
                }
            }
            return AddFound(r, type, id);
        }

        private ASObject AddFound(Reply r, string type, long id)
        {
            ASObject row = D.Find(type, id);
            return row == null ? r.Build() : r.Add(type, row).Build();
        }

        private ASObject Liveticker(Reply r, ASObject m)
        {
            if (m == null) return r.Build();
            var ticker = new ASObject();
            for (int side = 1; side <= 2; side++)
            {
                long club = GameData.Num(m["club_" + side + "_id"]);
                var players = new ASObject();
                int i = 1;
                foreach (ASObject pl in D.Rows("player").Where(x => GameData.Num(x["club_id"]) == club)) players["player" + (i++).ToString("D2")] = pl;
                var part = new ASObject();
                part[side == 1 ? "club_home" : "club_away"] = D.Find("club", club);
                ASObject f = Lineup(m, side);
                if (f != null) part["formation_base"] = f;
                part["players"] = players;
                ticker[side == 1 ? "home" : "away"] = part;
            }
            ticker["match"] = new ASObject { { "match", m } };
            return r.Add("v_liveticker_match", ticker).Build();
        }

        /// <summary>A side's lineup for the match: the one saved for it, else the club's current one
        /// (its standard or first preset, as the lineup view takes it, else its last saved lineup).</summary>
        private ASObject Lineup(ASObject m, int side)
        {
            ASObject saved = D.Find("formation_base", GameData.Num(m["formation_base_id" + side]));
            if (saved != null) return saved;
            long club = GameData.Num(m["club_" + side + "_id"]);
            ASObject current = D.Rows("formation_preset").Where(x => GameData.Num(x["club_id"]) == club).OrderBy(x => Equals(x.GetValueOrDefault("label"), "standard") ? 0 : 1).ThenBy(x => GameData.Num(x.GetValueOrDefault("slot"))).FirstOrDefault()
                               ?? D.Rows("formation_base").LastOrDefault(x => GameData.Num(x["club_id"]) == club);
            if (current == null) return null;
            var f = new ASObject();
            FillLineup(f, current, club, m);
            return f;
        }

        private ASObject GetElements(string type, IDictionary<string, object> p, int from, int count, string orderBy, string orderDir)
        {
            var r = new Reply(D);
            if (type == "stats_club") D.Rows(type).ForEach(ClubStats);
            IEnumerable<ASObject> rows = D.Rows(type);
            foreach (var e in p)
            {
                if (e.Key == "active") continue;
                string key = e.Key;
                string want = Convert.ToString(e.Value, System.Globalization.CultureInfo.InvariantCulture);
                rows = rows.Where(x => !x.ContainsKey(key) || Convert.ToString(x[key], System.Globalization.CultureInfo.InvariantCulture) == want
                                       || (x[key] != null && !(x[key] is string) && e.Value != null && !(e.Value is string) && GameData.Dbl(x[key]) == GameData.Dbl(e.Value)));
            }
            if (!string.IsNullOrEmpty(orderBy))
            {
                rows = string.Equals(orderDir, "desc", StringComparison.OrdinalIgnoreCase)
                    ? rows.OrderByDescending(x => GameData.Dbl(x.GetValueOrDefault(orderBy) is string ? 0 : x.GetValueOrDefault(orderBy)))
                    : rows.OrderBy(x => GameData.Dbl(x.GetValueOrDefault(orderBy) is string ? 0 : x.GetValueOrDefault(orderBy)));
            }
            if (from > 0) rows = rows.Skip(from);
            if (count > 0) rows = rows.Take(count);
            foreach (ASObject row in rows) r.Add(type, row);
            return r.Build();
        }
    }
}
