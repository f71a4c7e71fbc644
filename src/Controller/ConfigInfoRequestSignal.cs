/*
 * Strange IoC signal carrying a LoginVo to every listener on dispatch.
 */
using ELVABEX.MVCS.Model;
using strange.extensions.signal.impl;

namespace ELVABEX.MVCS.Controller
{
    public class ConfigInfoRequestSignal: Signal<LoginVo>
    {
        public ConfigInfoRequestSignal(): base()
        { }
    }
}
