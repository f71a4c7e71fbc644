/*
 * Strange IoC signal carrying a LivetickerChangedVo to every listener on dispatch.
 */
using ELVABEX.MVCS.Model;
using strange.extensions.signal.impl;

namespace ELVABEX.MVCS.Controller
{
    public class LivetickerChangedSignal: Signal<LivetickerChangedVo>
    {
        public LivetickerChangedSignal(): base()
        { }
    }
}
