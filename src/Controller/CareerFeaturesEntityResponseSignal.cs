/*
 * Strange IoC signal whose listeners receive a List of CareerFeatureEntity objects on each
 * dispatch.
 */
using ELVABEX.MVCS.Model;
using strange.extensions.signal.impl;
using System.Collections.Generic;

namespace ELVABEX.MVCS.Controller
{
    public class CareerFeaturesEntityResponseSignal: Signal<List<CareerFeatureEntity>>
    {
        public CareerFeaturesEntityResponseSignal(): base()
        { }
    }
}
