/*
 * Strange IoC signal carrying a ConfigGameEntity to every listener on dispatch.
 */
using ELVABEX.MVCS.Model;
using strange.extensions.signal.impl;

namespace ELVABEX.MVCS.Controller
{
    public class ConfigGameChangedSignal: Signal<ConfigGameEntity>
    {
        public ConfigGameChangedSignal(): base()
        { }
    }
}
