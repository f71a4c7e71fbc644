/*
 * Strange IoC signal passing a string and a MatcheventEntity to each listener.
 */
using ELVABEX.MVCS.Model;
using strange.extensions.signal.impl;

namespace ELVABEX.MVCS.Controller
{
    public class LivetickerMatcheventSignal: Signal<string, MatcheventEntity>
    {
        public LivetickerMatcheventSignal(): base()
        { }
    }
}
