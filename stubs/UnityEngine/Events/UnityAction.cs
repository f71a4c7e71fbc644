// Stand-in for the engine's UnityEngine.Events.UnityAction delegates: the listener types of UnityEvent.
namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);
}
