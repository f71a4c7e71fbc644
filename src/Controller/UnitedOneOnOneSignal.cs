/*
 * Strange IoC signal that hands each listener a UnitedOneOnOneEntity when dispatched.
 */
using strange.extensions.signal.impl;
using ELVABEX.MVCS.Model;

namespace ELVABEX.MVCS.Controller
{
    public class UnitedOneOnOneSignal : Signal<UnitedOneOnOneEntity>
    {
        public UnitedOneOnOneSignal()
            : base()
        { }
    }
}
