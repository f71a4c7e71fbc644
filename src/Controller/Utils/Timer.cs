using System;
using System.Collections;
using UnityEngine;

namespace ELVABEX.MVCS.Controller.Utils
{
    /// <summary>
    /// Delayed calls for the IRoutineRunner: RoutineRunner.StartCoroutine(Timer.Start(2f, Tick)).
    /// </summary>
    public static class Timer
    {
        /// <summary>
        /// A coroutine that waits delaySeconds and then calls callback once.
        /// </summary>
        public static IEnumerator Start(float delaySeconds, Action callback)
        {
            yield return new WaitForSeconds(delaySeconds);
            callback();
        }
    }
}
