/*
 * Strange IoC signal with no payload; listeners take no arguments.
 */
using strange.extensions.signal.impl;

namespace ELVABEX.MVCS.Controller
{
    public class ConstantDataRequestSignal: Signal
    {
        public ConstantDataRequestSignal(): base()
        { }
    }
}
