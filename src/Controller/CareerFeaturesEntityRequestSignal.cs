/*
 * Strange IoC signal carrying a single int to each listener.
 */
using strange.extensions.signal.impl;

namespace ELVABEX.MVCS.Controller
{
    public class CareerFeaturesEntityRequestSignal: Signal<int>
    {
        public CareerFeaturesEntityRequestSignal(): base()
        { }
    }
}
