// Stand-in for StrangeIoC's context.impl.Context: startup order (core components, bindings, launch),
// the first context as fallback for views outside any context view, and view registration.
using System.Collections.Generic;
using strange.extensions.context.api;
using strange.extensions.mediation.api;
using UnityEngine;

namespace strange.extensions.context.impl
{
    public class Context : IContext
    {
        private static readonly List<Context> Contexts = new List<Context>();

        // Views that looked for a context before any existed; they register when the first one starts.
        private static readonly List<IView> Waiting = new List<IView>();

        public Context(MonoBehaviour view)
        {
            if (firstContext == null)
            {
                firstContext = this;
            }
            contextView = view.gameObject;
            Contexts.Add(this);
            addCoreComponents();
            Start();
        }

        public static IContext firstContext { get; set; }

        public GameObject contextView { get; private set; }

        public virtual IContext Start()
        {
            instantiateCoreComponents();
            mapBindings();
            postBindings();
            if (firstContext == this)
            {
                foreach (IView view in Waiting.ToArray())
                {
                    if (!(view is Object o) || o != null)
                    {
                        AddView(view);
                    }
                }
                Waiting.Clear();
            }
            Launch();
            return this;
        }

        public virtual void Launch() { }

        public virtual object GetContextView()
        {
            return contextView;
        }

        public virtual void AddView(object view) { }

        public virtual void RemoveView(object view) { }

        public virtual void OnRemove()
        {
            Contexts.Remove(this);
            if (firstContext == this)
            {
                firstContext = Contexts.Count > 0 ? Contexts[0] : null;
            }
        }

        protected virtual void addCoreComponents() { }

        protected virtual void instantiateCoreComponents() { }

        protected virtual void mapBindings() { }

        protected virtual void postBindings() { }

        /// <summary>
        /// Registers a view with the context of the nearest ContextView above it (or on its own object);
        /// on the final try (Start) failing that with the first context; with none yet, when the first
        /// context starts. A first try (Awake) that finds no context view above leaves it to Start.
        /// </summary>
        public static void Register(MonoBehaviour view, bool finalTry = true)
        {
            IContext context = Find(view) ?? (finalTry ? firstContext : null);
            if (context != null)
            {
                context.AddView(view);
            }
            else if (finalTry && ((IView)view).requiresContext && !Waiting.Contains((IView)view))
            {
                Waiting.Add((IView)view);
            }
        }

        public static void Unregister(MonoBehaviour view)
        {
            IContext context = Find(view) ?? firstContext;
            if (context != null)
            {
                context.RemoveView(view);
            }
        }

        private static IContext Find(MonoBehaviour view)
        {
            for (Transform t = view.transform; t != null; t = t.parent)
            {
                foreach (Context context in Contexts)
                {
                    if (context.contextView == t.gameObject)
                    {
                        return context;
                    }
                }
            }
            return null;
        }
    }
}
