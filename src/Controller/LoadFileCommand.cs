/*
 * Loads the bytes at the injected Url through the loader's shared OnBytesLoaded event. It keeps
 * the command retained until that URL's bytes arrive and are dispatched.
 */
using strange.extensions.command.impl;

namespace ELVABEX.MVCS.Controller
{
    [FiredBy(typeof(FileRequestSignal))]
    public class LoadFileCommand : Command
    {
        [Inject]
        public FileResponseSignal FileResponseSignal { get; set; }

        [Inject]
        public IBytesLoader Loader { get; set; }

        [Inject]
        public string Url { get; set; }

        public override void Execute()
        {
            Retain();
            Loader.OnBytesLoaded.AddListener(OnLoadComplete);
            Loader.LoadBytesForUrl(Url);
        }

        private void OnLoadComplete(string url, byte[] bytes)
        {
            // The event is shared by other loads. Completions for other URLs are ignored, and the
            // listener stays attached until this URL arrives.
            if (url == Url)
            {
                Loader.OnBytesLoaded.RemoveListener(OnLoadComplete);
                FileResponseSignal.Dispatch(url, bytes);
                Release();
            }
        }
    }
}
