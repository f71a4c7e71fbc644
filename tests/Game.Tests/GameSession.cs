using System;
using System.Collections;
using System.Reflection;
using System.Diagnostics;
using System.Linq;
using System.IO;
using System.Runtime.CompilerServices;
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
            // The game's files (StreamingAssets, the placeholder data) are found from the repository,
            // wherever the build output lies.
            Directory.SetCurrentDirectory(RepositoryRoot());
            Server = GameServer.Server.Start(0);
            Environment.SetEnvironmentVariable("GAME_SERVER_URL", Server.BaseUrl);
            DOTween.KillAll();
            Player.Reset();
            ClearGameStatics();
            Player.PersistentDataPath = persistentDataPath ?? Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
            if (clarificationAccepted) {
                new ELVABEX.MVCS.Model.PlayerPreferences().ClarificationAccepted = true;
            }
            GameHost.Boot();
        }

        /// <summary>Steps frames of game time until the condition holds; bounded in frames and real time.
        /// While a server call is on its way (the remoting client's real-time send timer, the HTTP
        /// exchange) frames go at the host's real pace, as the player's do: fast frames would spend
        /// the game-time bound on a real-time wait.</summary>
        public bool StepUntil(Func<bool> condition, float gameSeconds = 30f)
        {
            var clock = Stopwatch.StartNew();
            for (float t = 0; t < gameSeconds && clock.Elapsed.TotalSeconds < 30; t += GameHost.FrameSeconds) {
                Player.Step(GameHost.FrameSeconds);
                if (condition()) {
                    return true;
                }
                Thread.Sleep(ServerCallPending() ? TimeSpan.FromSeconds(GameHost.FrameSeconds) : TimeSpan.FromMilliseconds(1));
            }
            return condition();
        }

        public void Wait(float gameSeconds) => StepUntil(() => false, gameSeconds);

        /// <summary>Steps frames at the host's real pace until the condition holds: for views that poll
        /// the server every second, which in fast game time would keep re-arming the remoting client's
        /// real-time send timer (RemotingClient.AddCall) so that nothing is sent.</summary>
        public bool PlayUntil(Func<bool> condition, float seconds = 10f)
        {
            for (float t = 0; t < seconds; t += GameHost.FrameSeconds) {
                Player.Step(GameHost.FrameSeconds);
                if (condition()) {
                    return true;
                }
                Thread.Sleep(TimeSpan.FromSeconds(GameHost.FrameSeconds));
            }
            return condition();
        }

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

        /// <summary>The daily login bonus popup greets the player after a login; the player closes it.</summary>
        public void CloseBonusPopup()
        {
            Assert.True(StepUntil(() => Show().Contains("/GameBootstrap/PopupView/_txtHeader: Bonus")), Show());
            Wait(0.2f);
            Do("click /GameBootstrap/PopupView/_btnClose");
        }

        /// <summary>Logs in and closes the daily bonus popup, so the home view and the HUD are free to tap.</summary>
        public void LogInToHome()
        {
            Assert.True(LogIn(), Show());
            CloseBonusPopup();
        }

        /// <summary>A new session logged in on the home view, the bonus popup closed; the seed first
        /// changes the server's data.</summary>
        public static GameSession AtHome(Action<GameServer.GameData> seed = null)
        {
            var game = new GameSession();
            if (seed != null) {
                lock (game.Server.Sync) {
                    seed(game.Server.Data);
                }
            }
            try {
                game.LogInToHome();
            } catch {
                game.Dispose();
                throw;
            }
            return game;
        }

        /// <summary>The HUD's menu button, then an entry of the menu (e.g. "_btnTeam").</summary>
        public void OpenMenuEntry(string button)
        {
            Do("click /GameBootstrap/MainHud/_btnMain");
            Assert.True(WaitFor("MenuScreen"), Show());
            Do("click /GameBootstrap/MenuScreen/" + button);
        }

        /// <summary>The host path of the first shown view of the type below the path (null: none).</summary>
        public string ViewPath(string viewType, string under)
        {
            string line = Show().Split('\n').Select(l => l.TrimEnd('\r'))
                .FirstOrDefault(l => l.StartsWith("view " + viewType + " " + under + "/"));
            return line?.Substring(("view " + viewType + " ").Length);
        }

        /// <summary>The host path of the object below the path whose text shows exactly this (null: none).</summary>
        public string TextPath(string under, string text)
        {
            string line = Show().Split('\n').Select(l => l.Trim())
                .FirstOrDefault(l => l.StartsWith("text " + under + "/") && l.EndsWith(": " + text));
            return line?.Substring(5, line.Length - 5 - (": " + text).Length);
        }

        /// <summary>Waits (bounded) until the shown screen contains the text.</summary>
        public bool WaitForText(string text, float gameSeconds = 600f) => StepUntil(() => Show().Contains(text), gameSeconds);

        /// <summary>The text shows, at once or after the server's reply.</summary>
        public void Sees(string text)
        {
            Assert.True(StepUntil(() => Show().Contains(text)), "not shown: " + text + "\n" + Show());
        }

        /// <summary>How often the server was called with a call starting so (its log is written on its thread).</summary>
        public int Calls(string start)
        {
            lock (Server.Sync) {
                return Server.CallLog.Count(call => call.StartsWith(start, StringComparison.Ordinal));
            }
        }

        public bool Called(string start) => Calls(start) > 0;

        /// <summary>
        /// A new start of the app: the flags and request lists the game's classes keep in static
        /// fields (open error popups, running exclusive requests) start empty again, as in a new process.
        /// </summary>
        private static void ClearGameStatics()
        {
            foreach (Type type in typeof(ELVABEX.GameBootstrap).Assembly.GetTypes()) {
                if (type.Namespace == null || !type.Namespace.StartsWith("ELVABEX") || type.ContainsGenericParameters) {
                    continue;
                }
                foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                    if (field.IsLiteral || field.IsInitOnly) {
                        continue;
                    }
                    if (field.FieldType == typeof(bool)) {
                        field.SetValue(null, false);
                    } else if (field.GetValue(null) is IList list && field.FieldType.IsGenericType) {
                        list.Clear();
                    }
                }
            }
        }

        private static string RepositoryRoot([CallerFilePath] string thisFile = "")
        {
            return Path.GetFullPath(Path.Combine(Path.GetDirectoryName(thisFile), "..", ".."));
        }

        /// <summary>
        /// Whether the game's remoting client holds a call not yet answered or a batch its real-time
        /// send timer has yet to send (RemotingClient._registeredCallbacks, _timerSend).
        /// </summary>
        private static bool ServerCallPending()
        {
            GameObject root = GameObject.Find("/GameBootstrap");
            var context = root == null ? null : root.GetComponent<ELVABEX.GameBootstrap>().context as strange.extensions.context.impl.MVCSContext;
            object service = context?.injectionBinder.GetInstance<ELVABEX.MVCS.Service.IGameService>();
            object connection = service?.GetType().GetField("_conn", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(service);
            object client = connection?.GetType().GetProperty("NetConnectionClient", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(connection);
            if (client == null) {
                return false;
            }
            var callbacks = (IDictionary)client.GetType().GetField("_registeredCallbacks", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(client);
            var timer = (System.Timers.Timer)client.GetType().GetField("_timerSend", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(client);
            return callbacks.Count > 0 || timer.Enabled;
        }

        public void Dispose()
        {
            // A call still on its way would be sent and answered on the next session's frames (the send
            // timer sends on its own thread, the HTTP reply posts to the engine loop), reaching this
            // session's stale objects.
            PlayUntil(() => !ServerCallPending());
            DOTween.KillAll();
            Player.Reset();
            Server.Stop();
        }
    }
}
