/*
 * Strange IoC signal that hands each listener a FormationEntityChangedVo when dispatched.
 */
using ELVABEX.MVCS.Model;
using strange.extensions.signal.impl;

namespace ELVABEX.MVCS.Controller
{
    public class FormationEntityResponseSignal: Signal<FormationEntityChangedVo>
    {
        public FormationEntityResponseSignal(): base()
        { }
    }
}
