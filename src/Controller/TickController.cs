/*
 * Dispatches TickSignal over and over, once per interval, from a coroutine run by the injected
 * IRoutineRunner. StartTicking creates the loop enumerator only once and starts that same
 * enumerator again on later calls. StopTicking stops that enumerator. IsTicking guards against
 * starting twice.
 */
using System.Collections;
using ELVABEX.MVCS.Controller.Utils;
using UnityEngine;

namespace ELVABEX.MVCS.Controller
{
    public class TickController
    {
        public const int DefaultInterval = 60;

        private IEnumerator _enumeratorReference;
        private int _tickIntervalInSeconds;

        public TickController()
        {
        }

        public bool IsTicking { get; set; }

        [Inject]
        public IRoutineRunner RoutineRunner { get; set; }

        public int TickIntervalInSeconds
        {
            // A stored value of zero or less falls back to DefaultInterval, so setting 0 gives
            // ticks every 60 seconds.
            get { return _tickIntervalInSeconds > 0 ? _tickIntervalInSeconds : DefaultInterval; }
            set
            {
                _tickIntervalInSeconds = value;
                // When not ticking, the value is only stored; TickLoop reads this property before
                // each wait anyway.
                if (IsTicking)
                {
                    StopTicking();
                    StartTicking();
                }
            }
        }

        [Inject]
        public TickSignal TickSignal { get; set; }

        public void StartTicking()
        {
            if (IsTicking)
            {
                return;
            }

            // The enumerator is kept so that StopTicking can stop the exact instance that was
            // started.
            if (_enumeratorReference == null)
            {
                _enumeratorReference = TickLoop();
            }

            RoutineRunner.StartCoroutine(_enumeratorReference);

            IsTicking = true;
        }

        public void StopTicking()
        {
            RoutineRunner.StopCoroutine(_enumeratorReference);

            IsTicking = false;
        }

        private IEnumerator TickLoop()
        {
            while (true)
            {
                yield return new WaitForSeconds(TickIntervalInSeconds);

                TickSignal.Dispatch();
            }
        }
    }
}
