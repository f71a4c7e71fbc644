/*
 * Strange IoC signal carrying a ConfigClubEntity to every listener on dispatch.
 */
using ELVABEX.MVCS.Model;
using strange.extensions.signal.impl;

namespace ELVABEX.MVCS.Controller
{
    public class ConfigClubChangedSignal: Signal<ConfigClubEntity>
    {
        public ConfigClubChangedSignal(): base()
        { }
    }
}
