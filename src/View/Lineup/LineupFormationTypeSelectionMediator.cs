using System;
using ELVABEX.Components;
using ELVABEX.MVCS.Controller;
using ELVABEX.MVCS.Model;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace ELVABEX.MVCS.View.Lineup
{
	/// <summary>
	/// Opens the formation picker, hands it the current formation id, and reports the chosen id
	/// back when returning to the previous screen.
	/// </summary>
	[Mediates(typeof(LineupFormationTypeSelectionView))]
	public class LineupFormationTypeSelectionMediator : Mediator
	{

		[Inject]
		public IDataStorage DataStorage { get; set; }

		[Inject]
		public SelectedFormationTypeSignal SelectedFormationTypeSignal { get; set; }

		[Inject]
		public LineupFormationTypeSelectionView View { get; set; }

		[Inject]
		public GoToPreviousViewSignal GoToPreviousViewSignal { get; set; }


		public override void OnRegister()
		{
			View.OnFormationTypeSelected.AddListener(OnFormationTypeSelected);
			View.ShownSignal.AddListener(OnViewShown);
			if (View.IsShown)
			{
				// The view may have been shown before this mediator registered, so it is filled in
				// right away.
				OnViewShown();
			}
		}

		public override void OnRemove()
		{
			View.OnFormationTypeSelected.RemoveListener(OnFormationTypeSelected);
			View.ShownSignal.RemoveListener(OnViewShown);
			GoToPreviousViewSignal.RemoveListener(OnAbort);
		}


		private void OnViewShown()
		{
			// Armed on every showing, since a choice removes it again.
			GoToPreviousViewSignal.AddListener(OnAbort);
			View.Init(DataStorage.Get<FormationTypesAggregate>(), DataStorage.Get<ClubEntity>(), Convert.ToUInt32(View.ViewParams["FormationTypeId"]));
		}

		private void OnFormationTypeSelected(string formationTypeId)
		{
			SelectedFormationTypeSignal.Dispatch(formationTypeId);
			// Removed before navigating back so leaving after a real choice does not also send the
			// null abort value.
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
			// Null means no formation was chosen.
			SelectedFormationTypeSignal.Dispatch(null);
		}

		/// <summary>
		/// The id is stored under the same key OnViewShown reads and converts back to uint.
		/// </summary>
		public static ViewParams CreateViewParams(Type callingType, uint formationTypeId)
		{
			var vp = new ViewParams(callingType);

			vp.Add("FormationTypeId", formationTypeId);

			return vp;
		}

	}
}
