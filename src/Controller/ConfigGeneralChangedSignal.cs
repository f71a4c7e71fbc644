/*
 * Strange IoC signal that hands each listener a ConfigGeneralChangedVo when dispatched.
 */
using ELVABEX.MVCS.Model;
using strange.extensions.signal.impl;

namespace ELVABEX.MVCS.Controller
{
    public class ConfigGeneralChangedSignal: Signal<ConfigGeneralChangedVo>
    {
        public ConfigGeneralChangedSignal(): base()
        { }
    }
}
