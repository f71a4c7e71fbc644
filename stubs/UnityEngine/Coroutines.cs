// Stand-in for the engine's coroutine types (YieldInstruction, Coroutine, WaitForSeconds) and WWW
// (file paths/file:// URLs and http(s) via HttpClient, completing on a worker thread).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float Seconds;

        public WaitForSeconds(float seconds)
        {
            Seconds = seconds;
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour Owner;
        internal readonly IEnumerator Routine;
        internal bool Done;
        private readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
        private object _wait;
        private int _waitFrame;
        private double _waitUntil;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Owner = owner;
            Routine = routine;
            _stack.Push(routine);
        }

        internal bool Ready()
        {
            if (Engine.Frame <= _waitFrame) return false;
            if (_wait is WaitForSeconds) return Time.Now + 1e-5 >= _waitUntil;
            var www = _wait as WWW;
            if (www != null) return www.isDone;
            var co = _wait as Coroutine;
            if (co != null) return co.Done;
            return true;
        }

        /// <summary>Runs the routine (and nested routines) until it waits or ends.</summary>
        internal void Advance()
        {
            while (!Done)
            {
                if (Owner == null) { Done = true; return; }
                var top = _stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Done = true;
                    return;
                }
                if (Done) return;
                if (!moved)
                {
                    _stack.Pop();
                    if (_stack.Count == 0) Done = true;
                    continue;
                }
                var y = top.Current;
                var nested = y as IEnumerator;
                if (nested != null) { _stack.Push(nested); continue; }
                _wait = y;
                _waitFrame = Engine.Frame;
                var wfs = y as WaitForSeconds;
                if (wfs != null) _waitUntil = Time.Now + wfs.Seconds;
                return;
            }
        }
    }

    public class WWW : IDisposable
    {
        private static readonly HttpClient Http = new HttpClient();
        private volatile bool _done;
        private byte[] _bytes;
        private string _error;

        public WWW(string url)
        {
            this.url = url;
            Task.Run(async () =>
            {
                try
                {
                    if (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
                    {
                        using (var response = await Http.GetAsync(url))
                        {
                            _bytes = await response.Content.ReadAsByteArrayAsync();
                            if (!response.IsSuccessStatusCode) _error = (int)response.StatusCode + " " + response.ReasonPhrase;
                        }
                    }
                    else
                    {
                        var path = url.StartsWith("file://", StringComparison.OrdinalIgnoreCase) ? new Uri(url).LocalPath : url;
                        _bytes = File.ReadAllBytes(path);
                    }
                }
                catch (Exception e)
                {
                    _error = e.Message;
                    _bytes = new byte[0];
                }
                _done = true;
            });
        }

        public string url { get; private set; }

        public bool isDone
        {
            get { return _done; }
        }

        public string error
        {
            get { return _done ? _error : null; }
        }

        public byte[] bytes
        {
            get { return _done ? _bytes : new byte[0]; }
        }

        public string text
        {
            get
            {
                if (!_done || _bytes == null) return "";
                var s = Encoding.UTF8.GetString(_bytes);
                return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s;
            }
        }

        public void Dispose()
        {
        }
    }
}
