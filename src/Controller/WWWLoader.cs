/*
 * Downloads the bytes behind a URL on a coroutine from the injected IRoutineRunner, and reports
 * the result on one shared OnBytesLoaded signal. Each dispatch carries the URL with the bytes, so
 * listeners can match results when several loads are in progress at once. A failed request
 * dispatches null bytes after logging the error.
 */
using System.Collections;
using ELVABEX.MVCS.Controller.Utils;
using strange.extensions.context.api;
using strange.extensions.injector.api;
using strange.extensions.signal.impl;
using UnityEngine;

namespace ELVABEX.MVCS.Controller
{
    [Implements(typeof(IBytesLoader), InjectionBindingScope.SINGLE_CONTEXT)]
    public class WWWLoader : IBytesLoader
    {
        private readonly Signal<string, byte[]> _bytesLoaded = new Signal<string, byte[]>();

        public WWWLoader()
        {
        }

        [Inject]
        public IRoutineRunner RoutineRunner { get; set; }

        /// <summary>
        /// Shared by every load. Listeners must check the URL argument and treat null bytes as
        /// failure.
        /// </summary>
        public Signal<string, byte[]> OnBytesLoaded
        {
            get
            {
                return _bytesLoaded;
            }
        }

        /// <summary>
        /// Returns right away; the result arrives later through OnBytesLoaded.
        /// </summary>
        public void LoadBytesForUrl(string url)
        {
            RoutineRunner.StartCoroutine(LoadBytes(url));
        }

        private IEnumerator LoadBytes(string url)
        {
            var loader = new WWW(url);
            // Waits until the request finishes, then dispatches the bytes with their url, or null bytes if it failed.
            yield return loader;
            // A non-empty error string means failure. In that case loader.bytes is not read and
            // null is dispatched instead.
            if (!string.IsNullOrEmpty(loader.error))
            {
                Debug.LogError("Failed to load " + url + ": " + loader.error);
                _bytesLoaded.Dispatch(url, null);
                yield break;
            }
            _bytesLoaded.Dispatch(url, loader.bytes);
        }
    }
}
