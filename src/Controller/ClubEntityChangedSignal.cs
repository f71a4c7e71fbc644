/*
 * Strange IoC signal carrying a ClubEntityVo to every listener on dispatch.
 */
using ELVABEX.MVCS.Model;
using strange.extensions.signal.impl;

namespace ELVABEX.MVCS.Controller
{
    public class ClubEntityChangedSignal: Signal<ClubEntityVo>
    {
        public ClubEntityChangedSignal(): base()
        { }
    }
}
