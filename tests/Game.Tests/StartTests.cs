using Xunit;

namespace Game.Tests
{
    /// <summary>The start: GameBootstrap launches the context, and the start reaches the login view.</summary>
    public class StartTests
    {
        [Fact]
        public void BootLaunchesTheContextAndShowsTheLoginView()
        {
            using (var game = new GameSession()) {
                Assert.True(game.WaitFor("LoginView"), game.Show());
                Assert.True(game.Shows("StartScreen"));
            }
        }
    }
}
