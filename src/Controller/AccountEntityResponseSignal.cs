/*
 * Strange IoC signal that hands each listener an AccountEntityVo when dispatched.
 */
using strange.extensions.signal.impl;
using ELVABEX.MVCS.Model;

namespace ELVABEX.MVCS.Controller
{
    public class AccountEntityResponseSignal : Signal<AccountEntityVo>
    {
        public AccountEntityResponseSignal()
            : base()
        { }
    }
}
