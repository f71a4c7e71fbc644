/*
 * A lineup editing screen. SetData copies a loaded formation into an editable SetFormationVo, and
 * every handler changes only that copy. After each change the view recomputes the team strength
 * text and the offensiveness marker, and it enables Save only while the copy differs from the
 * untouched formation. Choices that need other screens, such as a new player, a formation type, a
 * tactic or influence factors, leave through signals and come back through public methods. Init
 * must run before SetData, and later refreshes read a MatchEntity from ViewParams["match"].
 */
using System;
using ELVABEX.MVCS.Controller;
using ELVABEX.MVCS.Model;
using ELVABEX.Tools;
using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace ELVABEX.MVCS.View.Lineup
{
    public class LineupChangeView : ScreenView
	{
		#region serialized properties

		[SerializeField]
		private PlayingFieldThumbnailButton _btnFieldFormation;
		[SerializeField]
		private PlayingFieldThumbnailButton _btnFieldMarking;
		[SerializeField]
		private PlayingFieldThumbnailButton _btnFieldTactic;
		[SerializeField]
		private PlayingFieldWidget _playingFieldWidget;
		[SerializeField]
		private Button _btnInfluences;
		[SerializeField]
		private Button _btnSave;
		[SerializeField]
		private Text _txtType;

		#endregion serialized properties

		/// <summary>
		/// Carries the edited copy together with the save-to-preset toggle state; nothing is
		/// persisted inside this view.
		/// </summary>
		public Signal<SetFormationVo, bool> OnSaveClick = new Signal<SetFormationVo, bool>();
		public Signal<SetFormationVo> InfluenceSignal = new Signal<SetFormationVo>();
		/// <summary>
		/// Raised when a field or bench position is tapped. It carries the widget's position index,
		/// the position type, the working copy and the player currently shown there.
		/// </summary>
		public Signal<int, FormationTypeEntity.PositionType, SetFormationVo, IPlayerCardEntity> GetNewPlayer = new Signal<int, FormationTypeEntity.PositionType, SetFormationVo, IPlayerCardEntity>();
		/// <summary>
		/// Carries the current formation type row id; the chosen type comes back through
		/// OnFormationTypeSelected.
		/// </summary>
		public Signal<uint> FormationTypeClicked = new Signal<uint>();
		/// <summary>
		/// Carries the current tactic string; the chosen tactic comes back through
		/// OnTacticSelected.
		/// </summary>
		public Signal<string> TacticClicked = new Signal<string>();

		/// <summary>
		/// Working copy changed by every handler. It is compared field by field against
		/// _currentFormation to decide whether Save is enabled.
		/// </summary>
		private SetFormationVo _changedFormationVo;
		/// <summary>
		/// Baseline as loaded by SetData; this class only reads it.
		/// </summary>
		private FormationEntity _currentFormation;
		private TeamAggregate _players;

		[SerializeField]
		private Dropdown _dropDownEngagement;
		/// <summary>
		/// _engagementSteps is half the default, so the five dropdown entries map to index times
		/// steps. With a default of 100 this gives 1 for index 0 (raised by Max), then 50, 100, 150
		/// and 200.
		/// </summary>
		private int _engagementDefault;
		private int _engagementSteps;

		/// <summary>
		/// Read by SetInfluenceFactors; written by the two influence toggles.
		/// </summary>
		public bool ShowTacticInfluence;

		public bool ShowCoachInfluence;

        private FormationTypesAggregate _formationTypes;

        [Inject]
        public IAssetManager AssetManager{ get; set; }
		[Inject]
		public GameLoca Loca{ get; set; }

		#region life cycle

		[SerializeField]
		private CanvasGroup _pnlInfluences;

		[SerializeField]
		private LineupBench _lineupBench;

		[SerializeField]
		private ProgressBar _progressBarOffsideTrap;

		[SerializeField]
		private RectTransform _rectTransPnlMain;

		[SerializeField]
		private RectTransform _rectTransPlaystyleMarker;

		[SerializeField]
		private ToggleSwitch _toggleOffsideTrap;

		[SerializeField]
		private ToggleSwitch _toggleJerseyTxt;

		[SerializeField]
		private Text _txtJerseyStrength;
		
		[SerializeField]
		private Text _txtJerseyNumber;

		[SerializeField]
		private Toggle _toggleSaveToPreset;

		[SerializeField]
		private Toggle _toggleShowTacticInfluence;

		[SerializeField]
		private Toggle _toggleShowTrainerInfluence;

		[SerializeField]
		private Text _txtLineupStrength;
		[SerializeField]
		private Text _txtOffsideTrapPercent;
		[SerializeField]
		private Text _txtPlaystyleValue;


		/// <summary>
		/// Before SetData both formation fields are null, so this leaves Save disabled.
		/// </summary>
		public override void Show(ViewParams viewParams = null)
		{
			base.Show(viewParams);

			UpdateSaveButtonState();
		}

		/// <summary>
		/// Bench and field feed the same handlers, so a position change behaves the same whichever
		/// widget reports it.
		/// </summary>
		protected override void Start()
		{
			base.Start();
			_dropDownEngagement.OnChanged.AddListener(OnEffortChanged);
			_toggleOffsideTrap.onValueChanged.AddListener(OnOffsideTrapChanged);
			_toggleShowTacticInfluence.onValueChanged.AddListener(OnToggleTacticInfluence);
			_toggleShowTrainerInfluence.onValueChanged.AddListener(OnToggleTrainerInfluence);
			_toggleJerseyTxt.onValueChanged.AddListener(OnToggleJerseyText);
			_btnInfluences.onClick.AddListener(OnInfluencesClicked);
			_btnSave.onClick.AddListener(OnSaveClicked);

			_btnFieldMarking.OnClick.AddListener(OnMarkingClicked);
			_btnFieldFormation.OnClick.AddListener(OnFormationTypeClicked);
			_btnFieldTactic.OnClick.AddListener(OnTacticClicked);

			_lineupBench.ChangePosition.AddListener(OnPositionClicked);
			_playingFieldWidget.ChangePosition.AddListener(OnPositionClicked);

			_lineupBench.ChangePositionDirectly.AddListener(ChangePlayerOnPosition);
			_playingFieldWidget.ChangePositionDirectly.AddListener(ChangePlayerOnPosition);

			_playingFieldWidget.ChangeRole.AddListener(OnRoleChange);

			_clickHandlerCaptain.OnRoleRemovedOnPosition.AddListener(OnRoleRemove);
			_clickHandlerPenalty.OnRoleRemovedOnPosition.AddListener(OnRoleRemove);
			_clickHandlerFreekick.OnRoleRemovedOnPosition.AddListener(OnRoleRemove);
			_clickHandlerCorner.OnRoleRemovedOnPosition.AddListener(OnRoleRemove);
		}
		
		/// <summary>
		/// Removes the listeners added in Start. DOComplete finishes any running marker tween
		/// before the object goes away.
		/// </summary>
		protected override void OnDestroy()
		{
			_dropDownEngagement.OnChanged.RemoveListener(OnEffortChanged);
			_toggleOffsideTrap.onValueChanged.RemoveListener(OnOffsideTrapChanged);
			_toggleShowTacticInfluence.onValueChanged.RemoveListener(OnToggleTacticInfluence);
			_toggleShowTrainerInfluence.onValueChanged.RemoveListener(OnToggleTrainerInfluence);
			_toggleJerseyTxt.onValueChanged.RemoveListener(OnToggleJerseyText);
			_btnInfluences.onClick.RemoveListener(OnInfluencesClicked);
			_btnSave.onClick.RemoveListener(OnSaveClicked);

			_btnFieldMarking.OnClick.RemoveListener(OnMarkingClicked);
			_btnFieldFormation.OnClick.RemoveListener(OnFormationTypeClicked);
			_btnFieldTactic.OnClick.RemoveListener(OnTacticClicked);

			_lineupBench.ChangePosition.RemoveListener(OnPositionClicked);
			_playingFieldWidget.ChangePosition.RemoveListener(OnPositionClicked);

			_lineupBench.ChangePositionDirectly.RemoveListener(ChangePlayerOnPosition);
			_playingFieldWidget.ChangePositionDirectly.RemoveListener(ChangePlayerOnPosition);

			_clickHandlerCaptain.OnRoleRemovedOnPosition.RemoveListener(OnRoleRemove);
			_clickHandlerPenalty.OnRoleRemovedOnPosition.RemoveListener(OnRoleRemove);
			_clickHandlerFreekick.OnRoleRemovedOnPosition.RemoveListener(OnRoleRemove);
			_clickHandlerCorner.OnRoleRemovedOnPosition.RemoveListener(OnRoleRemove);

			_rectTransPlaystyleMarker.DOComplete();

			base.OnDestroy();
		}

		#endregion life cycle

		/// <summary>
		/// Must run before SetData, which needs _formationTypes and _engagementSteps. The dropdown
		/// is filled only while empty, so calling Init again adds no duplicate entries. The order
		/// of the five labels matters because OnEffortChanged multiplies the selected index.
		/// </summary>
		public void Init(int engagementDefault, FormationTypesAggregate formationTypes, ClubEntity club)
		{
			_engagementDefault = engagementDefault;
			_engagementSteps = _engagementDefault / 2;
			_formationTypes = formationTypes;

			if (_dropDownEngagement.Items == null || _dropDownEngagement.Items.Count <= 0)
			{
				_dropDownEngagement.AddToList(Loca.GetText("label_effortmin"));
				_dropDownEngagement.AddToList(Loca.GetText("label_effortlow"));
				_dropDownEngagement.AddToList(Loca.GetText("label_effortnormal"));
				_dropDownEngagement.AddToList(Loca.GetText("label_efforthigh"));
				_dropDownEngagement.AddToList(Loca.GetText("label_effortmax"));
			}

			// The offside value is used as a percent and scaled to 0..1. Values of 70 and above
			// get the green colour; a value of 65 gives a bar at 0.65 in red.
			_progressBarOffsideTrap.SetProgress(club.PropOffsideTrap / 100f);
			_progressBarOffsideTrap.SetBarColor(club.PropOffsideTrap >= 70 ? ViewGlobals.ColorGreenBright : ViewGlobals.ColorButtonRed);
			_txtOffsideTrapPercent.text = Loca.GetText("label_percent_value", club.PropOffsideTrap);
		}

		/// <summary>
		/// Order matters here: _players and _changedFormationVo must exist before
		/// UpdateFormationType and UpdateTacticButton run, because both write into the copy and
		/// recompute strength from it.
		/// </summary>
		public void SetData(MatchEntity match, FormationEntity formation, TeamAggregate teamAggregate)
		{
			_currentFormation = formation;
			_players = teamAggregate;

			// Formation positions 1..16 become array indices 0..15. UpdateAllRoles treats indices
			// 0..10 as the eleven players on the field.
			_changedFormationVo = new SetFormationVo(
													 _currentFormation.ClubId,
													 match.Id,
													 _currentFormation.CardId,
													 _currentFormation.FormationTypeId,
													 _currentFormation.Marking,
													 _currentFormation.Tactic,
													 _currentFormation.Engagement,
													 _currentFormation.OffsideTrapActivated,
													 _currentFormation.PlayerIdCaptain,
													 _currentFormation.PlayerIdCorner,
													 _currentFormation.PlayerIdPenalty,
													 _currentFormation.PlayerIdFreekick,
													 new[]{
															_currentFormation.GetPlayerIdByPosition(1),
															_currentFormation.GetPlayerIdByPosition(2),
															_currentFormation.GetPlayerIdByPosition(3),
															_currentFormation.GetPlayerIdByPosition(4),
															_currentFormation.GetPlayerIdByPosition(5),
															_currentFormation.GetPlayerIdByPosition(6),
															_currentFormation.GetPlayerIdByPosition(7),
															_currentFormation.GetPlayerIdByPosition(8),
															_currentFormation.GetPlayerIdByPosition(9),
															_currentFormation.GetPlayerIdByPosition(10),
															_currentFormation.GetPlayerIdByPosition(11),
															_currentFormation.GetPlayerIdByPosition(12),
															_currentFormation.GetPlayerIdByPosition(13),
															_currentFormation.GetPlayerIdByPosition(14),
															_currentFormation.GetPlayerIdByPosition(15),
															_currentFormation.GetPlayerIdByPosition(16)
															}
													);

            UpdateFormationType(_currentFormation.FormationTypeId);

			_btnFieldMarking.FieldThumbnail.ShowMarking(_currentFormation.Marking);
			_btnFieldMarking.SetLabel(Loca.GetText(_currentFormation.Marking == "man" ? "label_manmarking" : "label_zonalmarking"));

            UpdateTacticButton(_currentFormation.Tactic);

            // This is only the starting marker position. The SetOffensiveness calls made by the
            // two update methods above and at the end of this method replace it with the computed
            // value.
            UpdatePlaystyleBar(_currentFormation.Offensiveness);

			// The stored engagement is divided back into a dropdown index. With steps of 50, a
			// stored 100 selects index 2 and a stored 1 selects index 0.
			_dropDownEngagement.SelectIndex(_currentFormation.Engagement / _engagementSteps);

            _toggleOffsideTrap.isOn = _currentFormation.OffsideTrapActivated;

			_playingFieldWidget.ShowPlayers();
			_playingFieldWidget.SetupPlayers(_currentFormation, teamAggregate, match.MatchType);

			FormationTypeEntity formationType = _formationTypes.GetFormationTypeByRowId(_currentFormation.FormationTypeId);
			_playingFieldWidget.ChangeFormationType(formationType);
			_playingFieldWidget.ShowTacticOverlay(_currentFormation.Tactic);
			_lineupBench.SetupPlayers(_currentFormation, teamAggregate, match.MatchType);

			UpdateAllRoles();
			SetStrength();
			SetOffensiveness();
			SetPresetLabel(match.MatchType);
		}

		/// <summary>
		/// Only forwards the tap with the working copy. The replacement player is applied later
		/// through ChangePlayerOnPosition.
		/// </summary>
		private void OnPositionClicked(int index, FormationTypeEntity.PositionType positionType, IPlayerCardEntity player)
		{
			GetNewPlayer.Dispatch(index, positionType, _changedFormationVo, player);
		}

		/// <summary>
		/// The index is used directly as a zero-based array index, whereas ChangePlayerOnPosition
		/// subtracts one. A role given to a slot past index 10 is cleared again by UpdateAllRoles
		/// inside UpdateView.
		/// </summary>
		private void OnRoleChange(FormationEntity.SpecialRoles role, int index)
		{
			switch (role)
			{
				case FormationEntity.SpecialRoles.Captain:
					_changedFormationVo.Captain = _changedFormationVo.PlayerIds[index];
					break;
				case FormationEntity.SpecialRoles.Corner:
					_changedFormationVo.Corner = _changedFormationVo.PlayerIds[index];
					break;
				case FormationEntity.SpecialRoles.Freekick:
					_changedFormationVo.Freekick = _changedFormationVo.PlayerIds[index];
					break;
				case FormationEntity.SpecialRoles.Penalty:
					_changedFormationVo.Penalty = _changedFormationVo.PlayerIds[index];
					break;
			}

			UpdateView();
		}

		/// <summary>
		/// Clears the role on the copy. UpdateView then re-enables that role's drag handler,
		/// because UpdateAllRoles finds no holder.
		/// </summary>
		private void OnRoleRemove(FormationEntity.SpecialRoles role)
		{
			switch (role)
			{
				case FormationEntity.SpecialRoles.Captain:
					_changedFormationVo.Captain = null;
					break;
				case FormationEntity.SpecialRoles.Corner:
					_changedFormationVo.Corner = null;
					break;
				case FormationEntity.SpecialRoles.Freekick:
					_changedFormationVo.Freekick = null;
					break;
				case FormationEntity.SpecialRoles.Penalty:
					_changedFormationVo.Penalty = null;
					break;
			}

			UpdateView();
		}

		/// <summary>
		/// Roles are cleaned first so both widgets render the cleaned roles. The cast requires
		/// ViewParams to hold a MatchEntity under "match" and throws otherwise.
		/// </summary>
		private void UpdateView()
		{
			UpdateAllRoles();
			MatchEntity match = (MatchEntity) ViewParams["match"];
			_lineupBench.SetupPlayers(_changedFormationVo, _players, match.MatchType);
			_playingFieldWidget.SetupPlayers(_changedFormationVo, _players, match.MatchType);
			SetStrength();
			UpdateSaveButtonState();
		}

		/// <summary>
		/// A role counts only if its holder sits at indices 0..10; otherwise the role is cleared. A
		/// free role gets its drag handler enabled, and a held role gets it disabled. For example,
		/// a captain moved to bench index 12 leaves captainFound false, so Captain becomes null and
		/// the captain handler is enabled.
		/// </summary>
		private void UpdateAllRoles()
		{
			bool captainFound = false;
			bool cornerFound = false;
			bool freekickFound = false;
			bool penaltyFound = false;

			for (uint i = 0; i < _changedFormationVo.PlayerIds.Length; i++)
			{
				if (_changedFormationVo.Captain != null && _changedFormationVo.PlayerIds[i] == _changedFormationVo.Captain && i <= 10)
				{
					captainFound = true;
				}
				if (_changedFormationVo.Corner != null && _changedFormationVo.PlayerIds[i] == _changedFormationVo.Corner && i <= 10)
				{
					cornerFound = true;
				}
				if (_changedFormationVo.Freekick != null && _changedFormationVo.PlayerIds[i] == _changedFormationVo.Freekick && i <= 10)
				{
					freekickFound = true;
				}
				if (_changedFormationVo.Penalty != null && _changedFormationVo.PlayerIds[i] == _changedFormationVo.Penalty && i <= 10)
				{
					penaltyFound = true;
				}
			}

			if (!captainFound)
			{
				_changedFormationVo.Captain = null;
				_dragHandlerCaptain.EnableObject();
			}
			else
			{
				_dragHandlerCaptain.DisableObject();
			}

			if (!cornerFound)
			{
				_changedFormationVo.Corner = null;
				_dragHandlerCorner.EnableObject();
			}
			else
			{
				_dragHandlerCorner.DisableObject();
			}

			if (!freekickFound)
			{
				_changedFormationVo.Freekick = null;
				_dragHandlerFreekick.EnableObject();
			}
			else
			{
				_dragHandlerFreekick.DisableObject();
			}

			if (!penaltyFound)
			{
				_changedFormationVo.Penalty = null;
				_dragHandlerPenalty.EnableObject();
			}
			else
			{
				_dragHandlerPenalty.DisableObject();
			}
		}

		/// <summary>
		/// The index is one-based. Every slot already holding the same player is cleared first, so
		/// a player never occupies two positions. For example, dropping the player from index 3
		/// onto position 1 clears index 3 and sets index 0. A null player just empties the slot.
		/// </summary>
		public void ChangePlayerOnPosition(int index, IPlayerCardEntity player)
		{
			if (player != null)
			{
				for (uint i = 0; i < _changedFormationVo.PlayerIds.Length; i++)
				{
					if (_changedFormationVo.PlayerIds[i] == player.Id)
					{
						_changedFormationVo.PlayerIds[i] = null;
					}
				}

				_changedFormationVo.PlayerIds[index - 1] = player.Id;
			}
			else
			{
				_changedFormationVo.PlayerIds[index - 1] = null;
			}

			UpdateView();
		}

		/// <summary>
		/// Computed from the working copy, so it reflects unsaved changes. The value is rounded to
		/// one decimal: 73.46 becomes 734.6, then 735, then 73.5.
		/// </summary>
		private void SetStrength()
		{
			FormationTypeEntity formationType = _formationTypes.GetFormationTypeByRowId(_changedFormationVo.FormationTypeId);
			
			float strength = FormationUtils.CalcTeamMatchStrength(_changedFormationVo, _players, formationType);

			strength = Mathf.Round(strength * 10) / 10f;

			_txtLineupStrength.text = string.Format("{0} {1}", Loca.GetText("label_base_short"), strength);
		}

		/// <summary>
		/// Fixed value per formation type row id, used only when the formation type carries no
		/// value of its own. Ids not listed give 0.
		/// </summary>
		private int GetOffensiveValueForFormationTypeFallback(uint formationTypeId)
		{
			switch (formationTypeId)
			{
				case 1:
					return -4;
				case 2:
					return 0;
				case 3:
					return 4;
				case 4:
					return -14;
				case 5:
					return 10;
				case 6:
					return -2;
				case 7:
					return -8;
				case 8:
					return 4;
				case 9:
					return 12;
				case 10:
					return 0;
				case 11:
					return 8;
				case 12:
					return -16;
				case 13:
					return 10;
				case 14:
					return 6;
				case 15:
					return -6;
				case 16:
					return -20;
				case 17:
					return 0;
				case 18:
					return -2;
				case 19:
					return 10;
				case 20:
					return -14;
				case 21:
					return 8;
				case 22:
					return 12;
				case 23:
					return -10;
				case 24:
					return 20;
				default:
					return 0;
			}
		}

		/// <summary>
		/// Adds the tactic's offset to the formation's base value and clamps the sum to -30..30,
		/// the marker's full range. For example, a base of 12 plus an offset of 25 gives 37, which
		/// is clamped to 30.
		/// </summary>
		private void SetOffensiveness()
		{
			FormationTypeEntity formationType = _formationTypes.GetFormationTypeByRowId(_changedFormationVo.FormationTypeId);

			int offensiveValue = 0;

			// Values at or below NoOffensiveValue fall through to the fixed table keyed by the
			// formation type id.
			if (formationType.OffensiveValue > FormationTypeEntity.NoOffensiveValue)
			{
				offensiveValue = formationType.OffensiveValue;
			}
			else
			{
				offensiveValue = GetOffensiveValueForFormationTypeFallback(_changedFormationVo.FormationTypeId);
			}

			int additionalOffensiveValue = FormationEntity.GetOffensiveValueForTactic(_changedFormationVo.Tactic);
			int totalOffensiveValue = offensiveValue + additionalOffensiveValue;
			totalOffensiveValue = (int)Mathf.Clamp(totalOffensiveValue, -30, 30);

			UpdatePlaystyleBar(totalOffensiveValue);
		}

		/// <summary>
		/// When both influence flags are off, the field's influence display is disabled whatever
		/// the array holds.
		/// </summary>
		public void SetInfluenceFactors(float[] influenceFactors)
		{
			if(!ShowCoachInfluence && !ShowTacticInfluence)
			{
				_playingFieldWidget.DisableInfluenceFactors();
			}
			else
			{
				_playingFieldWidget.SetInfluencefactors(influenceFactors);
			}
		}

		/// <summary>
		/// Writes the id into the copy before recomputing, because SetStrength and SetOffensiveness
		/// both look the formation type up from the copy.
		/// </summary>
		private void UpdateFormationType(uint formationTypeId)
		{
			FormationTypeEntity formationType = _formationTypes.GetFormationTypeByRowId(formationTypeId);
			_btnFieldFormation.FieldThumbnail.ShowFormationType(formationType);
			_btnFieldFormation.SetLabel(formationType.Label);
			_playingFieldWidget.ChangeFormationType(formationType);

			_changedFormationVo.FormationTypeId = formationTypeId;

			SetStrength();
			SetOffensiveness();
		}

		private void UpdateTacticButton(string tactic)
		{
			// The thumbnail gets the tactic without its "prop_" prefix, while the label lookup and
			// the copy keep the full string.
			_btnFieldTactic.FieldThumbnail.ShowTactic(tactic.Replace("prop_", string.Empty));
			_btnFieldTactic.SetLabel(Loca.GetTacticLabel(tactic));

			_changedFormationVo.Tactic = tactic;

			SetStrength();
			SetOffensiveness();
		}

		private void UpdatePlaystyleBar(int offensiveness)
		{
			// Snaps any running tween to its end, so the y read below is final and the tweens
			// never overlap.
			_rectTransPlaystyleMarker.DOComplete();

			// Only the magnitude is shown; the side of the marker gives the sign.
			_txtPlaystyleValue.text = Mathf.Abs(offensiveness).ToString();

			float playstyleBarWitdh = ((RectTransform)_rectTransPlaystyleMarker.parent).rect.width;
			// x equals half the parent width times offensiveness divided by 30. A width of 300 and
			// a value of 15 give 75; a value of -30 gives -150, the left end.
			_rectTransPlaystyleMarker.DOAnchorPos(new Vector2(playstyleBarWitdh / 2f * (offensiveness / 30f), _rectTransPlaystyleMarker.anchoredPosition.y), 1f);
		}

		/// <summary>
		/// Any difference in settings, roles or any of the 16 slots enables Save. Undoing every
		/// change disables it again.
		/// </summary>
		private void UpdateSaveButtonState()
		{
			if (_currentFormation == null || _changedFormationVo == null)
			{
				_btnSave.interactable = false;
				return;
			}

			if (_changedFormationVo.FormationTypeId == _currentFormation.FormationTypeId &&
				_changedFormationVo.Marking == _currentFormation.Marking &&
				_changedFormationVo.Tactic == _currentFormation.Tactic &&
				_changedFormationVo.Engagement == _currentFormation.Engagement &&
				_changedFormationVo.OffsideTrap == _currentFormation.OffsideTrapActivated &&
				_changedFormationVo.Captain == _currentFormation.PlayerIdCaptain &&
				_changedFormationVo.Corner == _currentFormation.PlayerIdCorner &&
				_changedFormationVo.Penalty == _currentFormation.PlayerIdPenalty &&
				_changedFormationVo.Freekick == _currentFormation.PlayerIdFreekick &&
                _changedFormationVo.PlayerIds[0] == _currentFormation.GetPlayerIdByPosition(1) &&
                _changedFormationVo.PlayerIds[1] == _currentFormation.GetPlayerIdByPosition(2) &&
                _changedFormationVo.PlayerIds[2] == _currentFormation.GetPlayerIdByPosition(3) &&
                _changedFormationVo.PlayerIds[3] == _currentFormation.GetPlayerIdByPosition(4) &&
                _changedFormationVo.PlayerIds[4] == _currentFormation.GetPlayerIdByPosition(5) &&
                _changedFormationVo.PlayerIds[5] == _currentFormation.GetPlayerIdByPosition(6) &&
                _changedFormationVo.PlayerIds[6] == _currentFormation.GetPlayerIdByPosition(7) &&
                _changedFormationVo.PlayerIds[7] == _currentFormation.GetPlayerIdByPosition(8) &&
                _changedFormationVo.PlayerIds[8] == _currentFormation.GetPlayerIdByPosition(9) &&
                _changedFormationVo.PlayerIds[9] == _currentFormation.GetPlayerIdByPosition(10) &&
                _changedFormationVo.PlayerIds[10] == _currentFormation.GetPlayerIdByPosition(11) &&
                _changedFormationVo.PlayerIds[11] == _currentFormation.GetPlayerIdByPosition(12) &&
                _changedFormationVo.PlayerIds[12] == _currentFormation.GetPlayerIdByPosition(13) &&
                _changedFormationVo.PlayerIds[13] == _currentFormation.GetPlayerIdByPosition(14) &&
                _changedFormationVo.PlayerIds[14] == _currentFormation.GetPlayerIdByPosition(15) &&
                _changedFormationVo.PlayerIds[15] == _currentFormation.GetPlayerIdByPosition(16)
				)
			{
				_btnSave.interactable = false;
			}
			else
			{
				_btnSave.interactable = true;
			}
		}

		/// <summary>
		/// Every match type shares the same base label plus a short tag for the type. Types not
		/// listed use the league tag.
		/// </summary>
		private void SetPresetLabel(MatchType matchType)
		{
			switch (matchType)
			{
				case MatchType.League:
				case MatchType.UnitedCup:
				case MatchType.UnitedLeague:
				case MatchType.United1On1:
                case MatchType.United1On1Adhoc:
				case MatchType.UnitedSpecial:
					_txtType.text = Loca.GetText("label_quest_tutorial_premium_1_task3") + " (" + Loca.GetText("label_league_ultrashort") + ")";
					break;
				case MatchType.Friendly:
				case MatchType.Training:
				case MatchType.UnitedFriendly:
				case MatchType.United1On1Tutorial:
					_txtType.text = Loca.GetText("label_quest_tutorial_premium_1_task3") + " (" + Loca.GetText("label_friendly_ultrashort") + ")";
					break;
				case MatchType.Cup:
				case MatchType.Relegation:
					_txtType.text = Loca.GetText("label_quest_tutorial_premium_1_task3") + " (" + Loca.GetText("label_cup_ultrashort") + ")";
					break;
				case MatchType.Masters:
					_txtType.text = Loca.GetText("label_quest_tutorial_premium_1_task3") + " (" + Loca.GetText("label_international_masters_ultrashort") + ")";
					break;
				default:
					_txtType.text = Loca.GetText("label_quest_tutorial_premium_1_task3") + " (" + Loca.GetText("label_league_ultrashort") + ")";
					break;
			}
		}

		#region events

		private void OnEffortChanged(int index, string text)
		{
			// Max keeps the engagement at 1 or more, so index 0 stores 1 rather than 0. SetData's
			// integer division maps 1 back to index 0 whenever steps are above 1.
			_changedFormationVo.Engagement = Mathf.Max(_engagementSteps * index, 1);
			InfluenceSignal.Dispatch(_changedFormationVo);
			SetStrength();
			UpdateSaveButtonState();
		}

		private void OnOffsideTrapChanged(bool isOn)
		{
			// Unlike effort, marking and tactic, this change dispatches no influence signal.
			_changedFormationVo.OffsideTrap = isOn;
			SetStrength();
			UpdateSaveButtonState();
		}

		private void OnMarkingClicked()
		{
			// Toggles between "man" and "zone"; any value other than "man" becomes "man".
			_changedFormationVo.Marking = _changedFormationVo.Marking == "man" ? "zone" : "man";
			SetStrength();
			_btnFieldMarking.FieldThumbnail.ShowMarking(_changedFormationVo.Marking);
			_btnFieldMarking.SetLabel(Loca.GetText(_changedFormationVo.Marking == "man" ? "label_manmarking" : "label_zonalmarking"));
			InfluenceSignal.Dispatch(_changedFormationVo);
			UpdateSaveButtonState();
		}

        /// <summary>
        /// The click handlers report role removals to OnRoleRemove. The drag handlers below are
        /// enabled or disabled by UpdateAllRoles.
        /// </summary>
        [SerializeField]
        private LineupClickHandler _clickHandlerCaptain;
        [SerializeField]
        private LineupClickHandler _clickHandlerPenalty;
        [SerializeField]
        private LineupClickHandler _clickHandlerFreekick;
        [SerializeField]
        private LineupClickHandler _clickHandlerCorner;

        [SerializeField]
        private LineupRoleDragHandler _dragHandlerCaptain;
        [SerializeField]
        private LineupRoleDragHandler _dragHandlerPenalty;
        [SerializeField]
        private LineupRoleDragHandler _dragHandlerFreekick;
        [SerializeField]
        private LineupRoleDragHandler _dragHandlerCorner;

		private void OnInfluencesClicked()
		{
            // Alpha flips between 0 and 1, and interactable and blocksRaycasts follow it, so the
            // hidden panel catches no input.
            _pnlInfluences.alpha = _pnlInfluences.alpha <= 0 ? 1 : 0;
            _pnlInfluences.interactable = _pnlInfluences.alpha >= 1;
			_pnlInfluences.blocksRaycasts = _pnlInfluences.alpha >= 1;
            Image img = _btnInfluences.GetComponentInChildren<Image>();
			// The icon mirrors the panel state just set through interactable.
			img.sprite = AssetManager.GetSprite(_pnlInfluences.interactable ? "icon_setup_active" : "icon_setup_deactive");

            // The main panel shrinks by the influence panel's height when it is shown and grows
            // back when it is hidden. Across a show and hide pair the offsets cancel, as long as
            // the panel's height does not change between the two clicks.
            if(_pnlInfluences.alpha >= 1)
            {
                RectTransform rt = (RectTransform)_pnlInfluences.transform;
                float rtHeight = rt.rect.height;
			    _rectTransPnlMain.sizeDelta = new Vector2(_rectTransPnlMain.sizeDelta.x, _rectTransPnlMain.sizeDelta.y - rtHeight);
                _rectTransPnlMain.anchoredPosition = new Vector2(_rectTransPnlMain.anchoredPosition.x, _rectTransPnlMain.anchoredPosition.y - rtHeight / 2);
            }
            else
            {
                RectTransform rt = (RectTransform)_pnlInfluences.transform;
                float rtHeight = rt.rect.height;
			    _rectTransPnlMain.sizeDelta = new Vector2(_rectTransPnlMain.sizeDelta.x, _rectTransPnlMain.sizeDelta.y + rtHeight);
                _rectTransPnlMain.anchoredPosition = new Vector2(_rectTransPnlMain.anchoredPosition.x, _rectTransPnlMain.anchoredPosition.y + rtHeight / 2);

            }
            
		}

		private void OnFormationTypeClicked()
		{
			FormationTypeClicked.Dispatch(_changedFormationVo.FormationTypeId);
		}

		public void OnFormationTypeSelected(string formationTypeId)
		{
			// The id string is turned into a row id before use. UpdateFormationType writes the
			// same id into the copy again.
			uint rowId = Entity.ExtractRowId(formationTypeId);
			_changedFormationVo.FormationTypeId = rowId;

            UpdateFormationType(_changedFormationVo.FormationTypeId);
            
			UpdateSaveButtonState();
		}

		private void OnTacticClicked()
		{
			TacticClicked.Dispatch(_changedFormationVo.Tactic);
		}

		public void OnTacticSelected(string tactic)
		{
			// Refreshes the button, strength and marker, then the field overlay, and only then
			// requests new influence factors for the changed copy.
			_changedFormationVo.Tactic = tactic;

			UpdateTacticButton(_changedFormationVo.Tactic);
			_playingFieldWidget.ShowTacticOverlay(_changedFormationVo.Tactic);

			InfluenceSignal.Dispatch(_changedFormationVo);

			UpdateSaveButtonState();
		}

		private void OnSaveClicked()
		{
			// Sends the working copy itself. The button is only interactable while the copy
			// differs from the loaded formation.
			OnSaveClick.Dispatch(_changedFormationVo, _toggleSaveToPreset.isOn);
		}

		private void OnToggleTacticInfluence(bool isOn)
		{
			// The flag is set before the dispatch, so any later SetInfluenceFactors call already
			// sees the new state.
			ShowTacticInfluence = isOn;
			InfluenceSignal.Dispatch(_changedFormationVo);
		}

		private void OnToggleTrainerInfluence(bool isOn)
		{
			ShowCoachInfluence = isOn;
			InfluenceSignal.Dispatch(_changedFormationVo);
		}

		private void OnToggleJerseyText(bool isOn)
		{
			// The strength and number labels are mutually exclusive: turning strength on hides the
			// number.
			_lineupBench.ShowStrengthOnJersey(isOn);
			_playingFieldWidget.ShowStrengthOnJersey(isOn);
			_txtJerseyStrength.enabled = isOn;
			_txtJerseyNumber.enabled = !isOn;
		}

		#endregion events
	}
}
