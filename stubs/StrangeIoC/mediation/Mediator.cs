// Stand-in for StrangeIoC's mediation.impl.Mediator and EventMediator: a MonoBehaviour added to a
// view's GameObject, injected (with the view), then told OnRegister; OnRemove when the view goes.
using UnityEngine;

namespace strange.extensions.mediation.impl
{
    public class Mediator : MonoBehaviour
    {
        public virtual void OnRegister() { }

        public virtual void OnRemove() { }
    }

    /// <summary>The game's two event mediators use nothing beyond Mediator.</summary>
    public class EventMediator : Mediator
    {
    }
}
