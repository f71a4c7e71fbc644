using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using DG.Tweening;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>
    /// One game run as a player has it: the server stand-in in-process on a free loopback port, the
    /// scene booted by the host's own GameBootstrap, frames stepped by the test.
    /// </summary>
    public sealed class GameSession : IDisposable
    {
        public GameServer.Server Server { get; }

        public GameSession(string persistentDataPath = null, bool clarificationAccepted = true)
        {
            Server = GameServer.Server.Start(0);
            Environment.SetEnvironmentVariable("GAME_SERVER_URL", Server.BaseUrl);
            DOTween.KillAll();
            Player.Reset();
            Player.PersistentDataPath = persistentDataPath ?? Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
            if (clarificationAccepted) {
                new ELVABEX.MVCS.Model.PlayerPreferences().ClarificationAccepted = true;
            }
            GameHost.Boot();
        }

        /// <summary>Steps frames of game time until the condition holds; bounded in frames and real time.</summary>
        public bool StepUntil(Func<bool> condition, float gameSeconds = 30f)
        {
            var clock = Stopwatch.StartNew();
            for (float t = 0; t < gameSeconds && clock.Elapsed.TotalSeconds < 30; t += GameHost.FrameSeconds) {
                Player.Step(GameHost.FrameSeconds);
                if (condition()) {
                    return true;
                }
                Thread.Sleep(1);
            }
            return condition();
        }

        public void Wait(float gameSeconds) => StepUntil(() => false, gameSeconds);

        public string Show() => GameHost.Show();

        public bool Shows(string viewName) => Show().Contains("view " + viewName + " ");

        /// <summary>Waits until the view shows, then a moment more, as a player looks before tapping.</summary>
        public bool WaitFor(string viewName, float gameSeconds = 30f)
        {
            bool shown = StepUntil(() => Shows(viewName), gameSeconds);
            Wait(0.2f);
            return shown;
        }

        /// <summary>A typed host line, then a few frames, as a player's pace gives them.</summary>
        public string Do(string line)
        {
            string answer = GameHost.Execute(line, Wait);
            Wait(0.2f);
            return answer;
        }

        /// <summary>Logs in on the login view as the player does, and waits for the home view.</summary>
        public bool LogIn(string username = "manager", string password = "secret")
        {
            if (!WaitFor("LoginView")) {
                return false;
            }
            Do("type " + LoginView + "/_inputUsername " + username);
            Do("type " + LoginView + "/_inputPassword " + password);
            Do("click " + LoginView + "/_btnLogin");
            return WaitFor("HomeView");
        }

        public const string LoginView = "/GameBootstrap/StartScreen/LoginView";

        public void Dispose()
        {
            DOTween.KillAll();
            Player.Reset();
            Server.Stop();
        }
    }
}
