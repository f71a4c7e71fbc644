/*
 * Strange IoC signal carrying a ClubEntityRequestVo to every listener on dispatch.
 */
using ELVABEX.MVCS.Model;
using strange.extensions.signal.impl;

namespace ELVABEX.MVCS.Controller
{
    public class ClubEntityRequestSignal: Signal<ClubEntityRequestVo>
    {
        public ClubEntityRequestSignal(): base()
        { }
    }
}
