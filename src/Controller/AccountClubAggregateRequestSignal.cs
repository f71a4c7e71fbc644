/*
 * Strange IoC signal whose listeners receive an AccountClubAggregateRequestVo each time it is
 * dispatched.
 */
using strange.extensions.signal.impl;
using ELVABEX.MVCS.Model;

namespace ELVABEX.MVCS.Controller
{
    public class AccountClubAggregateRequestSignal : Signal<AccountClubAggregateRequestVo>
    {
        public AccountClubAggregateRequestSignal()
            : base()
        { }
    }
}
