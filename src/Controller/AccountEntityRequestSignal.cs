/*
 * Strange IoC signal that hands each listener an AccountEntityRequestVo when dispatched.
 */
using strange.extensions.signal.impl;
using ELVABEX.MVCS.Model;

namespace ELVABEX.MVCS.Controller
{
    public class AccountEntityRequestSignal : Signal<AccountEntityRequestVo>
    {
        public AccountEntityRequestSignal()
            : base()
        { }
    }
}
