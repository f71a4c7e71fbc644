/*
 * Strange IoC signal that hands each listener a FormationEntityRequestVo when dispatched.
 */
using ELVABEX.MVCS.Model;
using strange.extensions.signal.impl;

namespace ELVABEX.MVCS.Controller
{
    public class FormationEntityRequestSignal: Signal<FormationEntityRequestVo>
    {
        public FormationEntityRequestSignal(): base()
        { }
    }
}
