/*
 * Strange IoC signal carrying a ChangeViewVo to each listener on dispatch.
 */
using ELVABEX.MVCS.Model;
using strange.extensions.signal.impl;

namespace ELVABEX.MVCS.Controller
{
    public class ChangeViewSignal: Signal<ChangeViewVo>
    {
    }
}
