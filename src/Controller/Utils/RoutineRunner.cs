/*
 * Lets classes that are not MonoBehaviours run Unity coroutines. It forwards start and stop calls
 * to a RoutineRunnerBehaviour component added to the injected context view. It is bound as one
 * instance per StrangeIoC context.
 */
using System.Collections;
using strange.extensions.context.api;
using strange.extensions.injector.api;
using UnityEngine;

namespace ELVABEX.MVCS.Controller.Utils
{
    [Implements(typeof (IRoutineRunner), InjectionBindingScope.SINGLE_CONTEXT)]
    public class RoutineRunner : IRoutineRunner
    {
        private RoutineRunnerBehaviour _routineRunnerBehaviour;

        [Inject(ContextKeys.CONTEXT_VIEW)]
        public GameObject ContextView { get; set; }

        public Coroutine StartCoroutine(IEnumerator method)
        {
            return _routineRunnerBehaviour.StartCoroutine(method);
        }

        public void StopCoroutine(IEnumerator method)
        {
            _routineRunnerBehaviour.StopCoroutine(method);
        }

        public void StopCoroutine(Coroutine method)
        {
            _routineRunnerBehaviour.StopCoroutine(method);
        }

        /// <summary>
        /// Runs after injection, once ContextView is set. Until it has run, the behaviour field is
        /// null, so no coroutine can start or stop before then.
        /// </summary>
        [PostConstruct]
        public void PostConstruct()
        {
            _routineRunnerBehaviour = ContextView.AddComponent<RoutineRunnerBehaviour>();
        }
    }
}
