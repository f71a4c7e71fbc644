/*
 * Loads raw bytes for a URL and delivers them through the OnBytesLoaded signal with the URL, not
 * as a return value.
 */
using strange.extensions.signal.impl;

namespace ELVABEX.MVCS.Controller
{
    public interface IBytesLoader
    {
        Signal<string, byte[]> OnBytesLoaded { get; }

        void LoadBytesForUrl(string url);
    }
}
