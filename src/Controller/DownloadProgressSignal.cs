/*
 * Strange IoC signal carrying a single float to each listener.
 */
using strange.extensions.signal.impl;

namespace ELVABEX.MVCS.Controller
{
    public class DownloadProgressSignal : Signal<float>
    {
        public DownloadProgressSignal()
            : base()
        { }
    }
}
