using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The menu entries as the player taps them: their listeners come from the menu prefab's data
    /// (stubs/UnityEngine/placeholders.txt), not from code.
    /// </summary>
    public class NavigationMenuTests
    {
        [Fact]
        public void TappingEachMenuEntryOpensItsView()
        {
            using (var game = new GameSession()) {
                game.LogInToHome();
                var entries = new[] {
                    "_btnLeague", "LeagueView", "_btnTeam", "TeamView", "_btnMatches", "MatchesView",
                    "_btnLineup", "LineupView", "_btnTransfer", "TransfermarketView",
                    "_btnOneOnOne", "OneOnOneView", "_btnShop", "ShopView", "_btnHome", "HomeView"
                };
                for (int i = 0; i < entries.Length; i += 2) {
                    game.OpenMenuEntry(entries[i]);
                    Assert.True(game.WaitFor(entries[i + 1]), entries[i] + "\n" + game.Show());
                    Assert.True(game.StepUntil(() => !game.Shows("MenuScreen")), game.Show());
                }
            }
        }
    }
}
