/*
 * Main screen that disables its ScrollRect on screens whose width-to-height ratio is within 0.01
 * of 9:16 and, after the app resumes from a pause, waits one second and dispatches TickSignal.
 */
using System.Collections;

using UnityEngine;
using UnityEngine.UI;

using strange.extensions.mediation.impl;

using ELVABEX.MVCS.Model;
using ELVABEX.MVCS.Controller;

namespace ELVABEX.MVCS.View
{
    public class MainScreen : Screen
    {
        #region Injections
        [Inject]
        public TickSignal TickSignal { get; set; }
        #endregion Injections

        /// <summary>
        /// Set when a pause is reported, so the following resume can be recognised; a resume with
        /// no recorded pause does nothing.
        /// </summary>
        private bool wasPaused;

        protected override void Start()
        {
            base.Start();
            
            // hack
            float screenRatio = (float)UnityEngine.Screen.width / (float)UnityEngine.Screen.height;
            // E.g. 1080x1920 gives 0.5625, exactly 9/16, so scrolling is off; 1080x2340 gives
            // about 0.46 and keeps it on.
            GetComponent<ScrollRect>().enabled = !(Mathf.Abs(screenRatio - (9f/16)) < 0.01f); // 16:9 screen => not enough player rows to scroll ==> disabled
        }

        protected IEnumerator OnApplicationPause(bool paused)
        {
            if (wasPaused && !paused)
            {
                wasPaused = false;

                // wait for a while, so the database creation can fire correct results
                yield return new WaitForSeconds(1f);
        
                TickSignal.Dispatch();
            }
            else
            {
                wasPaused = paused;
            }
        }
    }
}
