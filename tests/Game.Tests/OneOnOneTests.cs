/*
 * Drives the one-on-one screen through taps and checks both what it shows and what the server
 * stores. Open and OpenChallenge bring a fresh session to the 1on1 view or to the seeded challenge
 * card. ChooseTheBuddy goes on from the 1on1 view to a buddy's direct-match options. United reads
 * the running entries from the server's v_united1on1 singleton under its Sync lock. Most tests
 * assert on server rows, stars or matchpoints and on the text from game.Show(), which is also the
 * failure message, so a failed wait prints the screen or the server's call log.
 */
using System.Linq;
using ELVABEX.MVCS.Model;
using ELVABEX.MVCS.View;
using FluorineFx;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// One-on-one: matchmaking, direct challenge and withdraw; the cup; answering a challenge from
    /// the events. Every step is a tap; the panel switches come from the ButtonClick targets the
    /// prefabs set (placeholder-counts.txt).
    /// </summary>
    public class OneOnOneTests
    {
        /// <summary>
        /// Root path of the 1on1 view; the tests append child names to it to form tap targets.
        /// </summary>
        private const string View = "/GameBootstrap/MainScreen/OneOnOneView";
        /// <summary>
        /// Full path of the challenge card that OpenChallenge opens; its buttons are tapped by
        /// appending their names.
        /// </summary>
        private const string Card = "/GameBootstrap/MainScreen/GameEventNotificationsView/_userEventWidget/_scrollRect/m_Content/UserEventOneOnOneChallenged(Clone)";

        /// <summary>Logs in and opens 1on1 from the menu.</summary>
        private static void Open(GameSession game)
        {
            game.LogInToHome();
            game.OpenMenuEntry("_btnOneOnOne");
            // WaitFor yields a bool, so the Assert turns a miss into a failure carrying the screen
            // dump.
            Assert.True(game.WaitFor("OneOnOneView"), game.Show());
        }

        /// <summary>
        /// Returns one entry of the server's v_united1on1 singleton, such as
        /// running_united_1on1_matchmaking. The as cast gives null when the entry is null or not an
        /// ASObject, and the tests read null as nothing of that kind running.
        /// </summary>
        private static ASObject United(GameSession game, string key)
        {
            // The read runs under Sync, the lock the tests also hold when they change server data.
            lock (game.Server.Sync) {
                return game.Server.Data.Singletons["v_united1on1"][key] as ASObject;
            }
        }

        [Fact]
        public void MatchmakingWithStarsSearchesAndWithdrawGivesTheStarsBack()
        {
            using (var game = new GameSession()) {
                Open(game);
                game.Do("click " + View + "/_btnChooseMatchSingle");
                game.Do("click " + View + "/_btnSingleMatchInfoNext");
                game.Do("click " + View + "/_btnMatchmakingAutomatic");
                game.Do("click " + View + "/_options/_btnDirectStartMatchStars");
                // Once the searching text shows, 100 stars have been taken: 400 left here, 500
                // again after the withdraw.
                Assert.True(game.StepUntil(() => game.Show().Contains("_matchContainer/_txtInfo: Searching for an opponent")), game.Show());
                // Automatic matchmaking is stored with strength_type random.
                Assert.Equal("random", United(game, "running_united_1on1_matchmaking")["strength_type"]);
                Assert.Equal(400, game.Server.Data.Stars);
                game.Do("click " + View + "/_matchContainer/_btnWithdraw");
                // On a miss, the message lists the server's call log, showing which request the
                // withdraw did or did not send.
                Assert.True(game.PlayUntil(() => United(game, "running_united_1on1_matchmaking") == null), string.Join("\n", game.Server.CallLog));
                // The refund shows in the premium text: 400 + 100 = 500.
                Assert.True(game.PlayUntil(() => game.Show().Contains("_txtPremium: 500")), game.Show());
            }
        }

        [Fact]
        public void DirectChallengeOfABuddyWaitsForTheOpponentAndCanBeWithdrawn()
        {
            using (var game = new GameSession()) {
                Open(game);
                ChooseTheBuddy(game);
                game.Do("click " + View + "/_optionsDirect/_btnDirectStartMatchTickets");
                // Waits until the server stores the running challenge before its fields are read.
                Assert.True(game.StepUntil(() => United(game, "running_united_1on1") != null), string.Join("\n", game.Server.CallLog));
                ASObject running = United(game, "running_united_1on1");
                Assert.Equal("pending", running["status"]);
                // Tickets cost one matchpoint: 10 before, 9 while the challenge is pending, 10
                // again after the withdraw.
                Assert.Equal(9, game.Server.Data.Resources["matchpoints"]);
                Assert.True(game.StepUntil(() => game.Show().Contains("_matchContainer/_txtStatus: Challenge pending")), game.Show());
                // The server created a united-1on1 match row against club 11, the id whose
                // v_united1on1 element ChooseTheBuddy waited for.
                Assert.Contains(game.Server.Data.Rows("match"), m => Equals(m["match_type"], "united-1on1") && Equals(m["club_2_id"], 11));

                game.Do("click " + View + "/_matchContainer/_btnWithdraw");
                Assert.True(game.PlayUntil(() => United(game, "running_united_1on1") == null), string.Join("\n", game.Server.CallLog));
                Assert.Equal(10, game.Server.Data.Resources["matchpoints"]);
            }
        }

        /// <summary>From the 1on1 screen: a single match against a buddy, SV Nordhafen's row tapped until its options show; returns the row.</summary>
        private static string ChooseTheBuddy(GameSession game)
        {
            game.Do("click " + View + "/_btnChooseMatchSingle");
            game.Do("click " + View + "/_btnSingleMatchInfoNext");
            game.Do("click " + View + "/_btnMatchmakingDirect");
            // Waiting for SV Nordhafen's name means the direct-search list has loaded.
            Assert.True(game.StepUntil(() => game.Show().Contains("_txtClubname: SV Nordhafen")), game.Show());
            // Takes the first dump line naming a OneOnOneSearchItem view and keeps its last
            // space-separated token as the row path to tap. The path is returned so a test can tap
            // the same row again.
            string row = game.Show().Split('\n').First(l => l.Contains("view OneOnOneSearchItem")).Split(' ').Last();
            game.Do("click " + row);
            // The tap has taken effect once the client asks the server for v_united1on1 of club
            // 11. The half-second wait then gives the options panel time before the caller taps
            // it.
            Assert.True(game.StepUntil(() => game.Called("getElement \"v_united1on1\" 11")), game.Show());
            game.Wait(0.5f);
            return row;
        }

        [Fact]
        public void PrepayStaysInTheStarPriceWhenTheBuddyIsChosenAgain()
        {
            using (var game = new GameSession()) {
                // 150 stars is below the 200 the price shows once prepay is on, so the star start
                // button must stay disabled.
                game.Server.Data.Stars = 150;
                Open(game);
                string row = ChooseTheBuddy(game);
                game.Do("click " + View + "/_optionsDirect/_tglPrePay");
                // Turning prepay on raises the shown star price to 200.
                game.Sees("_optionsDirect/_txtNumberStars: 200");

                // Back to the list and the same buddy again: the prepay is still on, and so in the price.
                game.Do("click " + View + "/_btnDirectOptionsBack");
                // Tapping the same row again reloads the buddy's options, and the price must still
                // include the prepay rather than drop back.
                game.Do("click " + row);
                game.Wait(0.5f);
                Assert.Contains("_optionsDirect/_txtNumberStars: 200", game.Show());
                Assert.Contains("_optionsDirect/_btnDirectStartMatchStars (disabled)", game.Show());
            }
        }

        [Fact]
        public void ChosenCupStartsAChainAndItsMatchIsSearchedAtTheCupPrice()
        {
            using (var game = new GameSession()) {
                Open(game);
                game.Do("click " + View + "/_btnChooseMatchCup");
                game.Do("click " + View + "/_btnCupInfoNext");
                // The second slide of the cup selection: the cup of 6 rounds.
                game.Do("swipe " + View + "/_slideShowCupSlection left");
                game.Do("click " + View + "/_btnCupSelectionChoose");
                // Choosing the cup makes the server store a chain. Its 6 rounds confirm that the
                // swipe reached the 6-round cup.
                Assert.True(game.StepUntil(() => United(game, "running_united_1on1_chain") != null), string.Join("\n", game.Server.CallLog));
                Assert.Equal(6, United(game, "running_united_1on1_chain")["rounds"]);

                // Waits until the cup position indicator shows the marker ending in 5 before going
                // back.
                Assert.True(game.StepUntil(() => game.Show().Contains("_cupPositionIndicator/_cupMarker(Clone)5")), game.Show());
                game.Do("click " + View + "/_btnCupSelectionBack");
                // Tapping the cup's current match in the running-cup slideshow opens the star
                // options at the cup price, 250.
                game.Do("click " + View + "/_oneOnOneRunningCup/_slideShowRunningCup/_content/OneOnOneCupActMatch(Clone)");
                Assert.Contains("_options/_txtNumberStars: 250", game.Show());
                game.Do("click " + View + "/_options/_btnDirectStartMatchStars");
                // A cup match searches under its own entry, running_united_1on1_matchmaking_cup,
                // not the single-match one.
                Assert.True(game.StepUntil(() => United(game, "running_united_1on1_matchmaking_cup") != null), string.Join("\n", game.Server.CallLog));
                // 500 - 250 = 250 stars left after starting the search.
                Assert.Equal(250, game.Server.Data.Stars);
                Assert.True(game.StepUntil(() => game.Show().Contains("_matchContainer/_txtInfo: Searching for an opponent")), game.Show());
            }
        }

        /// <summary>Logs in and opens the seeded challenge card in the events.</summary>
        private static void OpenChallenge(GameSession game)
        {
            game.LogInToHome();
            game.Do("click /GameBootstrap/MainHud/_btnEvents");
            Assert.True(game.WaitFor("GameEventNotificationsView"), game.Show());
            // _queueButtons3 selects the queue entry holding the seeded challenge, and the card is
            // then checked to come from SV Nordhafen.
            game.Do("click /GameBootstrap/MainScreen/GameEventNotificationsView/_queueButtons3");
            Assert.True(game.WaitFor("UserEventOneOnOneChallenged"), game.Show());
            Assert.Contains("_txtClubNameHome: SV Nordhafen", game.Show());
        }

        [Fact]
        public void AcceptingAChallengeWithStarsPaysAndSetsUpTheMatch()
        {
            using (var game = new GameSession()) {
                OpenChallenge(game);
                game.Do("click " + Card + "/_btnPayStars");
                Assert.True(game.StepUntil(() => United(game, "running_united_1on1") != null), string.Join("\n", game.Server.CallLog));
                // Accepting starts the match at once, with status started, unlike the pending
                // direct challenge.
                Assert.Equal("started", United(game, "running_united_1on1")["status"]);
                // 100 stars are paid: 500 - 100 = 400, also shown in _txtPremium below.
                Assert.Equal(400, game.Server.Data.Stars);
                // The challenger, club 11, is club_1 and the own club, 10, is club_2.
                Assert.Contains(game.Server.Data.Rows("match"), m => Equals(m["match_type"], "united-1on1") && Equals(m["club_1_id"], 11) && Equals(m["club_2_id"], 10));
                Assert.True(game.StepUntil(() => game.Show().Contains("_txtPremium: 400")), game.Show());
            }
        }

        [Fact]
        public void AnAcceptedChallengeGoesLiveOnTheOneOnOneScreenAndEndsWithItsResult()
        {
            using (var game = new GameSession()) {
                OpenChallenge(game);
                game.Do("click " + Card + "/_btnPayStars");
                Assert.True(game.StepUntil(() => United(game, "running_united_1on1") != null), string.Join("\n", game.Server.CallLog));
                // A short match: kick-off in a few seconds at 30 times speed, a goal of the own club
                // (away), the final whistle soon after.
                lock (game.Server.Sync) {
                    // Last() takes the match row that accepting the challenge has just added.
                    ASObject match = game.Server.Data.Rows("match").Last();
                    double now = GameServer.GameData.NowStamp();
                    match["gmt_time"] = now + 5;
                    match["v_speedup"] = 30;
                    // FindAll keeps row order; the lines below need at least three events for this
                    // match.
                    var events = game.Server.Data.Rows("matchevent").FindAll(e => Equals(e["match_id"], match["match_id"]));
                    events[1]["gmt_time"] = now + 5;
                    events[2]["gmt_time"] = now + 30;
                    // Side 2 is club_2, the own club per the row checked in the previous test; the
                    // goal row gets matchevent_id 900 and playtime 8.
                    var goal = new ASObject { { "matchevent_id", 900 }, { "match_id", match["match_id"] }, { "event_type", 2 }, { "playtime", 8 }, { "gmt_time", now + 10 }, { "side", 2 },
                        { "keyevent", new ASObject { { "player_id", 115 }, { "player_name", "Moritz Peters" }, { "playtime", 8 }, { "side", 2 }, { "event_type", "goal" } } },
                        { "snip_objs", new object[] { new ASObject { { "side", 2 }, { "is_goal", 1 }, { "keyevent_type", "goal" }, { "snip", "Peters: 0:1." } } } } };
                    game.Server.Data.Normalize("matchevent", goal);
                    game.Server.Data.Rows("matchevent").Add(goal);
                }
                // The HUD's menu button leaves the events for home first.
                game.Do("click /GameBootstrap/MainHud/_btnMain");
                Assert.True(game.WaitFor("HomeView"), game.Show());
                game.OpenMenuEntry("_btnOneOnOne");
                // The match keeps the clock's time: the screen is watched at the player's pace.
                Assert.True(game.PlayUntil(() => game.Show().Contains("_matchUpcoming/_txtResult: 0:1"), 30f), game.Show());
                Assert.Contains("_matchContainer/_txtStatus: Live", game.Show());
                // Allows up to 40 for the end after events[2]'s time. An away goal for the own
                // club reads as won, and the match report button is enabled.
                Assert.True(game.PlayUntil(() => game.Show().Contains("_matchContainer/_txtStatus: Match over"), 40f), game.Show());
                Assert.Contains("_txtInfo: The match was won.", game.Show());
                Assert.DoesNotContain("_btnMatchReport (disabled)", game.Show());
            }
        }

        [Fact]
        public void DenyingAChallengeClosesItWithoutAMatch()
        {
            using (var game = new GameSession()) {
                OpenChallenge(game);
                // The match row count before denying, used below to show that no match is created.
                int matches = game.Server.Data.Rows("match").Count;
                game.Do("click " + Card + "/_btnDeny");
                // Challenge 7 is the seeded united_1on1 row; the server marks it denied and stores
                // no running 1on1.
                Assert.True(game.StepUntil(() => Equals(game.Server.Data.Find("united_1on1", 7)["status"], "denied")), string.Join("\n", game.Server.CallLog));
                Assert.Null(United(game, "running_united_1on1"));
                Assert.Equal(matches, game.Server.Data.Rows("match").Count);
                // Waits until _queueButtons4 no longer appears in the events panel.
                Assert.True(game.StepUntil(() => !game.Show().Contains("_queueButtons4")), game.Show());
            }
        }

        [Fact]
        public void TooFewStarsDisableTheStarsButtons()
        {
            using (var game = new GameSession()) {
                // 50 stars is too few for the matchmaking star button and for paying the
                // challenge.
                game.Server.Data.Stars = 50;
                Open(game);
                game.Do("click " + View + "/_btnChooseMatchSingle");
                game.Do("click " + View + "/_btnSingleMatchInfoNext");
                game.Do("click " + View + "/_btnMatchmakingAutomatic");
                Assert.Contains("_options/_btnDirectStartMatchStars (disabled)", game.Show());
                // The events are opened straight from the HUD, so the challenge card's star button
                // is checked in the same session.
                game.Do("click /GameBootstrap/MainHud/_btnEvents");
                game.Do("click /GameBootstrap/MainScreen/GameEventNotificationsView/_queueButtons3");
                Assert.True(game.WaitFor("UserEventOneOnOneChallenged"), game.Show());
                Assert.Contains(Card + "/_btnPayStars (disabled)", game.Show());
            }
        }
    }
}
