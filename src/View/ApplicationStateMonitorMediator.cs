/*
 * Strange mediator that relays the monitor view's pause flag to the injected
 * ApplicationPauseStateChanged signal, so other code hears pause and resume without holding the
 * view.
 */
using ELVABEX.MVCS.Controller;
using ELVABEX.MVCS.Model;
using strange.extensions.mediation.api;
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;
using UnityEngine;
using ELVABEX.Components;
using UnityEngine.SceneManagement;
using DG.Tweening;

namespace ELVABEX.MVCS.View
{
	[Mediates(typeof(ApplicationStateMonitor))]
	public class ApplicationStateMonitorMediator : Mediator
	{
		[Inject]
		public ApplicationStateMonitor View { get; set; }

		[Inject]
		public ApplicationPauseStateChanged ApplicationPauseStateChanged { get; set; }

		public override void OnRegister()
        {
            View.OnPauseStateChange.AddListener(OnPauseStateChanged);
        }

		/// <summary>
		/// Detaches the handler added in OnRegister so a removed view no longer dispatches into
		/// this mediator.
		/// </summary>
		public override void OnRemove()
        {
            View.OnPauseStateChange.RemoveListener(OnPauseStateChanged);
        }

        private void OnPauseStateChanged(bool paused)
		{
			ApplicationPauseStateChanged.Dispatch(paused);
		}
	}
}
