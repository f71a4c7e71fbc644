/*
 * Strange IoC signal carrying a ConfigPlayerChangedVo to every listener on dispatch.
 */
using ELVABEX.MVCS.Model;
using strange.extensions.signal.impl;

namespace ELVABEX.MVCS.Controller
{
    public class ConfigPlayerChangedSignal: Signal<ConfigPlayerChangedVo>
    {
        public ConfigPlayerChangedSignal(): base()
        { }
    }
}
