/*
 * Strange IoC signal whose listeners receive a FormationPresetRequestVo each time it is
 * dispatched.
 */
using ELVABEX.MVCS.Model;
using strange.extensions.signal.impl;

namespace ELVABEX.MVCS.Controller
{
    public class FormationPresetAggregateRequestSignal: Signal<FormationPresetRequestVo>
    {
        public FormationPresetAggregateRequestSignal(): base()
        { }
    }
}
