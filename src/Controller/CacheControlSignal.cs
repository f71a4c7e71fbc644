/*
 * Strange IoC signal carrying a CacheControlEntity to every listener on dispatch.
 */
using strange.extensions.signal.impl;
using ELVABEX.MVCS.Model;

namespace ELVABEX.MVCS.Controller
{
    public class CacheControlSignal : Signal<CacheControlEntity>
    {
        public CacheControlSignal()
            : base()
        { }
    }
}
