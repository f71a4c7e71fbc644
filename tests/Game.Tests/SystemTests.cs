/*
 * Drives a game session started at the home screen through text commands sent with Do. It reads
 * the scene back as the text Show returns and checks that text along with the server's rows and
 * call counts. Each test builds its own GameSession in a using block, sometimes editing the seed
 * data first through the AtHome lambda. Reads and writes of Server.Data and Server.CallLog happen
 * inside lock on Server.Sync. Waits poll a predicate with StepUntil, PlayUntil or WaitFor, and
 * every failed wait prints the whole Show text as its message.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The event inbox and its log, push notifications, and the flows the system starts: tick, resume, version, maintenance, errors, debug logout.</summary>
    public class SystemTests
    {
        /// <summary>
        /// Root path of the event notifications view; the other event paths here are built by
        /// appending to it.
        /// </summary>
        private const string Events = "/GameBootstrap/MainScreen/GameEventNotificationsView";
        /// <summary>
        /// Collect button of the match-result card; "(Clone)" is the name Unity gives an
        /// instantiated prefab, so the path only matches once the card is in the scroll content.
        /// </summary>
        private const string Collect = Events + "/_userEventWidget/_scrollRect/m_Content/UserEventMatchResult(Clone)/_btnCollect";

        /// <summary>
        /// Prefix of the inbox counter line in the Show text; the tests append the expected count,
        /// for example Badge + "4" after one event has been checked.
        /// </summary>
        private const string Badge = "_eventsNotificationBubble/_txtCount: ";

        // ---- 42 / 43: the event inbox and its log ----

        /// <summary>Taps through the event queue to the seeded match-won card.</summary>
        private static void OpenMatchWon(GameSession game)
        {
            // Checks for the title before each click, so no click is made if the match-won card is
            // already open; otherwise it tries queue buttons 0 to 4 in turn and stops as soon as
            // the title appears.
            for (int i = 0; i < 5 && !game.Show().Contains("_txtTitle: Match won"); i++) {
                game.Do("click " + Events + "/_queueButtons" + i);
            }
            // If five clicks never reached the card, this check fails; the 50.000 € amount is the
            // reward that the collect tests expect to see added to cash.
            game.Sees("_txtAmount: 50.000 €");
        }

        [Fact]
        public void CheckingAnEventMarksItViewedAndTheBadgeDrops()
        {
            // Before the session starts, event 1's text is replaced with two link tags that carry
            // club ids, so the test can check how the view renders link markup.
            using (var game = GameSession.AtHome(d => d.Find("club_user_event", 1)["text"] =
                       "<link Object{\"club_id\":11}>SV Nordhafen</link> meets <link Object{\"club_id\":10}>FC Manager</link> today.")) {
                game.Sees(Badge + "5");
                game.Do("click /GameBootstrap/MainHud/_btnEvents");
                // The boolean from WaitFor is asserted so that a timeout fails the test with the
                // scene text instead of going on silently.
                Assert.True(game.WaitFor("GameEventNotificationsView"), game.Show());
                game.Sees("_txtTitle: Welcome");
                // The link tags must be stripped, leaving only their inner club names in the
                // rendered text.
                game.Sees("_txtSimpleText: SV Nordhafen meets FC Manager today.");
                game.Do("click " + Events + "/_queueButtons0/_btnChecked");
                // The badge does not drop at once, so the new count is polled for rather than
                // checked on the next line.
                Assert.True(game.StepUntil(() => game.Show().Contains(Badge + "4")), game.Show());
                game.Sees("_txtTitle: Match day");
                lock (game.Server.Sync) {
                    // Checking the event must also remove row 1 from the server's table, not only
                    // hide it in the view.
                    Assert.DoesNotContain(game.Server.Data.Rows("club_user_event"), e => (int)e["club_user_event_id"] == 1);
                }
            }
        }

        [Fact]
        public void DenyingAChallengeAfterEarlierEventsWentAwayShowsTheNextEvent()
        {
            using (var game = GameSession.AtHome()) {
                game.Do("click /GameBootstrap/MainHud/_btnEvents");
                Assert.True(game.WaitFor("GameEventNotificationsView"), game.Show());
                // Queue button 3 opens the fourth entry in the queue, which is the 1on1 challenge.
                game.Do("click " + Events + "/_queueButtons3");
                game.Sees("_txtTitle: 1on1 challenge");
                // Meanwhile the first two events went away on the server.
                lock (game.Server.Sync) {
                    // Removing ids 1 and 2 while the challenge is open leaves the client holding
                    // events the server no longer has when the deny is answered.
                    game.Server.Data.Rows("club_user_event").RemoveAll(e => (int)e["club_user_event_id"] <= 2);
                }
                game.Do("click " + Events + "/_userEventWidget/_scrollRect/m_Content/UserEventOneOnOneChallenged(Clone)/_btnDeny");
                // After the deny, the view must move on to a match-result card despite the two
                // missing events.
                Assert.True(game.StepUntil(() => game.Shows("UserEventMatchResult")), game.Show());
                // Waiting a second gives any late failure time to show up before the scene text is
                // searched for "Exception".
                game.Wait(1f);
                Assert.DoesNotContain("Exception", game.Show());
            }
        }

        [Fact]
        public void DismissingTheLastOfferAndLeavingReportsItViewedOnce()
        {
            // Keeps only event 6, so the inbox holds a single offer and checking it empties the
            // queue.
            using (var game = GameSession.AtHome(d => d.Rows("club_user_event").RemoveAll(e => (int)e["club_user_event_id"] != 6))) {
                game.Do("click /GameBootstrap/MainHud/_btnEvents");
                Assert.True(game.WaitFor("GameEventNotificationsView"), game.Show());
                game.Do("click " + Events + "/_queueButtons0/_btnChecked");
                // Waits for the first viewed report before leaving, so that the count below
                // measures only what leaving adds.
                Assert.True(game.StepUntil(() => game.Called("processData \"userEvents\" \"viewed\"")), game.Show());
                game.Do("click /GameBootstrap/MainHud/_btnMain");
                game.Wait(3f);
                // After three seconds there must still be exactly one viewed call, so leaving the
                // inbox did not report the offer a second time.
                Assert.Equal(1, game.Calls("processData \"userEvents\" \"viewed\""));
            }
        }

        [Fact]
        public void CollectingAMatchRewardAddsTheMoneyAndMovesTheEventToTheLog()
        {
            using (var game = GameSession.AtHome()) {
                game.Do("click /GameBootstrap/MainHud/_btnEvents");
                OpenMatchWon(game);
                game.Do("click " + Collect);
                // Cash rises by the 50.000 € reward, from 1,001,000 to 1,051,000, and the badge
                // drops from 5 to 4; both are polled together so that each must hold in the same
                // scene.
                Assert.True(game.StepUntil(() => game.Show().Contains("_txtCash: 1,051,000") && game.Show().Contains(Badge + "4")), game.Show());
                // Exactly one collect call reached the server.
                Assert.Equal(1, game.Calls("processData \"userEvents\" \"collect\""));

                // 43: the log lists it first; its row pages through the past events.
                game.Wait(1f);
                game.Do("click " + Events + "/_btnLog");
                Assert.True(game.WaitFor("UserEventLogView"), game.Show());
                Assert.True(game.StepUntil(() => game.Show().Contains("_txtName: Match won")), game.Show());
                game.Do("click /GameBootstrap/MainScreen/UserEventLogView/_scrollRect/m_Content/UserEventLogRowItem(Clone)");
                Assert.True(game.WaitFor("UserEventHistoryView"), game.Show());
                // "1/2" means the history pages over two past events and opens on the collected
                // match.
                game.Sees("_txtPosition: 1/2");
                game.Do("click /GameBootstrap/MainScreen/UserEventHistoryView/_btnNext");
                game.Sees("_txtTitle: Season start");
                // The next page is the season-start event, and it is the last of the two.
                game.Sees("_txtPosition: 2/2");
            }
        }

        [Fact]
        public void AnEventIsCollectedOnlyOnce()
        {
            using (var game = GameSession.AtHome()) {
                game.Do("click /GameBootstrap/MainHud/_btnEvents");
                OpenMatchWon(game);
                game.Do("click " + Collect);
                // A second click on the same collect button comes right after the first, before
                // any answer has arrived.
                game.Do("click " + Collect);
                Assert.True(game.StepUntil(() => game.Show().Contains("_txtCash: 1,051,000")), game.Show());
                game.Wait(2f);
                // Two seconds later there is still one collect call, and cash is 1,051,000 rather
                // than 1,101,000, so the reward was paid once.
                Assert.Equal(1, game.Calls("processData \"userEvents\" \"collect\""));
                game.Sees("_txtCash: 1,051,000");
            }
        }

        // ---- 44 / 45 / 46: push notifications ----

        [Fact]
        public void SavingPushSettingsStoresTheFilterAndDisablesSave()
        {
            using (var game = GameSession.AtHome()) {
                game.OpenMenuEntry("_btnSettings");
                Assert.True(game.WaitFor("SettingsView"), game.Show());
                // Show lists views on lines that begin "view SettingsView "; the third
                // space-separated field of that line is taken as the view's path and used as a
                // prefix for the controls below.
                string view = game.Show().Split('\n').First(l => l.StartsWith("view SettingsView ")).Split(' ')[2].Trim();
                game.Sees(view + "/_tglPushClub: on");
                // Save starts disabled while nothing has changed.
                game.Sees(view + "/_btnSave (disabled)");
                game.Do("click " + view + "/_tglPushClub");
                // The trailing "\n" requires the line to end right after "_btnSave", so a line
                // that still carries "(disabled)" does not match.
                game.Sees(view + "/_btnSave\n");
                game.Do("click " + view + "/_btnSave");
                Assert.True(game.StepUntil(() => game.Calls("setElement \"account_setting_pushnotification\"") == 1), game.Show());
                lock (game.Server.Sync) {
                    // The club filter is stored as false, matching the toggle that was switched
                    // off.
                    Assert.Equal(false, game.Server.Data.Rows("account_setting_pushnotification")[0]["filter_group_club"]);
                }
                game.Sees(view + "/_tglPushClub: off");
                game.Sees(view + "/_btnSave (disabled)");

                // A save the server refuses brings back the last saved values, not those first loaded.
                lock (game.Server.Sync) {
                    // Renumbering the stored row to 999 is the change after which the next save is
                    // expected to be refused.
                    game.Server.Data.Rows("account_setting_pushnotification")[0]["account_setting_pushnotification_id"] = 999;
                }
                game.Do("click " + view + "/_tglPushChallenge");
                game.Do("click " + view + "/_btnSave");
                // Polls for the second setElement call, the one sent after the row was renumbered.
                Assert.True(game.StepUntil(() => game.Calls("setElement \"account_setting_pushnotification\"") == 2), game.Show());
                game.Wait(1f);
                game.Sees(view + "/_tglPushClub: off");
                // Club keeps the off value of the first, accepted save, and challenge, toggled
                // before the refused save, is back on as it was last saved.
                game.Sees(view + "/_tglPushChallenge: on");
            }
        }

        [Fact]
        public void TheDeviceTokenIsRegisteredAfterLoginAndUnregisteredAtLogout()
        {
            using (var game = GameSession.AtHome()) {
                // Registration happens after login without any click, so the test only polls for
                // the call.
                Assert.True(game.StepUntil(() => game.Calls("processData \"pushNotification\" \"register_device\"") == 1), game.Show());
                lock (game.Server.Sync) {
                    // Exactly one device token is stored on the server.
                    Assert.Single(game.Server.Data.DeviceTokens);
                }
                game.Do("click /GameBootstrap/MainHud/_btnMain");
                game.Do("click /GameBootstrap/MenuScreen/_btnLogout");
                // Logging out from the menu sends unregister_device, which must empty the server's
                // token list.
                Assert.True(game.StepUntil(() => game.Calls("processData \"pushNotification\" \"unregister_device\"") == 1), game.Show());
                lock (game.Server.Sync) {
                    Assert.Empty(game.Server.Data.DeviceTokens);
                }
            }
        }

        [Fact]
        public void ANotificationOpensTheLivetickerOrLineupOfAClubsMatchAndOtherwiseHome()
        {
            using (var game = GameSession.AtHome()) {
                // No lineup saved: the home view's matches bring the club's matches into the game's storage.
                void Notify(int context, int match)
                {
                    // Notify wraps each notify command between pause on and pause off, so every
                    // payload is sent while the game is paused.
                    game.Do("pause on");
                    game.Do("notify {\"context\": " + context + ", \"context_id\": " + match + "}");
                    game.Do("pause off");
                }

                // Context 2 with match 1003 leads to that match's liveticker, whose away club is
                // TSV BERGTAL.
                Notify(2, 1003);
                Assert.True(game.WaitFor("LivetickerView"), game.Show());
                game.Sees("LivetickerView/_txtClubNameAway: TSV BERGTAL");

                // Context 4 with match 1004 leads to the lineup view instead.
                Notify(4, 1004);
                Assert.True(game.WaitFor("LineupView"), game.Show());

                // 1004 has no lineup saved on either side: its liveticker shows both clubs' current ones.
                Notify(2, 1004);
                Assert.True(game.WaitFor("LivetickerView"), game.Show());
                game.Sees("_formationHomeSlide/_playingFieldWidget/_positionOverlays/Pos11/Jersey/_txtNumber: 11");
                // Position 11 shows jersey 11 for the home club and 16 for the away club, taken
                // from each club's current lineup.
                game.Sees("_formationAwaySlide/_playingFieldWidget/_positionOverlays/Pos11/Jersey/_txtNumber: 16");

                // A match the game does not hold: the home view.
                Notify(4, 1099);
                // Match 1099 is not held by the game, so the notification falls back to the home
                // view, and no liveticker may stay open.
                Assert.True(game.WaitFor("HomeView"), game.Show());
                Assert.False(game.Shows("LivetickerView"), game.Show());
            }
        }

        // ---- 47: tick and resume ----

        [Fact]
        public void TheTickBringsTheServersMoneyToTheHud()
        {
            using (var game = GameSession.AtHome()) {
                // Counts the tick calls made so far, so the check below can require exactly one
                // more.
                int ticks = game.Calls("processData \"tick\"");
                lock (game.Server.Sync) {
                    // Adds 9000 on the server only; the HUD should go from 1,001,000 to 1,010,000
                    // once the game fetches it.
                    game.Server.Data.Money += 9000;
                }
                // The 65 s limit covers one 60 s tick interval plus some margin.
                Assert.True(game.StepUntil(() => game.Show().Contains("_txtCash: 1,010,000"), 65f), game.Show());
                // Exactly one tick happened while waiting, so the new cash arrived through that
                // tick.
                Assert.Equal(ticks + 1, game.Calls("processData \"tick\""));
            }
        }

        [Fact]
        public void AResumeTicksAndShowsWhatChangedWhilePaused()
        {
            using (var game = GameSession.AtHome()) {
                game.Do("pause on");
                // A short wait lets the pause take effect before the server's money changes.
                game.Wait(0.2f);
                lock (game.Server.Sync) {
                    game.Server.Data.Money += 9000;
                }
                game.Do("pause off");
                // Well before the next regular tick (60 s).
                Assert.True(game.StepUntil(() => game.Show().Contains("_txtCash: 1,010,000"), 20f), game.Show());
            }
        }

        // ---- 48 / 49 / 50: version, maintenance, errors ----

        [Fact]
        public void AVersionMismatchShowsTheUpdateView()
        {
            using (var game = GameSession.AtHome()) {
                // Once this flag is set, the server's next answer reports a version mismatch; the
                // 70 s wait below covers the next tick.
                game.Server.VersionMismatch = true;
                Assert.True(game.WaitFor("VersionUpdateView", 70f), game.Show());
                Assert.False(game.Shows("HomeView"), game.Show());
            }
        }

        [Fact]
        public void MaintenanceShowsItsViewAndLeavesItWhenItEnds()
        {
            using (var game = GameSession.AtHome()) {
                // From now on, server calls meet maintenance until the flag is cleared below.
                game.Server.Maintenance = true;
                // The next call (at the latest the 60 s tick) logs out; the relogin meets maintenance too.
                Assert.True(game.WaitFor("MaintenanceView", 70f), game.Show());
                Assert.False(game.Shows("HomeView"), game.Show());
                // The view shows the server's maintenance info file.
                Assert.True(game.PlayUntil(() => game.Show().Contains("_txtInfo: Scheduled maintenance: we are back soon.")), game.Show());
                // Maintenance lasts a while: the calls already queued meet it too.
                game.PlayUntil(() => false, 1f);
                // Clearing the flag lets the next call after this point succeed.
                game.Server.Maintenance = false;
                // The halved tick (30 s) finds the server back and starts the game again; the stored
                // token logs in by itself.
                Assert.True(game.StepUntil(() => !game.Shows("MaintenanceView"), 40f), game.Show());
                Assert.True(game.WaitFor("HomeView"), game.Show());
                // There are two main-data loads: one from the first start and one from the restart
                // after maintenance.
                Assert.Equal(2, game.Calls("getData \"main\""));
                // The home view's calls are answered before the session ends.
                game.PlayUntil(() => false, 1f);
                // The home view is still shown once its calls have been answered.
                Assert.True(game.Shows("HomeView"), game.Show());
            }
        }

        [Fact]
        public void ALostConnectionShowsTheErrorPopupAndItsCloseLogsInAgain()
        {
            using (var game = GameSession.AtHome()) {
                // Stopping the server makes the next call fail; the 70 s wait covers the tick that
                // makes it.
                game.Server.Stop();
                Assert.True(game.WaitFor("PopupView", 70f), game.Show());
                game.Sees("_txtHeader: Connection error");
                // Closing the popup logs out and starts a relogin, which fails the same way.
                game.Do("click /GameBootstrap/PopupView/_btnClose");
                // Logged out and the relogin tried: it fails the same way, and that error is shown too.
                Assert.True(game.StepUntil(() => game.Shows("StartScreen") && game.Shows("PopupView")), game.Show());
                // The failed relogin must not bring the home view back.
                Assert.False(game.Shows("HomeView"), game.Show());
            }
        }

        // ---- 51 / 52: error reporting, debug logout ----

        [Fact]
        public void AnErrorIsReportedToTheServerOnce()
        {
            using (var game = GameSession.AtHome()) {
                Debug.LogError("Something broke");
                // The same error is logged twice to check that it is reported to the server only
                // once.
                Debug.LogError("Something broke");
                Assert.True(game.StepUntil(() => game.Calls("processData \"log\"") > 0), game.Show());
                game.Wait(1f);
                lock (game.Server.Sync) {
                    // Single with a predicate requires exactly one log call that contains the
                    // message, so the duplicate error was not sent.
                    Assert.Single(game.Server.CallLog, c => c.StartsWith("processData \"log\"") && c.Contains("Something broke"));
                }
            }
        }

        [Fact]
        public void TheDebugLogoutReturnsToLoginAndReloginComesBackHome()
        {
            using (var game = GameSession.AtHome()) {
                // A tap on the overlay shows its buttons; F5 logs out at any time.
                game.Do("click /GameBootstrap/DebugSystemInfo(Clone)");
                game.Do("click /GameBootstrap/DebugSystemInfo(Clone)/_btnRelogin");
                // Waiting first for the home view to go away and then for it to return proves that
                // a relogin really took place.
                Assert.True(game.StepUntil(() => !game.Shows("HomeView")), game.Show());
                Assert.True(game.WaitFor("HomeView"), game.Show());
                // F5 sends the game to the login view, unlike the overlay's relogin button.
                game.Do("key F5");
                Assert.True(game.WaitFor("LoginView"), game.Show());
                game.Wait(3f);
                // Three seconds later the login view is still shown, so this logout does not log
                // in again by itself.
                Assert.True(game.Shows("LoginView"), game.Show());
            }
        }
    }
}
