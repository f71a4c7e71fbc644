// Stand-in for StrangeIoC's signal.api: the untyped side of a signal, used by the command binder.
using System;
using System.Collections.Generic;

namespace strange.extensions.signal.api
{
    public interface IBaseSignal
    {
        /// <summary>Runs the untyped listeners (the command binder's) with the dispatched arguments.</summary>
        void Dispatch(object[] args);

        void AddListener(Action<IBaseSignal, object[]> callback);

        void RemoveListener(Action<IBaseSignal, object[]> callback);

        /// <summary>The signal's type parameters, in order.</summary>
        List<Type> GetTypes();
    }
}
