/*
 * Presents a football pitch with eleven player positions and a three-by-three grid of quadrants,
 * and forwards user interaction outward through signals. Position overlays carry jerseys, roles,
 * ratings and the strength display, quadrant overlays are tinted for tactics or influence, and
 * number overlays show influence percentages. Start wires listeners from the position and quadrant
 * overlays according to the clickable and drop-target flags, and OnDestroy removes them.
 * ChangeFormationType places the positions and SetupPlayers fills them. Both reapply the stored
 * strength-display flag, so that setting survives layout and lineup changes.
 */
namespace ELVABEX.MVCS.View
{
	using System.Collections.Generic;
	using Model;
	using UnityEngine;
	using UnityEngine.UI;
	using strange.extensions.signal.impl;

	public class PlayingFieldWidget : ViewWidget
	{
		/// <summary>
		/// Positions are numbered 1 to 11 inclusive, and zero-based arrays indexed by position
		/// subtract one.
		/// </summary>
		public const int MaxPosition = 11;
		public const int MinPosition = 1;
		/// <summary>
		/// Last value passed to ShowStrengthOnJersey, reapplied after formation or lineup changes.
		/// </summary>
		private bool _blnShowStrength;

		[SerializeField] private Image _imgBackground;
		/// <summary>
		/// _isClickable decides whether position clicks are forwarded; _isDropTarget decides
		/// whether drops are enabled and forwarded.
		/// </summary>
		[SerializeField] private bool _isClickable;
		[SerializeField] private bool _isDropTarget;
		[SerializeField] private PlayingFieldNumberOverlay _numberOverlays;
		[SerializeField] private PlayingFieldPositionOverlay _positionOverlays;
		[SerializeField] private PlayingFieldQuadrantOverlay _quadrantOverlays;
		/// <summary>
		/// Raised with the index, position type and player when a clickable position reports a
		/// change.
		/// </summary>
		public Signal<int, FormationTypeEntity.PositionType, IPlayerCardEntity> ChangePosition = new Signal<int, FormationTypeEntity.PositionType, IPlayerCardEntity>();
		/// <summary>
		/// Raised with the index and player when a player card is dropped straight onto a position.
		/// </summary>
		public Signal<int, IPlayerCardEntity> ChangePositionDirectly = new Signal<int, IPlayerCardEntity>();
		/// <summary>
		/// Raised with the role and position index when a role is dropped on a position.
		/// </summary>
		public Signal<FormationEntity.SpecialRoles, int> ChangeRole = new Signal<FormationEntity.SpecialRoles, int>();

		/// <summary>
		/// Eleven colours running from red through yellow to green; SetInfluenceColors indexes them
		/// with a value clamped to 0..10.
		/// </summary>
		public Color[] StrengthColors = new Color[]
		{
			new Color(1, 0, 0), new Color(1, 0.2f, 0), new Color(1, 0.4f, 0), new Color(1, 0.6f, 0), new Color(1, 0.8f, 0), new Color(1, 1, 0),
			new Color(0.8f, 1, 0), new Color(0.6f, 1, 0), new Color(0.4f, 1, 0), new Color(0.2f, 1, 0), new Color(0, 1, 0)
		};

		/// <summary>
		/// Nine cells of the pitch grid, with rows from top to bottom and columns from left to
		/// right.
		/// </summary>
		public enum QuadrantIdentifier
		{
			TopLeftQd,
			TopCenterQd,
			TopRightQd,
			MiddleLeftQd,
			MiddleCenterQd,
			MiddleRightQd,
			BottomLeftQd,
			BottomCenterQd,
			BottomRightQd
		}

		protected override void Start()
		{
			base.Start();

			// Position clicks are only forwarded when the widget is clickable.
			if (_isClickable)
			{
				_positionOverlays.ChangePosition.AddListener(OnChangePosition);
			}

			// The drop-target flag is passed to the overlays whether it is true or false.
			_positionOverlays.SetPositionsAsDroptarget(_isDropTarget);

			if (_isDropTarget)
			{
				_positionOverlays.ChangeRole.AddListener(OnChangeRole);
				_positionOverlays.ChangePositionDirectly.AddListener(OnJerseyDroppedOnPlayfield);
			}

			// Quadrant clicks are always listened to, and they toggle the number overlays.
			_quadrantOverlays.OnQuadrantClicked.AddListener(OnQuadrantClicked);
		}

		protected override void OnDestroy()
		{
			// Removes every listener Start may have added, including ones the flags caused it to
			// skip.
			_positionOverlays.ChangePosition.RemoveListener(OnChangePosition);
			_positionOverlays.ChangeRole.RemoveListener(OnChangeRole);
			_positionOverlays.ChangePositionDirectly.RemoveListener(OnJerseyDroppedOnPlayfield);
			_quadrantOverlays.OnQuadrantClicked.RemoveListener(OnQuadrantClicked);

			base.OnDestroy();
		}

		public void HidePlayers()
		{
			_positionOverlays.DisablePositions();
		}

		public void ShowPlayers()
		{
			_positionOverlays.EnablePositions();
		}

		/// <summary>
		/// Moves and colours each of the 11 positions using the formation's position table.
		/// </summary>
		public void ChangeFormationType(FormationTypeEntity formationType)
		{
			RectTransform fieldMask = (RectTransform)_imgBackground.transform;
			Vector2 fieldMask_dimensions = fieldMask.sizeDelta;

			// The table must hold keys 1 to 11, each a dictionary with a "type" and a Vector2
			// "position".
			Dictionary<uint, object> positionsArray = formationType.GetPositionsArray();
			for (uint i = MinPosition; i <= MaxPosition; i++)
			{
				Dictionary<string, object> onePos = (Dictionary<string, object>)positionsArray[i];
				FormationTypeEntity.PositionType type = (FormationTypeEntity.PositionType)onePos["type"];
				Vector2 originalPos = (Vector2)onePos["position"];
				// Maps a 0..700 layout x into the middle 80 percent of the field width, as x' =
				// 0.1w + x/700 * 0.8w; with w = 500 and x = 350 this gives 50 + 200 = 250.
				originalPos[0] = fieldMask_dimensions.x * 0.1f - originalPos[0] / 700 * (fieldMask_dimensions.x - 2 * (fieldMask_dimensions.x * 0.1f)) * -1;
				// Same mapping for y over 0..1000: with a height of 1000 and y = 250 it gives 100
				// + 0.25 * 800 = 300.
				originalPos[1] = fieldMask_dimensions.y * 0.1f - originalPos[1] / 1000 * (fieldMask_dimensions.y - 2 * (fieldMask_dimensions.y * 0.1f)) * -1;

				_positionOverlays.MovePositionToCoordinates(i, originalPos);
				_positionOverlays.DyePosition(i, type);
			}

            // Reapplies the stored strength flag after the positions have moved.
            ShowStrengthOnJersey(_blnShowStrength);
		}

		/// <summary>
		/// For each position, a missing player id hides the jersey and roles, and an id not found
		/// in the team hides them too. A found player gets a jersey and then each special role
		/// whose id matches, so one player can hold several roles.
		/// </summary>
		public void SetupPlayers(FormationEntity formation, TeamAggregate players, MatchType matchType)
		{
			for (uint i = MinPosition; i <= MaxPosition; i++)
			{
				string player = formation.GetPlayerIdByPosition((int)i);

				if (player == null)
				{
					_positionOverlays.DisableJerseyOnPosition(i);
					_positionOverlays.DisableAllSpecialRolesOnPosition(i);
				}
				else
				{
					IPlayerCardEntity existingPlayer = players.GetPlayerByPlayerId(player) as IPlayerCardEntity;

					if (existingPlayer != null)
					{
						_positionOverlays.EnableJerseyOnPosition(i, existingPlayer, matchType);
						// Roles are cleared before the matches are re-enabled, so roles from a
						// previous lineup disappear.
						_positionOverlays.DisableAllSpecialRolesOnPosition(i);
						if (player == formation.PlayerIdCaptain)
						{
							_positionOverlays.EnableSpecialRoleOnPosition(i, FormationEntity.SpecialRoles.Captain);
						}
						if (player == formation.PlayerIdFreekick)
						{
							_positionOverlays.EnableSpecialRoleOnPosition(i, FormationEntity.SpecialRoles.Freekick);
						}
						if (player == formation.PlayerIdCorner)
						{
							_positionOverlays.EnableSpecialRoleOnPosition(i, FormationEntity.SpecialRoles.Corner);
						}
						if (player == formation.PlayerIdPenalty)
						{
							_positionOverlays.EnableSpecialRoleOnPosition(i, FormationEntity.SpecialRoles.Penalty);
						}
					}
					else
					{
						// Unknown player: the jersey and each of the four roles are switched off
						// one by one.
						_positionOverlays.DisableJerseyOnPosition(i);
						_positionOverlays.DisableSpecialRoleOnPosition(i, FormationEntity.SpecialRoles.Captain);
						_positionOverlays.DisableSpecialRoleOnPosition(i, FormationEntity.SpecialRoles.Freekick);
						_positionOverlays.DisableSpecialRoleOnPosition(i, FormationEntity.SpecialRoles.Corner);
						_positionOverlays.DisableSpecialRoleOnPosition(i, FormationEntity.SpecialRoles.Penalty);
					}
				}
			}

            // Reapplies the strength flag so the newly set jerseys follow the current setting.
            ShowStrengthOnJersey(_blnShowStrength);
		}

		/// <summary>
		/// Same flow as the FormationEntity overload, but ids come from a zero-based array that
		/// must hold at least 11 entries, and roles come from the value object's fields.
		/// </summary>
		public void SetupPlayers(SetFormationVo formation, TeamAggregate players, MatchType matchType)
		{
			for (uint i = MinPosition; i <= MaxPosition; i++)
			{
				// Position i maps to array index i - 1.
				string player = formation.PlayerIds[i-1];

				if (player == null)
				{
					_positionOverlays.DisableJerseyOnPosition(i);
					_positionOverlays.DisableAllSpecialRolesOnPosition(i);
				}
				else
				{
					IPlayerCardEntity existingPlayer = players.GetPlayerByPlayerId(player) as IPlayerCardEntity;

					if (existingPlayer != null)
					{
						_positionOverlays.EnableJerseyOnPosition(i, existingPlayer, matchType);
						_positionOverlays.DisableAllSpecialRolesOnPosition(i);
						if (player == formation.Captain)
						{
							_positionOverlays.EnableSpecialRoleOnPosition(i, FormationEntity.SpecialRoles.Captain);
						}
						if (player == formation.Freekick)
						{
							_positionOverlays.EnableSpecialRoleOnPosition(i, FormationEntity.SpecialRoles.Freekick);
						}
						if (player == formation.Corner)
						{
							_positionOverlays.EnableSpecialRoleOnPosition(i, FormationEntity.SpecialRoles.Corner);
						}
						if (player == formation.Penalty)
						{
							_positionOverlays.EnableSpecialRoleOnPosition(i, FormationEntity.SpecialRoles.Penalty);
						}
					}
					else
					{
						_positionOverlays.DisableJerseyOnPosition(i);
						_positionOverlays.DisableSpecialRoleOnPosition(i, FormationEntity.SpecialRoles.Captain);
						_positionOverlays.DisableSpecialRoleOnPosition(i, FormationEntity.SpecialRoles.Freekick);
						_positionOverlays.DisableSpecialRoleOnPosition(i, FormationEntity.SpecialRoles.Corner);
						_positionOverlays.DisableSpecialRoleOnPosition(i, FormationEntity.SpecialRoles.Penalty);
					}
				}
			}

			ShowStrengthOnJersey(_blnShowStrength);
		}

		/// <summary>
		/// Needs one rating per position in order; fewer than 11 leaves every rating unchanged, and
		/// extra entries are ignored.
		/// </summary>
		public void SetRatings(string[] ratings)
		{
			if (ratings.Length < MaxPosition)
			{
				return;
			}

			for (uint i = MinPosition; i <= MaxPosition; i++)
			{
				_positionOverlays.SetRatingOnPosition(i, ratings[i - 1]);
			}
		}

		/// <summary>
		/// Reads influence[1] through influence[9], so the array needs at least ten entries and
		/// index 0 is not used. Entries 1-3 fill the bottom row, 4-6 the middle row and 7-9 the top
		/// row, each from left to right.
		/// </summary>
		public void SetInfluencefactors(float[] influence)
		{
			// Rounds to one decimal: 12.345 becomes 123.45, then 123, then 12.3, shown as 12.3%.
			float influenceValue = Mathf.Round(influence[1] * 10) / 10;
			_numberOverlays.SetValueInNumberOverlay(QuadrantIdentifier.BottomLeftQd, influenceValue + "%");
			influenceValue = Mathf.Round(influence[2] * 10) / 10;
			_numberOverlays.SetValueInNumberOverlay(QuadrantIdentifier.BottomCenterQd, influenceValue + "%");
			influenceValue = Mathf.Round(influence[3] * 10) / 10;
			_numberOverlays.SetValueInNumberOverlay(QuadrantIdentifier.BottomRightQd, influenceValue + "%");
			influenceValue = Mathf.Round(influence[4] * 10) / 10;
			_numberOverlays.SetValueInNumberOverlay(QuadrantIdentifier.MiddleLeftQd, influenceValue + "%");
			influenceValue = Mathf.Round(influence[5] * 10) / 10;
			_numberOverlays.SetValueInNumberOverlay(QuadrantIdentifier.MiddleCenterQd, influenceValue + "%");
			influenceValue = Mathf.Round(influence[6] * 10) / 10;
			_numberOverlays.SetValueInNumberOverlay(QuadrantIdentifier.MiddleRightQd, influenceValue + "%");
			influenceValue = Mathf.Round(influence[7] * 10) / 10;
			_numberOverlays.SetValueInNumberOverlay(QuadrantIdentifier.TopLeftQd, influenceValue + "%");
			influenceValue = Mathf.Round(influence[8] * 10) / 10;
			_numberOverlays.SetValueInNumberOverlay(QuadrantIdentifier.TopCenterQd, influenceValue + "%");
			influenceValue = Mathf.Round(influence[9] * 10) / 10;
			_numberOverlays.SetValueInNumberOverlay(QuadrantIdentifier.TopRightQd, influenceValue + "%");
		}

		/// <summary>
		/// Uses the same index-to-quadrant order as SetInfluencefactors, and switches each quadrant
		/// on after tinting it.
		/// </summary>
		public void SetInfluenceColors(float[] influence)
		{
			// Divides by ten and clamps to 0..10 to pick a colour: 47 gives 4.7, which rounds to 5
			// and selects yellow. Values of 100 or more give green, and negatives give red.
			uint influenceId = (uint)Mathf.Clamp(Mathf.Round(influence[1] / 10), 0, 10);
			_quadrantOverlays.DyeQuadrantOverlay(QuadrantIdentifier.BottomLeftQd, StrengthColors[influenceId]);
			_quadrantOverlays.SwitchQuadrantOverlay(QuadrantIdentifier.BottomLeftQd, true);
			influenceId = (uint)Mathf.Clamp(Mathf.Round(influence[2] / 10), 0, 10);
			_quadrantOverlays.DyeQuadrantOverlay(QuadrantIdentifier.BottomCenterQd, StrengthColors[influenceId]);
			_quadrantOverlays.SwitchQuadrantOverlay(QuadrantIdentifier.BottomCenterQd, true);
			influenceId = (uint)Mathf.Clamp(Mathf.Round(influence[3] / 10), 0, 10);
			_quadrantOverlays.DyeQuadrantOverlay(QuadrantIdentifier.BottomRightQd, StrengthColors[influenceId]);
			_quadrantOverlays.SwitchQuadrantOverlay(QuadrantIdentifier.BottomRightQd, true);
			influenceId = (uint)Mathf.Clamp(Mathf.Round(influence[4] / 10), 0, 10);
			_quadrantOverlays.DyeQuadrantOverlay(QuadrantIdentifier.MiddleLeftQd, StrengthColors[influenceId]);
			_quadrantOverlays.SwitchQuadrantOverlay(QuadrantIdentifier.MiddleLeftQd, true);
			influenceId = (uint)Mathf.Clamp(Mathf.Round(influence[5] / 10), 0, 10);
			_quadrantOverlays.DyeQuadrantOverlay(QuadrantIdentifier.MiddleCenterQd, StrengthColors[influenceId]);
			_quadrantOverlays.SwitchQuadrantOverlay(QuadrantIdentifier.MiddleCenterQd, true);
			influenceId = (uint)Mathf.Clamp(Mathf.Round(influence[6] / 10), 0, 10);
			_quadrantOverlays.DyeQuadrantOverlay(QuadrantIdentifier.MiddleRightQd, StrengthColors[influenceId]);
			_quadrantOverlays.SwitchQuadrantOverlay(QuadrantIdentifier.MiddleRightQd, true);
			influenceId = (uint)Mathf.Clamp(Mathf.Round(influence[7] / 10), 0, 10);
			_quadrantOverlays.DyeQuadrantOverlay(QuadrantIdentifier.TopLeftQd, StrengthColors[influenceId]);
			_quadrantOverlays.SwitchQuadrantOverlay(QuadrantIdentifier.TopLeftQd, true);
			influenceId = (uint)Mathf.Clamp(Mathf.Round(influence[8] / 10), 0, 10);
			_quadrantOverlays.DyeQuadrantOverlay(QuadrantIdentifier.TopCenterQd, StrengthColors[influenceId]);
			_quadrantOverlays.SwitchQuadrantOverlay(QuadrantIdentifier.TopCenterQd, true);
			influenceId = (uint)Mathf.Clamp(Mathf.Round(influence[9] / 10), 0, 10);
			_quadrantOverlays.DyeQuadrantOverlay(QuadrantIdentifier.TopRightQd, StrengthColors[influenceId]);
			_quadrantOverlays.SwitchQuadrantOverlay(QuadrantIdentifier.TopRightQd, true);
		}

		/// <summary>
		/// Hides all nine number overlays and leaves the quadrant tints as they are.
		/// </summary>
		public void DisableInfluenceFactors()
		{
			_numberOverlays.SwitchNumberOverlay(QuadrantIdentifier.BottomLeftQd, false);
			_numberOverlays.SwitchNumberOverlay(QuadrantIdentifier.BottomCenterQd, false);
			_numberOverlays.SwitchNumberOverlay(QuadrantIdentifier.BottomRightQd, false);
			_numberOverlays.SwitchNumberOverlay(QuadrantIdentifier.MiddleLeftQd, false);
			_numberOverlays.SwitchNumberOverlay(QuadrantIdentifier.MiddleCenterQd, false);
			_numberOverlays.SwitchNumberOverlay(QuadrantIdentifier.MiddleRightQd, false);
			_numberOverlays.SwitchNumberOverlay(QuadrantIdentifier.TopLeftQd, false);
			_numberOverlays.SwitchNumberOverlay(QuadrantIdentifier.TopCenterQd, false);
			_numberOverlays.SwitchNumberOverlay(QuadrantIdentifier.TopRightQd, false);
		}

		/// <summary>
		/// Clears all quadrants, then lights the ones listed for the tactic key in one fixed lime
		/// colour; an unknown key leaves every quadrant off.
		/// </summary>
		public void ShowTacticOverlay(string tactic)
		{
			Color col = new Color(0.788f, 1, 0.082f);
			DisableQuadrantOverlays();

			switch (tactic)
			{
				case "prop_pressing": // middle
					ChangeQuadrantOverlay(QuadrantIdentifier.MiddleRightQd, col);
					ChangeQuadrantOverlay(QuadrantIdentifier.MiddleCenterQd, col);
					ChangeQuadrantOverlay(QuadrantIdentifier.MiddleLeftQd, col);
					break;
				case "prop_counterattack": // top and bottom
					ChangeQuadrantOverlay(QuadrantIdentifier.TopRightQd, col);
					ChangeQuadrantOverlay(QuadrantIdentifier.TopCenterQd, col);
					ChangeQuadrantOverlay(QuadrantIdentifier.TopLeftQd, col);
					ChangeQuadrantOverlay(QuadrantIdentifier.BottomRightQd, col);
					ChangeQuadrantOverlay(QuadrantIdentifier.BottomCenterQd, col);
					ChangeQuadrantOverlay(QuadrantIdentifier.BottomLeftQd, col);
					break;
				case "prop_powerplay": // top and middle
					ChangeQuadrantOverlay(QuadrantIdentifier.TopRightQd, col);
					ChangeQuadrantOverlay(QuadrantIdentifier.TopCenterQd, col);
					ChangeQuadrantOverlay(QuadrantIdentifier.TopLeftQd, col);
					ChangeQuadrantOverlay(QuadrantIdentifier.MiddleRightQd, col);
					ChangeQuadrantOverlay(QuadrantIdentifier.MiddleCenterQd, col);
					ChangeQuadrantOverlay(QuadrantIdentifier.MiddleLeftQd, col);
					break;
				case "prop_kicknrush": // center column
					ChangeQuadrantOverlay(QuadrantIdentifier.TopCenterQd, col);
					ChangeQuadrantOverlay(QuadrantIdentifier.MiddleCenterQd, col);
					ChangeQuadrantOverlay(QuadrantIdentifier.BottomCenterQd, col);
					break;
				// Both wing columns in every row.
				case "prop_over_wing":
					ChangeQuadrantOverlay(QuadrantIdentifier.TopRightQd, col);		// All 3 horizontally sections of the field
					ChangeQuadrantOverlay(QuadrantIdentifier.TopLeftQd, col);
					ChangeQuadrantOverlay(QuadrantIdentifier.MiddleRightQd, col);
					ChangeQuadrantOverlay(QuadrantIdentifier.MiddleLeftQd, col);
					ChangeQuadrantOverlay(QuadrantIdentifier.BottomRightQd, col);
					ChangeQuadrantOverlay(QuadrantIdentifier.BottomLeftQd, col);
					break;
				case "prop_def_powerplay":	// Bottom and middle
					ChangeQuadrantOverlay(QuadrantIdentifier.BottomRightQd, col);
					ChangeQuadrantOverlay(QuadrantIdentifier.BottomCenterQd, col);
					ChangeQuadrantOverlay(QuadrantIdentifier.BottomLeftQd, col);
					ChangeQuadrantOverlay(QuadrantIdentifier.MiddleRightQd, col);
					ChangeQuadrantOverlay(QuadrantIdentifier.MiddleCenterQd, col);
					ChangeQuadrantOverlay(QuadrantIdentifier.MiddleLeftQd, col);
					break;
				case "prop_defence": // Bottom only
					ChangeQuadrantOverlay(QuadrantIdentifier.BottomRightQd, col);
					ChangeQuadrantOverlay(QuadrantIdentifier.BottomCenterQd, col);
					ChangeQuadrantOverlay(QuadrantIdentifier.BottomLeftQd, col);
					break;
			}
		}

        /// <summary>
        /// Stores the flag so that later calls to ChangeFormationType and SetupPlayers reapply it.
        /// </summary>
        public void ShowStrengthOnJersey(bool show = false)
        {
            _blnShowStrength = show;
            _positionOverlays.ShowStrengthOnJersey(show);
        }

		/// <summary>
		/// Forwards the overlay's position event unchanged to ChangePosition.
		/// </summary>
		public void OnChangePosition(int index, FormationTypeEntity.PositionType positionType, IPlayerCardEntity player)
		{
			ChangePosition.Dispatch(index, positionType, player);
		}

		/// <summary>
		/// Forwards a drop from the overlays unchanged to ChangePositionDirectly.
		/// </summary>
		public void OnJerseyDroppedOnPlayfield(int index, IPlayerCardEntity player)
		{
			ChangePositionDirectly.Dispatch(index, player);
		}

		/// <summary>
		/// Forwards a role drop unchanged to ChangeRole.
		/// </summary>
		public void OnChangeRole(FormationEntity.SpecialRoles role, int index)
		{
			ChangeRole.Dispatch(role, index);
		}

		/// <summary>
		/// Toggles each of the nine number overlays on its own, so a second click flips them back.
		/// </summary>
		private void OnQuadrantClicked()
		{
			// NumberOverlay is alwalys the opposite of the others! So the check needs the GetStatusOfOverlay to determine the current state
			_numberOverlays.SwitchNumberOverlay(QuadrantIdentifier.BottomLeftQd,	!_numberOverlays.GetStatusOfOverlay(QuadrantIdentifier.BottomLeftQd));
			_numberOverlays.SwitchNumberOverlay(QuadrantIdentifier.BottomCenterQd,	!_numberOverlays.GetStatusOfOverlay(QuadrantIdentifier.BottomCenterQd));
			_numberOverlays.SwitchNumberOverlay(QuadrantIdentifier.BottomRightQd,	!_numberOverlays.GetStatusOfOverlay(QuadrantIdentifier.BottomRightQd));
			_numberOverlays.SwitchNumberOverlay(QuadrantIdentifier.MiddleLeftQd,	!_numberOverlays.GetStatusOfOverlay(QuadrantIdentifier.MiddleLeftQd));
			_numberOverlays.SwitchNumberOverlay(QuadrantIdentifier.MiddleCenterQd,	!_numberOverlays.GetStatusOfOverlay(QuadrantIdentifier.MiddleCenterQd));
			_numberOverlays.SwitchNumberOverlay(QuadrantIdentifier.MiddleRightQd,	!_numberOverlays.GetStatusOfOverlay(QuadrantIdentifier.MiddleRightQd));
			_numberOverlays.SwitchNumberOverlay(QuadrantIdentifier.TopLeftQd,		!_numberOverlays.GetStatusOfOverlay(QuadrantIdentifier.TopLeftQd));
			_numberOverlays.SwitchNumberOverlay(QuadrantIdentifier.TopCenterQd,		!_numberOverlays.GetStatusOfOverlay(QuadrantIdentifier.TopCenterQd));
			_numberOverlays.SwitchNumberOverlay(QuadrantIdentifier.TopRightQd,		!_numberOverlays.GetStatusOfOverlay(QuadrantIdentifier.TopRightQd));
		}

		/// <summary>
		/// Hides all nine quadrant tints before ShowTacticOverlay lights a new set.
		/// </summary>
		private void DisableQuadrantOverlays()
		{
			_quadrantOverlays.SwitchQuadrantOverlay(QuadrantIdentifier.BottomLeftQd, false);
			_quadrantOverlays.SwitchQuadrantOverlay(QuadrantIdentifier.BottomCenterQd, false);
			_quadrantOverlays.SwitchQuadrantOverlay(QuadrantIdentifier.BottomRightQd, false);
			_quadrantOverlays.SwitchQuadrantOverlay(QuadrantIdentifier.MiddleLeftQd, false);
			_quadrantOverlays.SwitchQuadrantOverlay(QuadrantIdentifier.MiddleCenterQd, false);
			_quadrantOverlays.SwitchQuadrantOverlay(QuadrantIdentifier.MiddleRightQd, false);
			_quadrantOverlays.SwitchQuadrantOverlay(QuadrantIdentifier.TopLeftQd, false);
			_quadrantOverlays.SwitchQuadrantOverlay(QuadrantIdentifier.TopCenterQd, false);
			_quadrantOverlays.SwitchQuadrantOverlay(QuadrantIdentifier.TopRightQd, false);
		}

		/// <summary>
		/// Switches a quadrant on and tints it with the given colour.
		/// </summary>
		private void ChangeQuadrantOverlay(QuadrantIdentifier quadrant, Color color)
		{
			_quadrantOverlays.SwitchQuadrantOverlay(quadrant, true);
			_quadrantOverlays.DyeQuadrantOverlay(quadrant, color);
		}
	}
}
