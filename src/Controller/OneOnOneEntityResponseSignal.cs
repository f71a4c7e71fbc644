/*
 * A StrangeIoC signal passing a UnitedOneOnOneEntity, an int and a string together.
 */
using ELVABEX.MVCS.Model;
using strange.extensions.signal.impl;

namespace ELVABEX.MVCS.Controller
{
    public class OneOnOneEntityResponseSignal : Signal<UnitedOneOnOneEntity, int, string>
    { 
    }
}
