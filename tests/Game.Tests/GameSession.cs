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

        public bool WaitFor(string viewName, float gameSeconds = 30f) => StepUntil(() => Shows(viewName), gameSeconds);

        public string Do(string line) => GameHost.Execute(line, Wait);

        public void Dispose()
        {
            DOTween.KillAll();
            Player.Reset();
            Server.Stop();
        }
    }
}
