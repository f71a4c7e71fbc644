/*
 * Strange IoC signal passing a string and a MatchSnipObjectEntity to each listener.
 */
using ELVABEX.MVCS.Model;
using strange.extensions.signal.impl;

namespace ELVABEX.MVCS.Controller
{
    public class LivetickerSnippetSignal: Signal<string, MatchSnipObjectEntity>
    {
        public LivetickerSnippetSignal(): base()
        { }
    }
}
