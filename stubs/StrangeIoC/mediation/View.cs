// Stand-in for StrangeIoC's mediation.impl.View: a MonoBehaviour that registers with its context on
// Awake when a context view is above it, else on Start (then with the first context), and
// unregisters on destroy.
using strange.extensions.context.impl;
using strange.extensions.mediation.api;
using UnityEngine;

namespace strange.extensions.mediation.impl
{
    public class View : MonoBehaviour, IView
    {
        private bool _requiresContext = true;

        public bool requiresContext
        {
            get { return _requiresContext; }
            set { _requiresContext = value; }
        }

        public bool registeredWithContext { get; set; }

        protected virtual void Awake()
        {
            if (!registeredWithContext)
            {
                Context.Register(this, false);
            }
        }

        protected virtual void Start()
        {
            if (!registeredWithContext)
            {
                Context.Register(this);
            }
        }

        protected virtual void OnDestroy()
        {
            if (registeredWithContext)
            {
                Context.Unregister(this);
            }
        }
    }
}
