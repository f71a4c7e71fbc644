/*
 * Strange IoC signal that hands each listener a SearchAggregateChangedVo when dispatched.
 */
using ELVABEX.MVCS.Model;
using strange.extensions.signal.impl;

namespace ELVABEX.MVCS.Controller
{
    public class SearchAggregateChangedSignal: Signal<SearchAggregateChangedVo>
    {
        public SearchAggregateChangedSignal(): base()
        { }
    }
}
