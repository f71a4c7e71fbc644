/*
 * Unity view that reports application pause and resume through its OnPauseStateChange signal. A
 * pause is dispatched at once; a resume is dispatched only after a one-second wait.
 */
using System.Collections;
using ELVABEX.MVCS.Controller;
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace ELVABEX.MVCS.View
{
	public class ApplicationStateMonitor : strange.extensions.mediation.impl.View
	{
		public Signal<bool> OnPauseStateChange = new Signal<bool>();

		protected IEnumerator OnApplicationPause(bool paused)
        {
            if (!paused)
            {
                yield return new WaitForSeconds(1f);
            }

            OnPauseStateChange.Dispatch(paused);
        }
    }
}
