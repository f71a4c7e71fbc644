/*
 * Strange IoC signal that hands each listener an ActivateAccountClubVo when dispatched.
 */
using strange.extensions.signal.impl;
using ELVABEX.MVCS.Model;

namespace ELVABEX.MVCS.Controller
{
    public class ActivateAccountClubSignal : Signal<ActivateAccountClubVo>
    {
        public ActivateAccountClubSignal()
            : base()
        { }
    }
}
