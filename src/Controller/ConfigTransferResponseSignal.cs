/*
 * Strange IoC signal that hands each listener a ConfigTransferEntityVo when dispatched.
 */
using ELVABEX.MVCS.Model;
using strange.extensions.signal.impl;

namespace ELVABEX.MVCS.Controller
{
    public class ConfigTransferResponseSignal: Signal<ConfigTransferEntityVo>
    {
        public ConfigTransferResponseSignal(): base()
        { }
    }
}
