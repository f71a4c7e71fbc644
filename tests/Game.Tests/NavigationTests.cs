/*
 * Starts game sessions and drives the login flow, the slide-in menu, the HUD, the search panel and
 * other clubs' profiles through the same Do, Show and WaitFor commands as the lineup tests. Some
 * tests run two sessions on one temporary persistent directory, to check what a restart keeps,
 * such as the accepted notice or the logout. Beyond the text dump, some checks read scene
 * components directly through GameObject.Find: CanvasGroup alpha for panels that fade, and
 * Text.enabled for the no-results label. The static Player.QuitRequested flag shows whether the
 * app asked to close. The first group follows whole user paths; the second group checks single
 * rules those paths depend on.
 */
using System;
using System.IO;
using System.Linq;
using ELVABEX.MVCS.Controller;
using ELVABEX.MVCS.View;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The session around the login (notice, logout, club switch, closing, language) and finding
    /// one's way: menu, back, home, HUD callouts, the home view, another club's profile, search.
    /// </summary>
    public class NavigationTests
    {
        private const string Hud = "/GameBootstrap/MainHud";
        private const string Menu = "/GameBootstrap/MenuScreen";
        private const string Search = Menu + "/_prefabSearchView(Clone)";

        /// <summary>
        /// Each call gives a new directory named with a 32-hex-digit Guid, so saved state never
        /// leaks between tests; a test that needs a restart passes the same value to both sessions.
        /// </summary>
        private static string NewPersistentPath() => Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

        /// <summary>
        /// First() throws when the found object has no component of type T, so a missing component
        /// fails the test at once.
        /// </summary>
        private static T Find<T>(string path) where T : Component => GameObject.Find(path).GetComponents<T>().First();

        /// <summary>Searches clubs in the menu's search panel, its toggles as they start (club and manager names).</summary>
        private static void SearchClubs(GameSession game, string name)
        {
            // The search panel lives under MenuScreen, so the menu must be opened before its
            // search button and input exist.
            game.Do("click " + Hud + "/_btnMain");
            game.Do("click " + Menu + "/_btnSearch");
            game.Do("type " + Search + "/_inputSearchTerm " + name);
            game.Do("click " + Search + "/_btnSearch");
        }

        // ---- jobs ----

        [Fact]
        public void AcceptingTheNoticeOnFirstStartLeadsToLoginAndTheNoticeStaysAway()
        {
            string persistent = NewPersistentPath();
            // clarificationAccepted: false starts the session with the notice not yet accepted in
            // that directory.
            using (var first = new GameSession(persistent, clarificationAccepted: false)) {
                Assert.True(first.WaitFor("ClarificationView"), first.Show());
                first.Do("click /GameBootstrap/StartScreen/ClarificationView/_btnAccept");
                Assert.True(first.WaitFor("LoginView"), first.Show());
                Assert.False(first.Shows("ClarificationView"), first.Show());
            }
            // The second session on the same directory goes straight to login, so the acceptance
            // was saved there by the first session.
            using (var second = new GameSession(persistent, clarificationAccepted: false)) {
                Assert.True(second.WaitFor("LoginView"), second.Show());
                Assert.False(second.Shows("ClarificationView"), second.Show());
            }
        }

        [Fact]
        public void LogoutFromTheMenuShowsTheLoginFormAndTheNextStartAsksAgain()
        {
            string persistent = NewPersistentPath();
            using (var game = new GameSession(persistent)) {
                game.LogInToHome();
                game.Do("click " + Hud + "/_btnMain");
                game.Do("click " + Menu + "/_btnLogout");
                Assert.True(game.WaitFor("LoginView"), game.Show());
                // The wait lets any late automatic navigation happen before checking that home and
                // the HUD stay away.
                game.Wait(2f);
                Assert.False(game.Shows("HomeView"), game.Show());
                Assert.False(game.Shows("MainHud"), game.Show());
            }
            // After logout, a restart on the same directory must stop at login instead of logging
            // in to home.
            using (var next = new GameSession(persistent)) {
                Assert.True(next.WaitFor("LoginView"), next.Show());
                next.Wait(2f);
                Assert.False(next.Shows("HomeView"), next.Show());
            }
        }

        [Fact]
        public void ChoosingTheOtherClubInTheMenuLogsIntoThatClub()
        {
            using (var game = new GameSession()) {
                game.LogInToHome();
                game.Do("click " + Hud + "/_btnMain");
                // Before switching, the club dropdown shows the current club.
                Assert.Contains("TxtSelected: FC Manager", game.Show());
                game.Do("click " + Menu + "/_topManagerDropDown/ImgBtn");
                string item = game.TextPath("/GameBootstrap/DropdownList", "FC Manager Reserve");
                Assert.True(item != null, game.Show());
                // TextPath finds the item's text; its parent path is the clickable dropdown item.
                game.Do("click " + item.Substring(0, item.LastIndexOf('/')));

                Assert.True(game.StepUntil(() => game.Shows("HomeView") && game.Show().Contains("_txtClubName: FC MANAGER RESERVE")), game.Show());
                // After the switch, the server's data is on the other club, with ClubId 22.
                Assert.Equal(22, game.Server.Data.ClubId);
            }
        }

        [Fact]
        public void BackOnTheLoginViewClosesTheApp()
        {
            using (var game = new GameSession()) {
                Assert.True(game.WaitFor("LoginView"), game.Show());
                game.Do("key Escape");
                // Escape on the login view is the back action there and sets Player.QuitRequested.
                Assert.True(Player.QuitRequested);
            }
        }

        [Fact]
        public void TheAccountsLanguageReplacesTheTranslationAtLogin()
        {
            using (var game = new GameSession()) {
                // The account's language code is set before login, so the login answer carries
                // "de".
                game.Server.Data.Account["lcode"] = "de";
                Assert.True(game.LogIn(), game.Show());
                // A German label on home shows that the translation was replaced at login.
                Assert.True(game.StepUntil(() => game.Show().Contains("_txtBubbleDays: Kein Premium")), game.Show());
                // A fresh PlayerPreferences reads the stored code back, so the language was saved
                // and not only applied.
                Assert.Equal("de", new ELVABEX.MVCS.Model.PlayerPreferences().LanguageCode);
            }
        }

        [Fact]
        public void TheMenuButtonSlidesTheMenuInAndOutAndEachSlideEnds()
        {
            using (var game = new GameSession()) {
                game.LogInToHome();
                Assert.False(game.Shows("MenuScreen"), game.Show());

                game.Do("click " + Hud + "/_btnMain");
                // The half-second wait lets the slide finish; the second click must then hide the
                // menu again, so the slide out also ends.
                game.Wait(0.5f);
                Assert.True(game.Shows("MenuScreen"), game.Show());

                game.Do("click " + Hud + "/_btnMain");
                game.Wait(0.5f);
                Assert.False(game.Shows("MenuScreen"), game.Show());
            }
        }

        [Fact]
        public void AMenuEntryOpensItsViewHighlightedAndHomeReturns()
        {
            using (var game = new GameSession()) {
                game.LogInToHome();
                game.OpenMenuEntry("_btnTeam");
                game.Wait(0.5f);
                Assert.True(game.WaitFor("TeamView"), game.Show());
                Assert.False(game.Shows("HomeView"));
                Assert.False(game.Shows("MenuScreen"), game.Show());

                game.Do("click " + Hud + "/_btnMain");
                // In the reopened menu, the entry of the view that is open is shown disabled.
                Assert.Contains("button " + Menu + "/_btnTeam (disabled)", game.Show());
                game.Do("click " + Menu + "/_btnHome");
                game.Wait(0.5f);
                Assert.True(game.WaitFor("HomeView"), game.Show());
                Assert.False(game.Shows("TeamView"));
            }
        }

        [Fact]
        public void HomeShowsTheClubTheSquadAndTheComingMatches()
        {
            using (var game = new GameSession()) {
                game.LogInToHome();
                string home = game.Show();
                Assert.Contains("ClubInfoWidget/_txtClubName: FC MANAGER", home);
                Assert.Contains("ClubInfoWidget/_txtManagerName: manager", home);
                Assert.Contains("ClubInfoWidget/_txtLeague: League 1.1", home);
                Assert.Contains("PlayerListWidget/_txtSquadSize: 18/25", home);
                Assert.Contains("PlayerListRow0/_txtName: Tom Keller", home);
                Assert.Contains("MatchUpcomingSlide0/_txtClub2: SV Nordhafen", home);
                // Cash is shown with thousands separators.
                Assert.Contains(Hud + "/_txtCash: 1,001,000", home);
            }
        }

        [Fact]
        public void SearchingClubsByNameListsTheMatchingClubs()
        {
            using (var game = new GameSession()) {
                game.LogInToHome();
                // "berg" has four letters, the shortest term the search accepts.
                SearchClubs(game, "berg");
                Assert.True(game.StepUntil(() => game.Show().Contains("_txtClubName: TSV Bergtal")), game.Show());
                string results = game.Show();
                Assert.DoesNotContain("_txtClubName: SV Nordhafen", results);
                // A result lists the club's manager name next to the club name.
                Assert.Contains("_txtManager: player2", results);
            }
        }

        [Fact]
        public void ASearchResultOpensThatClubsProfileAndBackReturnsToTheSearch()
        {
            using (var game = new GameSession()) {
                game.LogInToHome();
                SearchClubs(game, "Nordhafen");
                Assert.True(game.StepUntil(() => game.Show().Contains("_txtClubName: SV Nordhafen")), game.Show());
                // The first result row, without an index suffix, is the Nordhafen club.
                game.Do("click " + Search + "/_resultsList/m_Content/_prefabSearchResult(Clone)");

                Assert.True(game.WaitFor("ProfileView"), game.Show());
                Assert.True(game.StepUntil(() => game.Show().Contains("ProfileView/ClubInfoWidget/_txtClubName: SV NORDHAFEN")), game.Show());
                string profile = game.Show();
                Assert.Contains(Hud + "/_txtExternalClubName: SV Nordhafen", profile);
                Assert.Contains("button " + Hud + "/_btnHome", profile);

                // Back (the menu button off a main view) reopens the menu with the search.
                game.Do("click " + Hud + "/_btnMain");
                // The menu comes back with the previous results, not an empty search.
                Assert.True(game.StepUntil(() => game.Shows("MenuScreen") && game.Show().Contains("_txtClubName: SV Nordhafen")), game.Show());
            }
        }

        [Fact]
        public void EveryResultOfALongSearchIsListedAfterScrollingAndOpensItsClub()
        {
            using (var game = new GameSession()) {
                game.LogInToHome();
                SearchClubs(game, "player");
                // The term "player" matches manager names, which the search also covers since both
                // toggles start on.
                Assert.True(game.StepUntil(() => game.Show().Contains("_txtManager: player1")), game.Show());
                // Another club's profile first, then back to the results.
                game.Do("click " + Search + "/_resultsList/m_Content/_prefabSearchResult(Clone)");
                Assert.True(game.StepUntil(() => game.Show().Contains("ProfileView/ClubInfoWidget/_txtClubName: SV NORDHAFEN")), game.Show());
                game.Do("click " + Hud + "/_btnMain");
                Assert.True(game.StepUntil(() => game.Shows("MenuScreen") && game.Show().Contains("_txtManager: player1")), game.Show());
                // Scrolling the results list to position 0 must make the entry with suffix #2 and
                // manager player3 appear in the dump.
                game.Do("scroll " + Search + "/_resultsList 0");
                Assert.Contains(Search + "/_resultsList/m_Content/_prefabSearchResult(Clone)#2/_txtManager: player3", game.Show());
                game.Do("click " + Search + "/_resultsList/m_Content/_prefabSearchResult(Clone)#2");
                Assert.True(game.StepUntil(() => game.Show().Contains("ProfileView/ClubInfoWidget/_txtClubName: UNION OSTHEIM")), game.Show());
                // The visited profile also loads that club's squad list, whose first row is
                // checked here.
                Assert.True(game.StepUntil(() => game.Show().Contains("ProfileView/PlayerListWidget/_pnlRows/PlayerListRow0/_txtName: Finn Schmidt")), game.Show());
            }
        }

        // ---- rules the jobs rest on ----

        [Fact]
        public void TheHudHomeButtonLeavesAVisitedClubForTheOwnHome()
        {
            using (var game = new GameSession()) {
                game.LogInToHome();
                SearchClubs(game, "Nordhafen");
                Assert.True(game.StepUntil(() => game.Show().Contains("_txtClubName: SV Nordhafen")), game.Show());
                game.Do("click " + Search + "/_resultsList/m_Content/_prefabSearchResult(Clone)");
                Assert.True(game.WaitFor("ProfileView"), game.Show());
                // The player sees the visited club's name in the HUD, then taps home.
                Assert.True(game.StepUntil(() => game.Show().Contains(Hud + "/_txtExternalClubName: SV Nordhafen")), game.Show());

                game.Do("click " + Hud + "/_btnHome");
                Assert.True(game.WaitFor("HomeView"), game.Show());
                Assert.False(game.Shows("ProfileView"));
                // The visitor panel with that name fades out (the placeholder HUD holds the name's
                // text beside the panel, not in it, so the text itself stays listed).
                Assert.Equal(0f, Find<CanvasGroup>(Hud + "/_pnlExternalPlayerInfo").alpha);
                // Back on the own home, the HUD no longer offers its home button.
                Assert.DoesNotContain(Hud + "/_btnHome", game.Show());
            }
        }

        [Fact]
        public void HudBackClosesTheOpenMenuFirstAndOnHomeClosesTheApp()
        {
            using (var game = new GameSession()) {
                game.LogInToHome();
                game.Do("click " + Hud + "/_btnMain");
                game.Wait(0.5f);

                game.Do("key Escape");
                game.Wait(0.5f);
                Assert.False(game.Shows("MenuScreen"), game.Show());
                // With the menu open, the first Escape only closes it and does not ask to quit.
                Assert.False(Player.QuitRequested);

                game.Do("key Escape");
                Assert.True(Player.QuitRequested);
            }
        }

        [Fact]
        public void AHudCalloutOpensOnItsButtonAndATapOnTheHudClosesIt()
        {
            using (var game = new GameSession()) {
                game.LogInToHome();
                // A tap on the bar closes every callout (the placeholder panels start open; the prefab's start closed).
                game.Do("click " + Hud);
                // The first HUD tap leaves the cash callout closed; its button then opens it while
                // the level callout stays closed.
                Assert.Equal(0f, Find<CanvasGroup>(Hud + "/_pnlCalloutCash").alpha);
                game.Do("click " + Hud + "/_btnCash");
                Assert.Equal(1f, Find<CanvasGroup>(Hud + "/_pnlCalloutCash").alpha);
                Assert.Equal(0f, Find<CanvasGroup>(Hud + "/_pnlCalloutLevel").alpha);

                game.Do("click " + Hud + "/_btnLevel");
                // Opening the level callout closes the cash callout, so only one callout is open
                // at a time.
                Assert.Equal(0f, Find<CanvasGroup>(Hud + "/_pnlCalloutCash").alpha);
                Assert.Equal(1f, Find<CanvasGroup>(Hud + "/_pnlCalloutLevel").alpha);

                game.Do("click " + Hud);
                Assert.Equal(0f, Find<CanvasGroup>(Hud + "/_pnlCalloutLevel").alpha);
            }
        }

        [Fact]
        public void ASearchTermOfFewerThanFourLettersCannotBeSearched()
        {
            using (var game = new GameSession()) {
                game.LogInToHome();
                game.Do("click " + Hud + "/_btnMain");
                game.Do("click " + Menu + "/_btnSearch");
                game.Do("type " + Search + "/_inputSearchTerm SVN");
                // "SVN" has three letters, so the search button stays disabled.
                Assert.Contains("button " + Search + "/_btnSearch (disabled)", game.Show());
                game.Do("type " + Search + "/_inputSearchTerm SV Nord");
                // Carriage returns are removed so that a "\n" right after the path proves the
                // button line has no "(disabled)" suffix for the seven-character term.
                Assert.Contains("button " + Search + "/_btnSearch\n", game.Show().Replace("\r", ""));
            }
        }

        [Fact]
        public void TheManagerToggleSearchesManagerNamesAndTheClubToggleClubNames()
        {
            using (var game = new GameSession()) {
                game.LogInToHome();
                game.Do("click " + Hud + "/_btnMain");
                game.Do("click " + Menu + "/_btnSearch");
                // Both toggles start on, so this click turns club-name search off and leaves the
                // manager-name search, which finds player3's club.
                game.Do("click " + Search + "/_toggleClub");
                game.Do("type " + Search + "/_inputSearchTerm player3");
                game.Do("click " + Search + "/_btnSearch");
                Assert.True(game.StepUntil(() => game.Show().Contains("_txtClubName: Union Ostheim")), game.Show());

                game.Do("click " + Search + "/_toggleClub");
                // The toggles are swapped, so the same term is now searched only in club names and
                // matches nothing.
                game.Do("click " + Search + "/_toggleManager");
                game.Do("click " + Search + "/_btnSearch");
                // Empty results are shown by enabling the _txtNoResults text, which is read from
                // its component because the dump alone would not show it.
                Assert.True(game.StepUntil(() => Find<Text>(Search + "/_txtNoResults").enabled), game.Show());
                Assert.DoesNotContain("_txtClubName: Union Ostheim", game.Show());
            }
        }
    }
}
