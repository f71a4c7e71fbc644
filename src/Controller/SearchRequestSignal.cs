/*
 * Strange IoC signal carrying a SearchRequestVo to every listener on dispatch.
 */
using strange.extensions.signal.impl;
using ELVABEX.MVCS.Model;

namespace ELVABEX.MVCS.Controller
{
    public class SearchRequestSignal: Signal<SearchRequestVo>
    {
        public SearchRequestSignal(): base()
        { }
    }
}
