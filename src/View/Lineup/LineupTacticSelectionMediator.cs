using System;
using ELVABEX.Components;
using ELVABEX.MVCS.Controller;
using ELVABEX.MVCS.Model;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace ELVABEX.MVCS.View.Lineup
{
	/// <summary>
	/// Opens the tactic picker with the current tactic name and reports the choice back when
	/// returning.
	/// </summary>
	[Mediates(typeof(LineupTacticSelectionView))]
	public class LineupTacticSelectionMediator : Mediator
	{
		[Inject]
		public IDataStorage DataStorage { get; set; }

		[Inject]
		public LineupTacticSelectionView View { get; set; }

		[Inject]
		public SelectedTacticSignal SelectedTacticSignal { get; set; }

		[Inject]
		public GoToPreviousViewSignal GoToPreviousViewSignal { get; set; }


		public override void OnRegister()
		{
			View.OnTacticSelect.AddListener(OnTacticSelected);
			View.ShownSignal.AddListener(OnViewShown);
			if (View.IsShown)
			{
				OnViewShown();
			}
		}

		public override void OnRemove()
		{
			View.OnTacticSelect.RemoveListener(OnTacticSelected);
			View.ShownSignal.RemoveListener(OnViewShown);
			GoToPreviousViewSignal.RemoveListener(OnAbort);
		}


		private void OnViewShown()
		{
			// Armed on every showing, since a choice removes it again.
			GoToPreviousViewSignal.AddListener(OnAbort);
			// The name is read from the same key that CreateViewParams writes; any other value
			// type would fail the cast.
			View.UpdateButtonStates(DataStorage.Get<ClubEntity>(), (string)View.ViewParams["TacticName"]);
		}

		private void OnTacticSelected(string tactic)
		{
			SelectedTacticSignal.Dispatch(tactic);
			// Removed before returning so leaving after a choice does not also send the null abort
			// value.
			GoToPreviousViewSignal.RemoveListener(OnAbort);
			GoToPreviousViewSignal.Dispatch();
		}

		private void OnAbort()
		{
			// Only a back from the picker itself aborts; a back from a screen opened over it
			// (e.g. the events) returns to the picker and leaves the choice open.
			if (!View.IsShown)
			{
				return;
			}
			// Null means no tactic was chosen.
			SelectedTacticSignal.Dispatch(null);
		}

		public static ViewParams CreateViewParams(Type callingType, string tacticName)
		{
			var vp = new ViewParams(callingType);

			vp.Add("TacticName", tacticName);

			return vp;
		}
	}
}
