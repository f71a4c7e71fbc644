/*
 * Strange IoC signal carrying an IPlayerCardEntity to every listener on dispatch.
 */
using ELVABEX.MVCS.Model;
using strange.extensions.signal.impl;

namespace ELVABEX.MVCS.Controller
{
    public class SelectedPlayerSignal: Signal<IPlayerCardEntity>
    {
        public SelectedPlayerSignal(): base()
        { }
    }
}
