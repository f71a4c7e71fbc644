/*
 * Shows one team's lineup on a playing field widget and a bench, with a rounded team strength
 * label, and keeps them current as live ticker key events arrive. SetData must run first, because
 * it stores the formation, team and match type that UpdatePlayerStatusFromKeyevent later works on.
 * Key events set each player's TempStatus and remove or move players in that stored formation.
 * After every change, both the field and the bench are rebuilt from the formation and team, so
 * they always redraw the whole lineup rather than single players.
 */
using System;

using UnityEngine;
using UnityEngine.UI;

using ELVABEX.MVCS.Model;
using ELVABEX.Tools;

namespace ELVABEX.MVCS.View {
	public class LivetickerFormationSlide : ViewWidget {

		#region SERIALIZED_FIELD

		[SerializeField]
		private LineupBench _bench;

		[SerializeField]
		private MatchReportSubs _matchReportSubs;

		[SerializeField]
		private PlayingFieldWidget _playingFieldWidget;

		[SerializeField]
		private Text _txtStrength;

		#endregion

		#region INJECTION

		[Inject]
		public IDataStorage DataStorage { get; set; }

		[Inject]
		public GameLoca Loca { get; set; }

		#endregion

		private FormationTypesAggregate _formationTypes;

		private FormationEntity _formation;

		private TeamAggregate _team;

		private MatchType _matchType;

		/// <summary>
		/// Position from which the last Substitution event removed a player, or 0 when none is
		/// pending. A following Incoming event places the new player there and resets it to 0.
		/// </summary>
		private int _exchangeNumber;

		protected override void Start() {
			base.Start();
			
			// Scrolling is switched off only when width/height is within 0.01 of 0.5625, which is
			// a 9:16 screen such as 1080x1920. Any other ratio keeps the ScrollRect enabled.
			float screenRatio = (float)UnityEngine.Screen.width / (float)UnityEngine.Screen.height;
			this.GetComponent<ScrollRect>().enabled = Mathf.Abs(screenRatio - 0.5625f) < 0.01f ? false : true;
		}

		/// <summary>
		/// Sets all Data for Formation Slide
		/// </summary>
		/// <param name="formation"></param>
		/// <param name="team"></param>
		/// <param name="matchType"></param>
		public void SetData(FormationEntity formation, TeamAggregate team, MatchType matchType) {
			this._formation = formation;
			this._team = team;
			this._matchType = matchType;

			// Formation types are fetched from storage on the first call and reused on later
			// calls.
			if (_formationTypes == null)
				this._formationTypes = DataStorage.Get<FormationTypesAggregate>();

			// Clears every player's temporary status, so card or injury markers set by earlier key
			// events don't carry over into the new data.
			foreach (BasePlayerEntity player in team)
				player.TempStatus = TmpStatusTypes.OverrideEmpty;

			this._playingFieldWidget.SetupPlayers(this._formation, team, this._matchType);
			// The formation type is looked up after the players are placed and then applied to the
			// field widget. The same type also feeds the strength calculation below.
			FormationTypeEntity type = this._formationTypes.GetFormationTypeByRowId(formation.FormationTypeId);
			this._playingFieldWidget.ChangeFormationType(type);

			this._bench.SetupPlayers(this._formation, this._team, this._matchType);

			float strength = FormationUtils.CalcTeamMatchStrength(formation, team, type);

			// no need for differences in decimal digits
			strength = Mathf.Round(strength * 10.0f) / 10.0f;
			// The value was rounded to one decimal above, for example 73.46 becomes 734.6, then
			// 735, then 73.5. It is appended to the localized label after a space.
			this._txtStrength.text = this.Loca.GetText("label_base_short") + " " + strength;
		}

		/// <summary>
		/// Updates the Player Status from a LivetickerKeyevent
		/// </summary>
		/// <param name="keyEvent"></param>
		public void UpdatePlayerStatusFromKeyevent(LivetickerKeyevent keyEvent) {
			IPlayerCardEntity player = this._team.GetPlayerByRowId(keyEvent.PlayerId) as IPlayerCardEntity;

			// Events for players who are not in the stored team, or who are not card entities, are
			// dropped here and nothing is redrawn.
			if (player == null) {
				return;
			}

			switch (keyEvent.Type) {
				case KeyeventType.YellowCard:
					
					// A yellow card is applied only if the player has no injury, red or yellow-red
					// status yet, so the stronger status is kept.
					if (player.TempStatus != TmpStatusTypes.OverrideInjury && player.TempStatus != TmpStatusTypes.OverrideRCard && player.TempStatus != TmpStatusTypes.OverrideYrCard) {
						player.TempStatus = TmpStatusTypes.OverrideYCard;
					}
					break;

				case KeyeventType.YellowRedCard:
					// Yellow-red is blocked only by injury or red. When it applies, the player is
					// taken off every field position they hold and one jersey is enabled in the
					// substitutions report for each position removed.
					if (player.TempStatus != TmpStatusTypes.OverrideInjury && player.TempStatus != TmpStatusTypes.OverrideRCard) {
						player.TempStatus = TmpStatusTypes.OverrideYrCard;

						for (int i = 1; i <= FormationTypeEntity.NumPositions; i++) {
							string playerId = this._formation.GetPlayerIdByPosition(i);

							if (playerId == player.Id) {
								this._matchReportSubs.EnableNextJersey(player, this._matchType);
								this._formation.RemovePlayerOnPosition(i);
							}
						}
					}
					break;
				case KeyeventType.RedCard:
					// An injury status is kept over a red card, but the player is removed from the
					// field in either case.
					if (player.TempStatus != TmpStatusTypes.OverrideInjury) {
						player.TempStatus = TmpStatusTypes.OverrideRCard;
					}

					for (int i = 1; i <= FormationTypeEntity.NumPositions; i++) {
						string playerId = this._formation.GetPlayerIdByPosition(i);

						if (playerId == player.Id) {
							this._matchReportSubs.EnableNextJersey(player, this._matchType);
							this._formation.RemovePlayerOnPosition(i);
						}
					}
					break;
				case KeyeventType.Injury:
					// Injury overrides any earlier status and leaves the player's position
					// unchanged.
					player.TempStatus = TmpStatusTypes.OverrideInjury;
					break;
				case KeyeventType.Substitution:
					// Remove and enable next fitting jersey
					this._exchangeNumber = 0;

					// Only the first matching position is cleared and remembered. If the player
					// holds no position, _exchangeNumber stays 0 and a later Incoming event does
					// nothing.
					for (int i = 1; i <= FormationTypeEntity.NumPositions; i++) {
						string playerId = this._formation.GetPlayerIdByPosition(i);

						if (playerId == player.Id) {
							this._matchReportSubs.EnableNextJersey(player, this._matchType);
							this._formation.RemovePlayerOnPosition(i);
							this._exchangeNumber = i;
							break;
						}
					}
					break;
				case KeyeventType.Incoming:
					// Looks for the incoming player in positions 12 to 16 and moves them to the
					// position freed by the preceding Substitution event. For example, out from 7
					// and then in from 13 puts the player on 7 and clears 13.
					for (int i = 12; i <= 16; i++) {
						string playerId = this._formation.GetPlayerIdByPosition(i);

						if (playerId == player.Id && this._exchangeNumber != 0) {
							this._formation.SetPlayerOnPosition(this._exchangeNumber, playerId);
							this._formation.RemovePlayerOnPosition(i);
							this._exchangeNumber = 0;
							break;
						}
					}
					break;
			}
			
			// Both views are rebuilt after every handled event, including cases where a status
			// check left the data unchanged.
			this._playingFieldWidget.SetupPlayers(this._formation, this._team, this._matchType);

			this._bench.SetupPlayers(this._formation, this._team, this._matchType);
		}

	}

}
