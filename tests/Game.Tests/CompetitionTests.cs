/*
 * Tests that drive one booted game through its menus, each with its own GameSession that the using
 * block disposes. They wait on the host's shown screen for texts or views and then assert on that
 * snapshot and on the server's call log. Several tests first change the server's data under
 * Server.Sync, the lock the server's own thread also takes. Some shift match and event timestamps
 * against GameData.NowStamp() so that a match stands at a chosen minute when the liveticker opens.
 */
using FluorineFx;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>League table, match schedule, match report and the liveticker.</summary>
    public class CompetitionTests
    {
        /// <summary>
        /// Host paths; a row index is appended directly to the clone's name, so MatchRow + "4" is
        /// the fifth row, counted from 0.
        /// </summary>
        private const string Matches = "/GameBootstrap/MainScreen/MatchesView";
        private const string MatchRow = Matches + "/_scrollRectMatchItems/m_Content/MatchViewRowItem(Clone)";
        private const string LeagueRow = "/GameBootstrap/MainScreen/LeagueView/_scrollRectLeagueItems/m_Content/LeagueViewRowItem(Clone)";
        private const string Ticker = "/GameBootstrap/MainScreen/LivetickerView";

        [Fact]
        public void LeagueTableShowsTheTwelveClubsOfTheOwnLeague()
        {
            using (var game = new GameSession()) {
                game.LogInToHome();
                game.OpenMenuEntry("_btnLeague");
                // Waiting for the last row (index 11) first means the table is filled before the
                // single snapshot that the following asserts read.
                Assert.True(game.WaitForText(LeagueRow + "11/_txtClub: SV Hochberg"), game.Show());
                string shown = game.Show();
                Assert.Contains(LeagueRow + "0/_txtClub: TSV Bergtal", shown);
                Assert.Contains(LeagueRow + "2/_txtClub: FC Manager", shown);
                Assert.Contains(LeagueRow + "2/_txtPoints: 7", shown);
                Assert.Contains(LeagueRow + "2/_txtGoals: 7:4", shown);
                // Called matches by prefix, so this is only the start of the logged call: the
                // league request with season, layer and division 1.
                Assert.True(game.Called("getElements \"league\" \"de\" {season:1,layer:1,division:1}"));
                // Tapping another club opens its profile.
                game.Do("click " + LeagueRow + "0");
                Assert.True(game.WaitFor("ProfileView"), game.Show());
            }
        }

        [Fact]
        public void LeagueWithoutTwelveClubsShowsNoTable()
        {
            using (var game = new GameSession()) {
                lock (game.Server.Sync) {
                    // Club 21's row goes before login, so the game's first league request already
                    // gets the shorter table.
                    game.Server.Data.Rows("league").RemoveAll(row => Equals(row["club_id"], 21));
                }
                game.LogInToHome();
                game.OpenMenuEntry("_btnLeague");
                // Waiting for the call first ties the later checks to the server's reply rather
                // than to the view's state before any request.
                Assert.True(game.StepUntil(() => game.Called("getElements \"league\""), 600), game.Show());
                var noLeague = GameObject.Find("/GameBootstrap/MainScreen/LeagueView/_txtNoLeague").GetComponent<Text>();
                // The no-league hint is a Text whose enabled flag the view switches; the test
                // polls that flag directly instead of the shown text.
                Assert.True(game.StepUntil(() => noLeague.enabled, 600), game.Show());
                // No path with the row prefix may show at all, so not even a partial table is
                // listed.
                Assert.DoesNotContain(LeagueRow, game.Show());
            }
        }

        [Fact]
        public void MatchScheduleListsResultsTheRunningAndTheComingMatches()
        {
            using (var game = new GameSession()) {
                game.LogInToHome();
                game.OpenMenuEntry("_btnMatches");
                Assert.True(game.WaitForText(MatchRow + "4/_txtOpponent: Union Ostheim"), game.Show());
                string shown = game.Show();
                Assert.Contains(MatchRow + "0/_txtOpponent: SV Nordhafen", shown);
                Assert.Contains(MatchRow + "0/_txtGoals: 2:1", shown);
                Assert.Contains(MatchRow + "1/_txtGoals: 1:1", shown);
                Assert.Contains(MatchRow + "2/_txtOpponent: TSV Bergtal", shown);
                // Row 3 has no goals line, unlike the played and running rows above it.
                Assert.DoesNotContain(MatchRow + "3/_txtGoals", shown);
            }
        }

        [Fact]
        public void MatchFilterHidesLeagueMatchesAndAComingMatchOpensTheLineup()
        {
            using (var game = new GameSession()) {
                game.LogInToHome();
                game.OpenMenuEntry("_btnMatches");
                Assert.True(game.WaitForText(MatchRow + "4/_txtOpponent"), game.Show());
                game.Do("click " + MatchRow + "4");
                Assert.True(game.WaitFor("LineupView"), game.Show());
                // The lineup view replaced the schedule, so the test opens the schedule again and
                // waits for its rows.
                game.OpenMenuEntry("_btnMatches");
                Assert.True(game.WaitForText(MatchRow + "4/_txtOpponent"), game.Show());
                // The filter button opens the filter panel; closing it applies the toggles.
                game.Do("click " + Matches + "/_btnFilter");
                game.Do("click " + Matches + "/_pnlFilter/_tglLeagueFilter");
                game.Do("click " + Matches + "/_btnFilter");
                // The check is only that no match row remains once the filter closes; polling
                // covers the reload after closing.
                Assert.True(game.StepUntil(() => !game.Show().Contains(MatchRow), 600), game.Show());
            }
        }

        [Fact]
        public void TappingAPlayedMatchOpensItsReportWithKeyEventsAndStatistics()
        {
            // Peters is sent off late in the match.
            using (var game = GameSession.AtHome(data => data.Rows("keyevent").Add(new ASObject {
                { "keyevent_id", 5 }, { "match_id", 1001 }, { "event_type", "red_card" }, { "player_id", 115 },
                { "player_name", "Moritz Peters" }, { "playtime", 85 }, { "side", 1 } }))) {
                // AtHome has already run the seed under the lock and logged in, so only the menu
                // step remains.
                game.OpenMenuEntry("_btnMatches");
                Assert.True(game.WaitForText(MatchRow + "0/_txtGoals: 2:1"), game.Show());
                game.Do("click " + MatchRow + "0");
                Assert.True(game.WaitForText("_txtActorHome: Moritz Peters"), game.Show());
                string shown = game.Show();
                Assert.Contains("/MatchReportView/_matchOverview/_txtResult: 2:1", shown);
                Assert.Contains("_txtActorAway: Jan Wolf", shown);
                Assert.Contains("_txtActorAway: Luis Busch", shown);
                Assert.Contains("/_matchReportStatsSheet/_txtShotsHome: 11", shown);
                // The home lineup as it ended: the sent-off Peters (position 11) is off the pitch.
                Assert.Contains("/_formationHomeSheet/_txtLineup: Formation: 4-4-2", shown);
                // Pos10's jersey number shows while Pos11's does not.
                Assert.Contains("/_formationHomeSheet/_playingFieldWidget/_positionOverlays/Pos10/Jersey/_txtNumber", shown);
                Assert.DoesNotContain("/_formationHomeSheet/_playingFieldWidget/_positionOverlays/Pos11/Jersey/_txtNumber", shown);
                // Played two weeks ago: older than the liveticker lifetime, so no replay.
                Assert.DoesNotContain("/MatchReportView/_btnLiveticker", shown);
                // The report is fetched once per match by its id; only the call's prefix is
                // compared.
                Assert.True(game.Called("getData \"matchReport\" {matchId:1001}"));
            }
        }

        [Fact]
        public void ARecentReportOffersTheLivetickerReplay()
        {
            // The replay's events start without the arena info before kick-off.
            using (var game = GameSession.AtHome(data => {
                // Kick-off one hour (3600 s) before now, against two weeks for match 1001, puts
                // this match inside the replay window.
                data.Find("match", 1002)["gmt_time"] = GameServer.GameData.NowStamp() - 3600;
                data.Rows("matchevent").RemoveAll(e => (int)e["matchevent_id"] == 16);
            })) {
                game.OpenMenuEntry("_btnMatches");
                Assert.True(game.WaitForText(MatchRow + "1/_txtGoals: 1:1"), game.Show());
                game.Do("click " + MatchRow + "1");
                // Show lists buttons as "button <path>" lines, so this waits for the replay button
                // itself to appear.
                Assert.True(game.WaitForText("button /GameBootstrap/MainScreen/MatchReportView/_btnLiveticker"), game.Show());
                game.Do("click /GameBootstrap/MainScreen/MatchReportView/_btnLiveticker");
                Assert.True(game.WaitFor("LivetickerView"), game.Show());
                Assert.True(game.WaitForText(Ticker + "/_scoreBoard/_txtGoalsHome: 1"), game.Show());
                // The replay runs on until the final whistle message for the 1:1.
                Assert.True(game.WaitForText("_txtMessage: Final whistle: 1:1."), game.Show());
            }
        }

        [Fact]
        public void LivetickerOpenedInTheFirstHalfShowsTheScoreSoFar()
        {
            using (var game = new GameSession()) {
                // Five minutes earlier in the match: about minute 40, after the goal of minute 17.
                lock (game.Server.Sync) {
                    // Adding 300 s to the kick-off and to every event of match 1003 moves the
                    // whole match five minutes later and keeps the gaps between events; the casts
                    // assume gmt_time is held as a double.
                    game.Server.Data.Find("match", 1003)["gmt_time"] = (double)game.Server.Data.Find("match", 1003)["gmt_time"] + 300;
                    foreach (var e in game.Server.Data.Rows("matchevent").FindAll(e => (int)e["match_id"] == 1003)) {
                        e["gmt_time"] = (double)e["gmt_time"] + 300;
                    }
                }
                game.LogInToHome();
                game.OpenMenuEntry("_btnMatches");
                Assert.True(game.WaitForText(MatchRow + "2/_txtOpponent: TSV Bergtal"), game.Show());
                game.Do("click " + MatchRow + "2");
                Assert.True(game.WaitFor("LivetickerView"), game.Show());
                // The 5-second bound keeps this to the score at opening; the default 600 would
                // leave time for later events to change it.
                Assert.True(game.WaitForText(Ticker + "/_scoreBoard/_txtGoalsHome: 1", 5f), game.Show());
                Assert.Contains(Ticker + "/_scoreBoard/_txtGoalsAway: 0", game.Show());
            }
        }

        [Fact]
        public void LivetickerShowsClockSnippetsScoreAndTheNextGoalLive()
        {
            using (var game = new GameSession()) {
                // Match 1004 runs at the same time, with a snippet of its own soon after the goal.
                double now = GameServer.GameData.NowStamp();
                lock (game.Server.Sync) {
                    ASObject other = game.Server.Data.Find("match", 1004);
                    // Match 1004 kicked off 690 s before now, is marked running and has speedup 6.
                    other["gmt_time"] = now - 690;
                    other["v_speedup"] = 6;
                    other["v_is_running"] = 1;
                    var kickoff = new ASObject { { "matchevent_id", 901 }, { "match_id", 1004 }, { "event_type", 10 }, { "playtime", 0 }, { "gmt_time", now - 690 }, { "side", 0 } };
                    // The snippet is due 26 s after now, which is later than the goal checked
                    // below.
                    var snippet = new ASObject { { "matchevent_id", 902 }, { "match_id", 1004 }, { "event_type", 9 }, { "playtime", 58 }, { "gmt_time", now + 26 }, { "side", 1 },
                        { "snip_objs", new object[] { new ASObject { { "home_player_id", 100 }, { "away_player_id", 0 }, { "side", 1 }, { "snip", "Keller claims the cross." } } } } };
                    foreach (ASObject e in new[] { kickoff, snippet }) {
                        game.Server.Data.Normalize("matchevent", e);
                        game.Server.Data.Rows("matchevent").Add(e);
                    }
                }
                game.LogInToHome();
                game.OpenMenuEntry("_btnMatches");
                Assert.True(game.WaitForText(MatchRow + "2/_txtOpponent: TSV Bergtal"), game.Show());
                game.Do("click " + MatchRow + "2");
                Assert.True(game.WaitFor("LivetickerView"), game.Show());
                // Second half at six times speed: 1:1 after the goals of minute 17 and 50.
                Assert.True(game.WaitForText("_txtMessage: Hahn rises above Hahn and heads in: 1:1."), game.Show());
                string shown = game.Show();
                Assert.Contains(Ticker + "/_scoreBoard/_txtGoalsHome: 1", shown);
                Assert.Contains(Ticker + "/_scoreBoard/_txtGoalsAway: 1", shown);
                // A range of minutes, since the clock keeps moving between the wait and the
                // snapshot.
                Assert.Matches(Ticker + "/_clockWidget/_txtMinutes: 5[5-7]", shown);
                Assert.Contains("_txtMessage: Roth dribbles past Peters and shoots just wide.", shown);
                Assert.Contains("_txtCaption: Half time", shown);
                // The goal of minute 57 comes while watching; the board counts it.
                Assert.True(game.WaitForText(Ticker + "/_scoreBoard/_txtGoalsHome: 2", 5000f), game.Show());
                Assert.Contains("Peters slots it in: 2:1!", game.Show());
                Assert.Contains("_txtShirtNumberHome: 16", game.Show());
                // The other match's snippet leaves this board's scorer in place.
                game.PlayUntil(() => GameServer.GameData.NowStamp() > now + 28, 20f);
                // This shows the events of match 1004 were fetched, yet its snippet left this
                // board's scorer unchanged.
                Assert.True(game.Called("getData \"ticker\" {action:\"get_matchevents\",match_id:1004"));
                Assert.Contains("_txtShirtNumberHome: 16", game.Show());
                Assert.True(game.Called("getData \"ticker\" {action:\"get_matchevents\",match_id:1003"));
                // The live table follows the ticks: a later standing shows without reopening.
                Assert.Contains(Ticker + "/_livetable/_scrollRectLeagueItems/m_Content/LeagueViewRowItem(Clone)2/_txtPoints: 7", game.Show());
                lock (game.Server.Sync) {
                    // Club 10's points change on the server alone, so the row can only update
                    // through the ticker's own polling.
                    game.Server.Data.Rows("league").Find(row => Equals(row["club_id"], 10))["points"] = 8;
                }
                Assert.True(game.WaitForText(Ticker + "/_livetable/_scrollRectLeagueItems/m_Content/LeagueViewRowItem(Clone)2/_txtPoints: 8"), game.Show());
            }
        }

        [Fact]
        public void TheLivetickerOfALeagueMatchThatEndedInTheSessionShowsItsFinalScore()
        {
            using (var game = new GameSession()) {
                // Match 1003, running at login, plays its last minutes soon after; the game's
                // liveticker takes them in the background.
                double end = GameServer.GameData.NowStamp() + 8;
                lock (game.Server.Sync) {
                    foreach (var e in game.Server.Data.Rows("matchevent").FindAll(e => (int)e["matchevent_id"] >= 9 && (int)e["matchevent_id"] <= 11)) {
                        // Events 9, 10 and 11 land at end - 2, end - 1 and end; for example id 9
                        // gives end - 11 + 9 = end - 2.
                        e["gmt_time"] = end - 11 + (int)e["matchevent_id"];
                    }
                }
                game.LogInToHome();
                // Plays at real pace until a second past the last event (at most 20 s), while no
                // liveticker view is open.
                game.PlayUntil(() => GameServer.GameData.NowStamp() > end + 1, 20f);
                game.OpenMenuEntry("_btnMatches");
                // The schedule row now shows the 2:1 that the background ticker took in.
                Assert.True(game.WaitForText(MatchRow + "2/_txtGoals: 2:1"), game.Show());
                game.Do("click " + MatchRow + "2");
                Assert.True(game.WaitFor("MatchReportView"), game.Show());
                game.Do("click /GameBootstrap/MainScreen/MatchReportView/_btnLiveticker");
                Assert.True(game.WaitForText(Ticker + "/_scoreBoard/_txtGoalsHome: 2"), game.Show());
                Assert.Contains(Ticker + "/_scoreBoard/_txtGoalsAway: 1", game.Show());
            }
        }

        [Fact]
        public void TheOneOnOneScreenWithoutAMatchLetsTheRunningLeagueMatchGoOn()
        {
            using (var game = new GameSession()) {
                game.LogInToHome();
                game.OpenMenuEntry("_btnOneOnOne");
                Assert.True(game.WaitFor("OneOnOneView"), game.Show());
                // The league match scores its goal of minute 57 while the 1on1 screen is open.
                game.Wait(60f);
                game.OpenMenuEntry("_btnMatches");
                Assert.True(game.WaitForText(MatchRow + "2/_txtOpponent: TSV Bergtal"), game.Show());
                game.Do("click " + MatchRow + "2");
                Assert.True(game.WaitFor("LivetickerView"), game.Show());
                // The goal that fell while the other screen was open now counts on the board.
                Assert.True(game.WaitForText(Ticker + "/_scoreBoard/_txtGoalsHome: 2", 5000f), game.Show());
            }
        }
    }
}
