/*
 * Strange IoC signal carrying a ConfigLangChangedVo to every listener on dispatch.
 */
using ELVABEX.MVCS.Model;
using strange.extensions.signal.impl;

namespace ELVABEX.MVCS.Controller
{
    public class ConfigLangChangedSignal: Signal<ConfigLangChangedVo>
    {
        public ConfigLangChangedSignal(): base()
        { }
    }
}
