/*
 * Checks logging in through GameSession against the test server. The seeded credentials reach
 * home, and a wrong password makes LogIn return false and shows a popup over the login view. A
 * second session that shares the first one's persistent directory reaches home without calling
 * LogIn.
 */
using System.IO;
using System;
using Xunit;

namespace Game.Tests
{
    /// <summary>Logging in against the server stand-in: the seeded account, a refused login, the stored token.</summary>
    public class SessionTests
    {
        [Fact]
        public void LoginWithTheSeededAccountReachesHomeWithTheClub()
        {
            using (var game = new GameSession()) {
                Assert.True(game.LogIn(), game.Show());
                Assert.True(game.StepUntil(() => game.Show().Contains("_txtClubName: FC MANAGER")), game.Show());
            }
        }

        [Fact]
        public void WrongPasswordShowsTheLoginFailedPopupAndStaysOnLogin()
        {
            using (var game = new GameSession()) {
                Assert.False(game.LogIn(password: "wrong"));
                Assert.True(game.WaitFor("PopupView"), game.Show());
                Assert.True(game.Shows("LoginView"), game.Show());
            }
        }

        [Fact]
        public void SecondStartLogsInByTheStoredToken()
        {
            // A fresh temp directory per run, so the only token stored there is the one the first
            // session leaves.
            string persistent = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
            using (var first = new GameSession(persistent)) {
                Assert.True(first.LogIn());
            }
            using (var second = new GameSession(persistent)) {
                Assert.True(second.WaitFor("HomeView"), second.Show());
            }
        }
    }
}
