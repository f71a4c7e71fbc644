/*
 * A StrangeIoC signal whose listeners receive one LivetickerMatchAggregate per dispatch.
 */
using ELVABEX.MVCS.Model;
using strange.extensions.signal.impl;

namespace ELVABEX.MVCS.Controller
{
    public class LivetickerMatchResponseSignal : Signal<LivetickerMatchAggregate>
    {
    }
}
