// Stand-in for the engine player's frame loop: the host and tests drive frames with Step;
// runs Start/Update/coroutines/Invoke/LateUpdate and deferred Destroy in the engine's order.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine.StandIn
{
    public static class Player
    {
        private static readonly ConcurrentQueue<Action> Posted = new ConcurrentQueue<Action>();
        private static string _streamingAssetsPath;
        private static string _persistentDataPath;
        private static int _run;

        /// <summary>Raised once per Step after Update, coroutines, Invoke and LateUpdate (DOTween, HTTP delivery).</summary>
        public static event Action Frame;

        public static bool QuitRequested { get; internal set; }

        public static IEnumerable<GameObject> Roots
        {
            get { return Engine.SceneObjects.Where(g => g.transform.parent == null && !g._asset && !g._destroyed).ToList(); }
        }

        public static string StreamingAssetsPath
        {
            get { return _streamingAssetsPath ?? (_streamingAssetsPath = FindUp("StreamingAssets") ?? Path.Combine(AppContext.BaseDirectory, "StreamingAssets")); }
            set { _streamingAssetsPath = value; }
        }

        public static string PersistentDataPath
        {
            get
            {
                if (_persistentDataPath == null) _persistentDataPath = Path.Combine(Path.GetTempPath(), "game-persistent");
                Directory.CreateDirectory(_persistentDataPath);
                return _persistentDataPath;
            }
            set { _persistentDataPath = value; }
        }

        /// <summary>Thread-safe: runs the action on the loop thread at the start of the next Step.</summary>
        public static void Post(Action action)
        {
            // Work of threads started before a Reset belongs to the old run and is dropped.
            int run = _run;
            Posted.Enqueue(() => { if (run == _run) action(); });
        }

        /// <summary>One frame: posted actions, Start of behaviours not yet started, Update, coroutines,
        /// Invoke, LateUpdate, the Frame event, then the Destroy calls of this frame.</summary>
        public static void Step(float deltaTime)
        {
            Engine.LoopThread = Environment.CurrentManagedThreadId;
            Time.Advance(deltaTime);
            Engine.Frame++;
            Action a;
            while (Posted.TryDequeue(out a)) Engine.Guard(a);

            var behaviours = Engine.Behaviours.ToArray();
            foreach (var b in behaviours)
                if (!b._destroyed && !b._started && b._awoken && b.isActiveAndEnabled)
                {
                    b._started = true;
                    Engine.Message(b, "Start");
                }
            foreach (var b in behaviours)
                if (!b._destroyed && b._started && b.isActiveAndEnabled) Engine.Message(b, "Update");

            Engine.RunCoroutines();
            Engine.RunInvokes();

            foreach (var b in behaviours)
                if (!b._destroyed && b._started && b.isActiveAndEnabled) Engine.Message(b, "LateUpdate");

            var frame = Frame;
            if (frame != null) Engine.Guard(frame);

            Engine.ProcessDestroy();
        }

        /// <summary>The app goes to the background (true) or comes back (false): the engine sends
        /// OnApplicationPause to every active behaviour.</summary>
        public static void Pause(bool paused)
        {
            Engine.Broadcast("OnApplicationPause", paused);
        }

        /// <summary>Destroys all objects at once and clears queues and time (tests).</summary>
        public static void Reset()
        {
            foreach (var g in Engine.SceneObjects.Where(g => g.transform.parent == null).ToList()) Object.Destroy(g);
            Engine.ProcessDestroy();
            Engine.SceneObjects.Clear();
            Engine.Behaviours.Clear();
            Engine.Coroutines.Clear();
            Engine.Invokes.Clear();
            Engine.Frame = 0;
            Action a;
            while (Posted.TryDequeue(out a)) { }
            _run++;
            Time.ResetClock();
            Resources.ClearCache();
            Input.Reset();
            QuitRequested = false;
        }

        internal static string FindUp(string name)
        {
            foreach (var start in new[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory() })
                for (var dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
                {
                    var p = Path.Combine(dir.FullName, name);
                    if (Directory.Exists(p) || File.Exists(p)) return p;
                }
            return null;
        }
    }
}
