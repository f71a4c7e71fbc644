/*
 * Strange IoC signal whose listeners receive an AccountClubAggregateVo each time it is dispatched.
 */
using strange.extensions.signal.impl;
using ELVABEX.MVCS.Model;

namespace ELVABEX.MVCS.Controller
{
    public class AccountClubAggregateResponseSignal : Signal<AccountClubAggregateVo>
    {
        public AccountClubAggregateResponseSignal()
            : base()
        { }
    }
}
