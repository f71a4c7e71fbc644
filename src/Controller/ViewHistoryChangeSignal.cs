/*
 * Strange IoC signal carrying a System.Type to each listener on dispatch.
 */
using strange.extensions.signal.impl;
using System;

namespace ELVABEX.MVCS.Controller
{
    public class ViewHistoryChangeSignal: Signal<Type>
    {
    }
}
