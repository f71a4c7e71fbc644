// Stand-in of the game's server: processData and setElement, which change the in-memory data and
// answer with the changed rows as notifications.
using System;
using System.Collections.Generic;
using System.Linq;
using FluorineFx;

namespace GameServer
{
    public sealed partial class Server
    {
        private static readonly Random Draw = new Random();

        /// <summary>The booster count the game was last told by a login or a tick.</summary>
        private int _boostersTold;

        private static readonly string[] FormationKeys = new[] { "club_id", "match_id", "card_id", "formation_type_id", "marking", "engagement", "tactic", "offside_trap", "captain", "corner", "penalty", "freekick" }
            .Concat(Enumerable.Range(1, 16).Select(n => "player" + n + "_id")).ToArray();

        private ASObject ProcessData(string context, string action, IDictionary<string, object> p)
        {
            var r = new Reply(D);
            switch (context)
            {
                case "tick":
                {
                    // What changed since the last call: here the own club's money and stars, and its
                    // booster count when it changed (the deck reloads its boosters on the cache notice).
                    int boosters = D.Rows("v_card_deck_booster").Count;
                    if (boosters != _boostersTold)
                    {
                        _boostersTold = boosters;
                        D.Club["v_num_boosterpack"] = boosters;
                        r.Notify("v_cache_control", new ASObject { { "action", "remove" }, { "call", "getData" }, { "context", "cardDeckBooster" } });
                    }
                    return r.NotifyResources().Build();
                }
                case "pushNotification":
                    // The device's token is kept on register_device and dropped on unregister_device.
                    D.DeviceTokens.Remove(V(p, "device_token") as string);
                    if (action == "register_device") D.DeviceTokens.Add(V(p, "device_token") as string);
                    return r.Build();
                case "clientAction":
                case "log":
                case "sortCards":
                    return r.Build();
                case "setFormation": return SetFormation(r, p);
                case "setHalftimeCard":
                {
                    ASObject m = D.Find("match", GameData.Num(V(p, "matchId")));
                    if (m == null) return r.Fail("label_error", "No such match");
                    int side = GameData.Num(m["club_1_id"]) == D.ClubId ? 1 : 2;
                    // Without a saved lineup, the club's current one is kept for the match with the card.
                    ASObject f = Lineup(m, side);
                    if (f == null) return r.Fail("label_error", "No lineup for this match");
                    if (!f.ContainsKey("formation_base_id")) SaveLineup(m, side, f);
                    long card = GameData.Num(V(p, "cardId"));
                    if (card > 0)
                    {
                        ASObject stack = UseCard(card);
                        if (stack == null) return r.Fail("label_error", "Card not available");
                        r.Notify("v_card_stack", stack);
                    }
                    f["card_id"] = (int)card;
                    return r.Add("match", m).Add("formation_base", f).Build();
                }
                case "united1on1Matchmaking":
                case "united1on1":
                    return OneOnOne(r, context, action, p);
                case "buyBoosterPackOffer":
                {
                    ASObject offer = D.Find("boosterpack_offers", GameData.Num(V(p, "boosterpack_offer_id")));
                    if (offer == null) return r.Fail("label_error", "No such offer");
                    int price = (int)GameData.Num(offer["v_price"]);
                    if (D.Stars < price) return r.Fail("text_error_not_enough_stars", "Not enough stars.");
                    D.Stars -= price;
                    int packs = Math.Max(1, (int)GameData.Num(offer["amount"])) + (int)GameData.Num(offer.GetValueOrDefault("v_additional_amount"));
                    for (int i = 0; i < packs; i++)
                    {
                        long id = D.NextId("v_card_deck_booster");
                        D.Rows("v_card_deck_booster").Add(new ASObject
                        {
                            { "v_card_deck_booster_id", (int)id },
                            { "boosterpack", new ASObject { { "boosterpack_id", (int)id }, { "amount", 1 }, { "boosterpack_name", offer["v_boosterpack_name"] }, { "type", offer["type"] }, { "rarity", offer["v_boosterpack_rarity"] }, { "v_content", new object[0] } } }
                        });
                    }
                    D.Club["v_num_boosterpack"] = D.Rows("v_card_deck_booster").Count;
                    return r.NotifyResources().Notify("v_cache_control", new ASObject { { "action", "remove" }, { "call", "getData" }, { "context", "cardDeckBooster" } }).Build();
                }
                case "unpackBooster":
                {
                    var decks = action == "unpackAll" ? D.Rows("v_card_deck_booster").ToList() : D.Rows("v_card_deck_booster").Where(b => GameData.Num(b["v_card_deck_booster_id"]) == GameData.Num(V(p, "id"))).ToList();
                    if (decks.Count == 0) return r.Fail("label_error", "No such booster");
                    var changed = new List<ASObject>();
                    foreach (ASObject deck in decks)
                    {
                        D.Rows("v_card_deck_booster").Remove(deck);
                        var cards = DrawCards((ASObject)deck["boosterpack"]);
                        foreach (ASObject c in cards) changed.Add(AddCards(GameData.Num(c["id"]), (int)GameData.Num(c["cnt"])));
                        r.Add("v_unpacked_booster", new ASObject { { "cards", cards } });
                    }
                    D.Club["v_num_boosterpack"] = D.Rows("v_card_deck_booster").Count;
                    foreach (ASObject s in changed.Distinct()) r.Notify("v_card_stack", s);
                    return r.Notify("club", D.Club).Build();
                }
                case "buyUserOffer":
                {
                    ASObject offer = D.Rows("v_user_offer").FirstOrDefault(o => Equals(o["handlerId"], V(p, "handlerId")));
                    if (offer == null) return r.Add("result", Result(false)).Build();
                    int price = (int)GameData.Num(V(offer["price"] as IDictionary<string, object>, "stars"));
                    if (D.Stars < price) return r.Fail("text_error_not_enough_stars", "Not enough stars.");
                    D.Stars -= price;
                    D.Rows("v_user_offer").Remove(offer);
                    // The game reads false as "sold out": an offer is bought once.
                    return r.Add("result", Result(false)).NotifyResources().Build();
                }
                case "userEvents":
                {
                    ASObject ev = D.Find("club_user_event", GameData.Num(V(p, "clubUserEventId")));
                    if (ev == null) return r.Add("result", Result(false)).Build();
                    ev["v_is_new"] = 0;
                    if (action == "collect")
                    {
                        // The rewards once; the card leaves the list when it is then reported viewed.
                        if (GameData.Truth(ev.GetValueOrDefault("v_collected"))) return r.Add("result", Result(false)).Build();
                        ev["v_collected"] = 1;
                        foreach (object o in ev.GetValueOrDefault("v_rewards") as object[] ?? new object[0])
                        {
                            if (o is ASObject reward && Equals(reward.GetValueOrDefault("reward_type"), "money")) D.Money += (int)GameData.Num(reward["amount"]);
                        }
                        return r.Add("result", Result(true)).NotifyResources().Build();
                    }
                    D.Rows("club_user_event").Remove(ev);
                    D.Rows("club_user_event_history").Insert(0, ev);
                    return r.Build();
                }
                case "rewardLoginBonus":
                {
                    ASObject clubConfig = D.Find("v_config_club", D.ClubId);
                    var config = (ASObject)clubConfig["club_config"];
                    bool grant = !GameData.Truth(config.GetValueOrDefault("login_bonus_rewarded"));
                    if (grant)
                    {
                        config["login_bonus_rewarded"] = 1;
                        D.Money += (int)GameData.Num(D.Extra["login_bonus_money"]);
                        r.Notify("v_config_club", clubConfig).NotifyResources();
                    }
                    return r.Add("result", Result(grant)).Build();
                }
                case "SaiBookProduct":
                    // No store receipt can be verified here: the purchase is not credited.
                    return r.Add("v_sai_status_code", new ASObject { { "code", 402 } }).Build();
            }
            return r.Build();
        }

        private ASObject SetFormation(Reply r, IDictionary<string, object> p)
        {
            ASObject m = D.Find("match", GameData.Num(V(p, "match_id")));
            if (m == null) return r.Fail("label_error", "No such match");
            long club = V(p, "club_id") == null ? D.ClubId : GameData.Num(V(p, "club_id"));
            int side = GameData.Num(m["club_1_id"]) == club ? 1 : 2;
            ASObject f = D.Find("formation_base", GameData.Num(m["formation_base_id" + side])) ?? SaveLineup(m, side, new ASObject { { "formation_base_db", D.Db } });
            FillLineup(f, p, club, m);

            if (V(p, "preset_slots_ids") is IDictionary<string, object> slots)
            {
                foreach (object presetId in slots.Values)
                {
                    ASObject preset = D.Rows("formation_preset").FirstOrDefault(x => GameData.Num(x["club_id"]) == club && GameData.Num(x.GetValueOrDefault("slot")) == GameData.Num(presetId));
                    if (preset == null) continue;
                    foreach (string k in FormationKeys)
                    {
                        if (k != "match_id" && p.ContainsKey(k)) preset[k] = p[k];
                    }
                }
            }
            return r.Add("result", Result(new ASObject { { "formation_base", f } })).Notify("match", m).Build();
        }

        /// <summary>Keeps the lineup as the side's saved one for the match: a new row with its own id.</summary>
        private ASObject SaveLineup(ASObject m, int side, ASObject f)
        {
            f["formation_base_id"] = (int)D.NextId("formation_base");
            D.Rows("formation_base").Add(f);
            m["formation_base_id" + side] = f["formation_base_id"];
            return f;
        }

        /// <summary>Sets the lineup fields that the source holds, for the club in the match.</summary>
        private void FillLineup(ASObject f, IDictionary<string, object> source, long club, ASObject m)
        {
            foreach (string k in FormationKeys.Where(source.ContainsKey)) f[k] = source[k];
            f["club_id"] = (int)club;
            f["match_id"] = m["match_id"];
            D.Normalize("formation_base", f);
        }

        private ASObject OneOnOne(Reply r, string context, string action, IDictionary<string, object> p)
        {
            ASObject u = D.Singletons["v_united1on1"];
            double now = GameData.NowStamp();
            var chain = u["running_united_1on1_chain"] as ASObject;
            bool cup = chain != null && !(V(p, "united1on1ChainId") is string) && GameData.Num(V(p, "united1on1ChainId")) > 0;
            switch (context + "/" + action)
            {
                case "united1on1Matchmaking/create":
                case "united1on1/invite":
                {
                    // A match costs 100 stars (+100 prepaid for the opponent) or 1 ticket; a cup match the chain's costs.
                    var costs = cup ? (ASObject)chain["v_costs"] : null;
                    string pay = V(p, "paymentType") as string;
                    int price = pay == "mp" ? (cup ? (int)GameData.Num(costs["mp"]) : 1) : (cup ? (int)GameData.Num(costs["stars"]) : 100) + (GameData.Truth(V(p, "prepay")) ? 100 : 0);
                    string fail = Pay(pay, price);
                    if (fail != null) return r.Fail(fail, "Not enough " + (pay == "mp" ? "tickets." : "stars."));
                    long id = D.NextId("united_1on1");
                    var row = new ASObject
                    {
                        { "united_1on1_id", (int)id }, { "club_id", (int)D.ClubId }, { "club_db", D.Db }, { "status", "created" }, { "stamp", now },
                        { "handicap", (int)GameData.Num(V(p, "handicap")) }, { "with_overtime", (int)GameData.Num(V(p, "overtime")) }, { "with_penalty", (int)GameData.Num(V(p, "penalty")) },
                        { "strength_type", V(p, "strengthType") }, { "payment_type", pay }, { "price", price }, { "v_costs", new ASObject() }, { "v_match", null }
                    };
                    D.Rows("united_1on1").Add(row);
                    if (action == "create")
                    {
                        row["united_1on1_matchmaking_id"] = (int)id;
                        u[cup ? "running_united_1on1_matchmaking_cup" : "running_united_1on1_matchmaking"] = row;
                        break;
                    }
                    // A direct challenge waits for the invited club; its match is set up at once.
                    ASObject opponent = D.Find("club", GameData.Num(V(p, "clubId")));
                    if (opponent == null) { Pay(pay, -price); return r.Fail("label_error", "No such club."); }
                    row["status"] = "pending";
                    row["opponent_club_id"] = opponent["club_id"];
                    row["v_match"] = NewOneOnOneMatch(r, D.ClubId, GameData.Num(opponent["club_id"]), now + 600, row);
                    u[cup ? "running_united_1on1_cup" : "running_united_1on1"] = row;
                    break;
                }
                case "united1on1Matchmaking/cancel":
                case "united1on1/cancel":
                {
                    // Withdrawing ends the entry and gives its price back.
                    long id = GameData.Num(V(p, action == "cancel" && context == "united1on1" ? "united1on1Id" : "united1on1MatchmakingId"));
                    ASObject row = D.Find("united_1on1", id);
                    if (row == null) return r.Fail("label_error", "No such 1on1.");
                    row["status"] = "cancelled";
                    Pay(row["payment_type"] as string, -(int)GameData.Num(row["price"]));
                    foreach (string k in new[] { "running_united_1on1", "running_united_1on1_cup", "running_united_1on1_matchmaking", "running_united_1on1_matchmaking_cup" })
                    {
                        if (ReferenceEquals(u[k], row)) u[k] = null;
                    }
                    if (row["v_match"] is ASObject m) D.Rows("match").RemoveAll(x => GameData.Num(x["match_id"]) == GameData.Num(m["match_id"]));
                    break;
                }
                case "united1on1/accept":
                case "united1on1/deny":
                {
                    // An incoming challenge: accepting pays its price (or was prepaid) and sets up the match.
                    ASObject row = D.Find("united_1on1", GameData.Num(V(p, "united1on1Id")));
                    if (row == null || !Equals(row["status"], "pending") || GameData.Num(row["opponent_club_id"]) != D.ClubId) return r.Fail("label_error", "This challenge is no longer open.");
                    if (action == "deny")
                    {
                        row["status"] = "denied";
                        CloseChallengeEvent(r, row);
                        break;
                    }
                    string pay = V(p, "paymentType") as string;
                    var costs = (ASObject)row["v_costs"];
                    int price = GameData.Truth(row.GetValueOrDefault("prepaid")) ? 0 : (int)GameData.Num(costs[pay == "mp" ? "mp" : "stars"]);
                    string fail = Pay(pay, price);
                    if (fail != null) return r.Fail(fail, "Not enough " + (pay == "mp" ? "tickets." : "stars."));
                    row["status"] = "started";
                    CloseChallengeEvent(r, row);
                    row["v_match"] = NewOneOnOneMatch(r, GameData.Num(row["club_id"]), D.ClubId, now + 600, row);
                    u["running_united_1on1"] = row;
                    break;
                }
                case "united1on1/startChain":
                    u["running_united_1on1_chain"] = new ASObject
                    {
                        { "united_1on1_chain_id", (int)D.NextId("united_1on1") }, { "rounds", (int)GameData.Num(V(p, "rounds")) }, { "current", 0 }, { "status", "running" },
                        { "v_costs", GameData.Clone(D.Extra["cup_costs"]) }, { "v_connected_1on1", new object[0] }
                    };
                    D.Rows("united_1on1").Add(new ASObject { { "united_1on1_id", u["running_united_1on1_chain"] is ASObject c ? c["united_1on1_chain_id"] : 0 }, { "status", "chain" } });
                    break;
                default:
                    return r.Fail("label_error", "Unknown action " + context + "/" + action);
            }
            return r.Notify("v_united1on1", u).NotifyResources().Build();
        }

        /// <summary>An answered challenge's event card leaves the list (the client never reports it viewed).</summary>
        private void CloseChallengeEvent(Reply r, ASObject challenge)
        {
            foreach (ASObject ev in D.Rows("club_user_event").Where(e => Equals((e["data_user_event"] as ASObject)?["name"], "1on1_challenged") && GameData.Num(e["param"]) == GameData.Num(challenge["united_1on1_id"])).ToList())
            {
                D.Rows("club_user_event").Remove(ev);
                D.Rows("club_user_event_history").Insert(0, ev);
            }
            r.Notify("v_user_event_list", D.Rows("club_user_event").Cast<object>().ToArray());
        }

        /// <summary>Takes (or, negative, gives back) the price in stars or tickets ("mp"); the error code when too little.</summary>
        private string Pay(string paymentType, int price)
        {
            if (paymentType == "mp")
            {
                var res = D.Resources;
                if (GameData.Num(res["matchpoints"]) < price) return "text_error_not_enough_matchpoints";
                res["matchpoints"] = (int)(GameData.Num(res["matchpoints"]) - price);
                return null;
            }
            if (paymentType != "stars" || price == 0) return null;
            if (D.Stars < price) return "text_error_not_enough_stars";
            D.Stars -= price;
            return null;
        }

        /// <summary>A 1on1 match row between two clubs, added to the matches; its v_match summary.</summary>
        private ASObject NewOneOnOneMatch(Reply r, long club1, long club2, double kickoff, ASObject oneOnOne)
        {
            long id = D.NextId("match");
            var m = new ASObject
            {
                { "match_id", (int)id }, { "match_type", "united-1on1" }, { "club_1_id", (int)club1 }, { "club_2_id", (int)club2 },
                { "club_1_name", D.Find("club", club1)?["name"] }, { "club_2_name", D.Find("club", club2)?["name"] },
                { "gmt_time", kickoff }, { "played", 0 }, { "goals_1", 0 }, { "goals_2", 0 }, { "united_id", oneOnOne["united_1on1_id"] }
            };
            foreach (var e in new ASObject { { "season", D.Singletons["v_config_game"]["season_current"] }, { "ccode", D.Db }, { "number", 0 }, { "v_is_running", 0 }, { "v_speedup", 1 }, { "v_formation_deadline", 0 }, { "club_1_avatar", "" }, { "club_2_avatar", "" }, { "formation_base_id1", 0 }, { "formation_base_id2", 0 }, { "layer", 0 }, { "division", 0 }, { "league_id", 0 } })
            {
                m[e.Key] = e.Value;
            }
            D.Normalize("match", m);
            D.Rows("match").Add(m);
            r.Notify("match", m);
            // Its arena info (the home club's arena, full), kick-off and final whistle, as the liveticker reads them.
            ASObject home = D.Find("club", club1);
            long seats = Math.Max(1, GameData.Num(home?.GetValueOrDefault("arena_seating")));
            var arena = new ASObject { { "info1", home?.GetValueOrDefault("arena_name") ?? home?["name"] }, { "info2", (int)seats }, { "info3", (int)seats } };
            foreach (var e in new[] { new object[] { 1, kickoff - 60, -1, "label_liveticker_arena_info", arena }, new object[] { 10, kickoff, 0, "label_kickoff_first_half", null }, new object[] { 24, Whistle(m), 90, "label_end", null } })
            {
                var row = new ASObject { { "matchevent_id", (int)D.NextId("matchevent") }, { "match_id", (int)id }, { "event_type", e[0] }, { "gmt_time", e[1] }, { "playtime", e[2] }, { "side", 0 }, { "caption", e[3] }, { "infos", e[4] } };
                D.Normalize("matchevent", row);
                D.Rows("matchevent").Add(row);
            }
            return new ASObject { { "match_id", (int)id }, { "gmt_time", kickoff } };
        }

        /// <summary>A match's final whistle by the clock: its kick-off plus the playing time (two halves and the
        /// break) at its speed-up.</summary>
        private static double Whistle(ASObject m) => GameData.Dbl(m["gmt_time"]) + (90 + 15) * 60.0 / Math.Max(1, GameData.Num(m.GetValueOrDefault("v_speedup")));

        /// <summary>Ends each match whose final whistle has passed (its end event's time, else its
        /// kick-off plus the playing time at its speed-up): played, with the result its goal events
        /// make. A 1on1 whose match ended becomes the last one, played. The changed rows, for the
        /// game to be told.</summary>
        private List<KeyValuePair<string, object>> EndMatches()
        {
            var told = new List<KeyValuePair<string, object>>();
            ASObject u = D.Singletons["v_united1on1"];
            foreach (ASObject m in D.Rows("match").Where(m => !GameData.Truth(m["played"])))
            {
                long id = GameData.Num(m["match_id"]);
                var events = D.Rows("matchevent").Where(e => GameData.Num(e["match_id"]) == id).ToList();
                ASObject end = events.FirstOrDefault(e => GameData.Num(e["event_type"]) == 24);
                if ((end != null ? GameData.Dbl(end["gmt_time"]) : Whistle(m)) > GameData.NowStamp()) continue;
                var goals = new int[3];
                foreach (ASObject e in events)
                {
                    if (e.GetValueOrDefault("keyevent") is IDictionary<string, object> k && Equals(k["event_type"], "goal")) goals[GameData.Num(k["side"])]++;
                }
                m["played"] = 1;
                m["v_is_running"] = 0;
                m["goals_1"] = goals[1];
                m["goals_2"] = goals[2];
                m["result"] = goals[1] + ":" + goals[2];
                told.Add(new KeyValuePair<string, object>("match", m));
                foreach (string kind in new[] { "", "_cup" })
                {
                    if (u["running_united_1on1" + kind] is ASObject row && row["v_match"] is ASObject vm && GameData.Num(vm["match_id"]) == id)
                    {
                        row["status"] = "played";
                        u["last_united_1on1" + kind] = row;
                        u["running_united_1on1" + kind] = null;
                        told.Add(new KeyValuePair<string, object>("v_united1on1", u));
                    }
                }
            }
            return told;
        }

        // ---- setElement ----

        private ASObject SetElement(string type, long id, string action, IDictionary<string, object> p)
        {
            var r = new Reply(D);
            switch (type + "/" + action)
            {
                case "player/trikot_number":
                {
                    ASObject pl = OwnPlayer(id);
                    if (pl == null) return r.Fail("label_error", "No such player");
                    long number = GameData.Num(V(p, "trikot_number"));
                    if (OwnPlayers().Any(x => x != pl && GameData.Num(x.GetValueOrDefault("trikot_number")) == number)) return r.Fail("label_error", "The number is taken.");
                    pl["trikot_number"] = (int)number;
                    return r.Notify("player", pl).Build();
                }
                case "player/play_card":
                {
                    ASObject pl = OwnPlayer(id);
                    if (pl == null) return r.Fail("label_error", "No such player");
                    long cardId = GameData.Num(V(p, "cardId"));
                    if (cardId == 0) return r.Build();
                    ASObject card = D.Find("card", cardId);
                    // The card's value (trigger_threshold): points on a 0-100 condition, days of injury healed,
                    // the weeks of the offer a contract card signs, or the talent points that fill a talent slot.
                    double value = card == null ? 0 : GameData.Dbl(card["trigger_threshold"]);
                    bool contract = card != null && Equals(card["context"], "contract");
                    ASObject offer = contract ? ContractOffer(pl, (long)value) : null;
                    if (contract && offer == null) return r.Fail("label_error", "This contract is not offered.");
                    ASObject stack = UseCard(cardId);
                    if (card == null || stack == null) return r.Fail("label_error", "Card not available");
                    if (V(p, "nickname") is string nick) pl["nickname"] = nick;
                    if (offer != null) SignContract(pl, offer);
                    string sub = card["subcategory"] as string;
                    switch (sub)
                    {
                        case "form":
                        case "stamina":
                        case "freshness": pl["prop_" + sub] = Math.Min(100, GameData.Dbl(pl.GetValueOrDefault("prop_" + sub)) + value); break;
                        case "injury": pl["injury_days"] = (int)Math.Max(0, GameData.Num(pl.GetValueOrDefault("injury_days")) - value); pl["bruise_days"] = 0; pl["v_bruised"] = 0; break;
                        case "train_talent":
                        {
                            // One point on the next slot; a full slot is activated and its progress starts again.
                            int progress = (int)GameData.Num(pl.GetValueOrDefault("talent_progress")) + 1;
                            bool full = progress >= value;
                            pl["talent_progress"] = full ? 0 : progress;
                            pl["talent_activated"] = (int)GameData.Num(pl.GetValueOrDefault("talent_activated")) + (full ? 1 : 0);
                            break;
                        }
                    }
                    return r.Notify("player", pl).Notify("v_card_stack", stack).Build();
                }
                case "player/contract":
                {
                    ASObject pl = OwnPlayer(id);
                    if (pl == null) return r.Fail("label_error", "No such player");
                    int weeks = (int)GameData.Num(V(p, "v_contract_duration"));
                    ASObject offer = ContractOffer(pl, weeks);
                    if (offer == null || !GameData.Truth(offer.GetValueOrDefault("valid"))) return r.Fail("label_error", "This contract is not offered.");
                    SignContract(pl, offer);
                    return r.Notify("player", pl).NotifyResources().Build();
                }
                case "player/change_type":
                {
                    ASObject pl = OwnPlayer(id);
                    if (pl == null) return r.Fail("label_error", "No such player");
                    pl["training_type"] = (V(p, "type") as string ?? "").ToUpperInvariant();
                    // Training away from the current position runs a two-week malus.
                    pl["v_type_changed_malus_days"] = Equals(pl["training_type"], pl.GetValueOrDefault("position")) ? 0 : 14;
                    return r.Notify("player", pl).Build();
                }
                case "player/on_transfer":
                {
                    ASObject pl = OwnPlayer(id);
                    if (pl == null) return r.Fail("label_error", "No such player");
                    var t = (ASObject)GameData.Clone(pl);
                    t.Remove("player_id");
                    t.Remove("player_db");
                    t["transferplayer_id"] = (int)D.NextId("transferplayer");
                    t["transferplayer_db"] = D.Db;
                    t["startprice"] = Math.Max(1, (int)GameData.Num(pl.GetValueOrDefault("sv")));
                    t["act_bid"] = 0; t["agent_max_bid"] = 0; t["bidder_club_id"] = 0; t["counter_bids"] = 0; t["v_bid"] = 0; t["v_observe"] = 0; t["finished"] = 0;
                    t["transfer_stamp"] = GameData.NowStamp() + 2 * 86400.0;
                    D.Normalize("transferplayer", t);
                    D.Rows("transferplayer").Add(t);
                    pl["club_id"] = 0;
                    return r.Notify("player", pl).Notify("transferplayer", t).Build();
                }
                case "transferplayer/agent_bid":
                {
                    ASObject t = D.Find("transferplayer", id);
                    if (t == null || GameData.Truth(t.GetValueOrDefault("finished"))) return r.Fail("label_error", "The auction is over.");
                    long bid = GameData.Num(V(p, "bid"));
                    long act = GameData.Num(t.GetValueOrDefault("act_bid"));
                    bool leading = GameData.Num(t.GetValueOrDefault("bidder_club_id")) == D.ClubId;
                    double pct = GameData.Dbl(D.Singletons["v_config_transfer"].GetValueOrDefault("next_bid_pct"));
                    long min = leading ? GameData.Num(t.GetValueOrDefault("agent_max_bid")) + 1 : act > 0 ? (long)Math.Ceiling(act * (pct > 0 ? pct : 1.1)) : GameData.Num(t.GetValueOrDefault("startprice"));
                    if (bid < min) return r.Fail("label_error", "The bid is too low.");
                    if (bid > D.Money) return r.Fail("label_error", "Not enough money.");
                    if (!leading) t["act_bid"] = (int)(act > 0 ? min : GameData.Num(t.GetValueOrDefault("startprice")));
                    t["agent_max_bid"] = (int)bid;
                    t["bidder_club_id"] = (int)D.ClubId;
                    t["counter_bids"] = (int)GameData.Num(t.GetValueOrDefault("counter_bids")) + 1;
                    t["v_bid"] = 1;
                    var bids = t.GetValueOrDefault("last_bids") as ASObject ?? new ASObject();
                    bids["b" + bids.Count] = new ASObject { { "club_db", D.Db }, { "clubname", D.Club["name"] }, { "bid", t["act_bid"] } };
                    t["last_bids"] = bids;
                    if (!D.Watchlist.Contains(id)) D.Watchlist.Add(id);
                    return r.Notify("transferplayer", t).Build();
                }
                case "transfer_watchlist/set":
                case "transfer_watchlist/delete":
                {
                    long tid = GameData.Num(V(p, "transferplayer_id"));
                    ASObject t = D.Find("transferplayer", tid);
                    if (t == null) return r.Fail("label_error", "No such player");
                    D.Watchlist.Remove(tid);
                    if (action == "set") D.Watchlist.Add(tid);
                    t["v_observe"] = action == "set" ? 1 : 0;
                    return r.Build();
                }
                case "account_club/activate":
                {
                    ASObject ac = D.Find("account_club", id);
                    if (ac == null) return r.Fail("label_error", "No such club");
                    D.ClubId = GameData.Num(ac["club_id"]);
                    return r.Build();
                }
                case "account_setting_pushnotification/set_filter":
                {
                    ASObject s = D.Find(type, id);
                    if (s == null) return r.Fail("label_error", "No such setting");
                    foreach (var e in p) s[e.Key] = GameData.Truth(e.Value);
                    return r.Build();
                }
                case "club_building_upgrades/buy":
                case "club_building_upgrades/extend":
                {
                    ASObject o = action == "buy"
                        ? D.Rows("upgrade_offer").FirstOrDefault(x => GameData.Num(x["building_upgrades_id"]) == GameData.Num(V(p, "building_upgrade_id")))
                        : D.Rows("upgrade_offer").FirstOrDefault(x => GameData.Num(x.GetValueOrDefault("v_clubBuildingId")) == GameData.Num(V(p, "club_building_upgrade_id")) && GameData.Num(x.GetValueOrDefault("v_clubBuildingId")) != 0);
                    if (o == null) return r.Fail("label_error", "No such upgrade");
                    int price = (int)GameData.Num(GameData.Truth(o.GetValueOrDefault("v_isDiscounted")) ? o["v_discountPrice"] : o["price"]);
                    if (D.Stars < price) return r.Fail("text_error_not_enough_stars", "Not enough stars.");
                    D.Stars -= price;
                    int days = (int)GameData.Num(o.GetValueOrDefault("contract_duration"));
                    if (action == "buy")
                    {
                        o["v_status"] = "active";
                        o["v_clubBuildingId"] = (int)D.NextId("club_building_upgrades");
                        D.Rows("club_building_upgrades").Add(new ASObject { { "club_building_upgrades_id", o["v_clubBuildingId"] }, { "building_upgrades_id", o["building_upgrades_id"] }, { "visible", 1 }, { "valid_till", GameData.NowStamp() + days * 86400.0 } });
                        o["v_remainingDays"] = days;
                    }
                    else
                    {
                        o["v_remainingDays"] = (int)GameData.Num(o.GetValueOrDefault("v_remainingDays")) + days;
                    }
                    return r.NotifyResources().Notify("v_shop_offer_states", D.Singletons["v_shop_offer_states"]).Notify("v_cache_control", new ASObject { { "action", "remove" }, { "call", "getData" }, { "context", "buildingUpgradeOffers" } }).Build();
                }
                case "global_shop_offer/buy":
                {
                    ASObject o = D.Find(type, id);
                    if (o == null) return r.Fail("label_error", "No such offer");
                    int max = (int)GameData.Num(o.GetValueOrDefault("v_max_buy"));
                    int bought = (int)GameData.Num(o.GetValueOrDefault("bought"));
                    if (max > 0 && bought >= max) return r.Fail("label_error", "Sold out.");
                    int price = (int)GameData.Num(o["v_package_price"]);
                    if (D.Stars < price) return r.Fail("text_error_not_enough_stars", "Not enough stars.");
                    D.Stars -= price;
                    o["bought"] = bought + 1;
                    foreach (ASObject item in (object[])o["v_package_items"])
                    {
                        int amount = (int)GameData.Num(item["amount"]);
                        switch (item["type"] as string)
                        {
                            case "stars": D.Stars += amount; break;
                            case "money": D.Money += amount; break;
                            case "card":
                                if (item.GetValueOrDefault("v_data") is IDictionary<string, object> data) r.Notify("v_card_stack", AddCards(GameData.Num(V(data, "card_id")), amount));
                                break;
                        }
                    }
                    return r.Notify("global_shop_offer", o).NotifyResources().Build();
                }
                case "global_shop_offer/activate":
                {
                    ASObject o = D.Find(type, id);
                    if (o == null) return r.Fail("label_error", "No such offer");
                    o["status"] = "active";
                    return r.Add("result", Result((int)id)).Notify("global_shop_offer", o).Build();
                }
                case "v_shop_premium_offer/book":
                {
                    ASObject o = D.Find(type, id);
                    if (o == null) return r.Fail("label_error", "No such offer");
                    int price = GameData.Truth(o.GetValueOrDefault("isFree")) ? 0 : (int)GameData.Num(o["price"]);
                    if (D.Stars < price) return r.Fail("text_error_not_enough_stars", "Not enough stars.");
                    D.Stars -= price;
                    double until = Math.Max(GameData.NowStamp(), GameData.Dbl(D.Account.GetValueOrDefault("package_duration"))) + GameData.Num(o["days"]) * 86400.0;
                    D.Account["package_duration"] = until;
                    D.Account["v_is_premium"] = 1;
                    foreach (ASObject res in D.Rows("v_club_resources")) res["premiumDuration"] = until;
                    return r.NotifyResources().Build();
                }
            }
            return r.Fail("label_error", "Unknown action " + type + "/" + action);
        }

        /// <summary>A pack's cards drawn at random from the card table: its offer's count per rarity
        /// (v_rand_content), the rest of v_cards_in_pack of the pack's own rarity; as [{id, cnt}].</summary>
        private object[] DrawCards(ASObject pack)
        {
            ASObject offer = D.Rows("boosterpack_offers").First(o => Equals(o["v_boosterpack_name"], pack["boosterpack_name"]));
            var rarities = (offer["v_rand_content"] as ASObject ?? new ASObject()).SelectMany(e => Enumerable.Repeat(e.Key, (int)GameData.Num(e.Value))).ToList();
            rarities.AddRange(Enumerable.Repeat((string)offer["v_boosterpack_rarity"], (int)GameData.Num(offer["v_cards_in_pack"]) - rarities.Count));
            var ids = rarities.Select(rarity =>
            {
                var pool = D.Rows("card").Where(c => Equals(c["rarity"], rarity)).ToList();
                return GameData.Num(pool[Draw.Next(pool.Count)]["card_id"]);
            });
            return ids.GroupBy(id => id).Select(g => (object)new ASObject { { "id", (int)g.Key }, { "cnt", g.Count() } }).ToArray();
        }

        private ASObject OwnPlayer(long id) => OwnPlayers().FirstOrDefault(x => GameData.Num(x["player_id"]) == id);

        /// <summary>The player's offered contract of that many weeks (v_available_contracts); null when none.</summary>
        private static ASObject ContractOffer(ASObject pl, long weeks) => (pl.GetValueOrDefault("v_available_contracts") as object[] ?? new object[0]).OfType<ASObject>().FirstOrDefault(c => GameData.Num(c["duration"]) == weeks);

        /// <summary>The player's new contract: the offer's weeks from now, at its wage.</summary>
        private static void SignContract(ASObject pl, ASObject offer)
        {
            int weeks = (int)GameData.Num(offer["duration"]);
            pl["v_contract_duration"] = weeks;
            pl["contract_runtime"] = weeks;
            pl["v_contract_remaining_weeks"] = weeks;
            pl["wage"] = offer["wage"];
            pl["contract_end"] = GameData.NowStamp() + weeks * 7 * 86400.0;
        }

        /// <summary>Plays one card of the stack; null when none is left.</summary>
        private ASObject UseCard(long cardId)
        {
            ASObject stack = D.Rows("v_card_stack").FirstOrDefault(s => GameData.Num(s["card_id"]) == cardId);
            // "amount" is what the club owns, "played" what it has used of it; the game shows the difference.
            if (stack == null || GameData.Num(stack["amount"]) - GameData.Num(stack.GetValueOrDefault("played")) <= 0) return null;
            stack["played"] = (int)GameData.Num(stack.GetValueOrDefault("played")) + 1;
            return stack;
        }

        private ASObject AddCards(long cardId, int count)
        {
            ASObject stack = D.Rows("v_card_stack").FirstOrDefault(s => GameData.Num(s["card_id"]) == cardId);
            if (stack == null)
            {
                stack = new ASObject { { "v_card_stack_id", (int)D.NextId("v_card_stack") }, { "card_id", (int)cardId }, { "amount", 0 }, { "played", 0 }, { "is_hidden", 0 }, { "card_not_usable", 0 }, { "max_cards_allowed_for_club", 99 } };
                D.Rows("v_card_stack").Add(stack);
            }
            stack["amount"] = (int)GameData.Num(stack["amount"]) + count;
            return stack;
        }
    }
}
