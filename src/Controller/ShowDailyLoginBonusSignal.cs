/*
 * Strange IoC signal with no payload; listeners take no arguments.
 */
using strange.extensions.signal.impl;

namespace ELVABEX.MVCS.Controller
{
    public class ShowDailyLoginBonusSignal : Signal
    {
        public ShowDailyLoginBonusSignal()
            : base()
        { }
    }
}
