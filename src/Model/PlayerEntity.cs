using System;
using System.Collections.Generic;

namespace ELVABEX.MVCS.Model
{
	/// <summary>
	/// A player of a club's squad, with his contract, health, talent and market values. The id
	/// is "player/&lt;player_db&gt;/&lt;player_id&gt;", the club "club/&lt;club_db&gt;/&lt;club_id&gt;"
	/// (club_id 0 when the player has left the club).
	/// </summary>
	public class PlayerEntity : BasePlayerEntity, IPlayerCardEntity, IPlayerMarketValuesEntity
	{
		#region Const

		public const string TYPE = "player";

		#endregion

		#region Con / Destructors

		public PlayerEntity(IDictionary<string, object> dict) : this(TYPE, dict) { }

		/// <summary>
		/// For players stored under another type, such as "licenced_player".
		/// </summary>
		protected PlayerEntity(string typeName, IDictionary<string, object> dict) : base(typeName, typeName, dict)
		{
			TempStatus = TmpStatusTypes.DontOverride;
			Postcondition.Check(Id.Length > 0, new ModelInvalidKeyException());
		}

		#endregion

		#region Properties

		public override string ClubId { get { return MapToForeignId("club", "club_id", "club_db"); } }
		public override PositionType TypeCurrent { get { return MapToPosition("position"); } }
		/// <summary>
		/// Set by the client while a lineup is edited; never read from the server.
		/// </summary>
		public override TmpStatusTypes TempStatus { get; set; }

		// Contract
		public int ContractDuration { get { return MapToInt("v_contract_duration"); } }
		public DateTime ContractEnd { get { return MapToDateTime("contract_end"); } }
		public int ContractRemainingWeeks { get { return MapToInt("v_contract_remaining_weeks"); } }
		public int ContractRuntime { get { return MapToInt("contract_runtime"); } }
		public DateTime LastTrade { get { return MapToDateTime("last_trade"); } }
		public string Nickname { get { return MapToString("nickname"); } }
		public int Wage { get { return MapToInt("wage"); } }

		/// <summary>
		/// The contracts offered for renewal, from "v_available_contracts": a list of
		/// {duration, wage, valid}. Empty when none are offered.
		/// </summary>
		public List<PlayerContractsVo> AvailableContracts
		{
			get
			{
				var contracts = new List<PlayerContractsVo>();
				var items = ContainsKey("v_available_contracts") ? this["v_available_contracts"] as object[] : null;
				if (items == null)
					return contracts;

				for (int i = 0; i < items.Length; i++)
				{
					var item = items[i] as IDictionary<string, object>;
					if (item == null) continue;
					contracts.Add(new PlayerContractsVo(i,
						Convert.ToInt32(GetOrDefault(item, "duration")),
						Convert.ToInt32(GetOrDefault(item, "wage")),
						Convert.ToBoolean(GetOrDefault(item, "valid"))));
				}

				return contracts;
			}
		}

		/// <summary>
		/// Cards played on the player that are still cooling down, from "v_cards_in_cooldown": a
		/// list of {context, card_id, play_stamp}.
		/// </summary>
		public List<CardInCooldownVo> CardsInCooldown
		{
			get
			{
				var cards = new List<CardInCooldownVo>();
				var items = ContainsKey("v_cards_in_cooldown") ? this["v_cards_in_cooldown"] as object[] : null;
				if (items == null)
					return cards;

				foreach (var obj in items)
				{
					var item = obj as IDictionary<string, object>;
					if (item == null) continue;
					cards.Add(new CardInCooldownVo(
						Convert.ToString(GetOrDefault(item, "context")),
						Convert.ToInt32(GetOrDefault(item, "card_id")),
						Convert.ToInt32(GetOrDefault(item, "play_stamp"))));
				}

				return cards;
			}
		}

		// Market values
		public int SalesValue { get { return MapToInt("sv"); } }
		public int SalesValueCurrent { get { return MapToInt("v_sv_current"); } }
		public int SalesValueReducedDays { get { return MapToInt("v_sv_reduced_days"); } }

		// Inherited from IPlayerHealth
		public bool Bruised { get { return MapToBool("v_bruised"); } }
		public int BruiseDays { get { return MapToInt("bruise_days"); } }
		public bool Doped { get { return MapToInt("doped_stamp") > 0; } }
		public DateTime DopedStamp { get { return MapToDateTime("doped_stamp"); } }
		public bool Injured { get { return InjuryDays > 0; } }
		public int InjuryDays { get { return MapToInt("injury_days"); } }
		public int TypeChangedMalusInDays { get { return MapToInt("v_type_changed_malus_days"); } }

		// Inherited from IPlayerJersey
		public int YellowCardsActual { get { return MapToInt("yellow_cards_actual"); } }
		public int YellowCardsActualCup { get { return MapToInt("yellow_cards_actual_cup"); } }
		public int YellowCardsActualIm { get { return MapToInt("yellow_cards_actual_im"); } }
		public int RedCardsActual { get { return MapToInt("red_cards_actual"); } }
		public int RedCardsActualCup { get { return MapToInt("red_cards_actual_cup"); } }
		public int RedCardsActualIm { get { return MapToInt("red_cards_actual_im"); } }
		/// <summary>
		/// The type the player trains for ("training_type"); his current type when none is set.
		/// </summary>
		public PositionType TrainingType { get { return ContainsKey("training_type") ? MapToPosition("training_type") : TypeCurrent; } }

		// Inherited from IPlayerTalent
		public string TalentAsString { get { return MapToString("talent"); } }
		public int TalentLevel { get { return MapToInt("talent_level"); } }
		public int TalentSlotProgress { get { return MapToInt("talent_progress"); } }
		public int TalentSlotsActivated { get { return MapToInt("talent_activated"); } }
		public bool TalentVisible { get { return TotalActivatedTalentSlots > 0; } }
		public int TotalActivatedTalentSlots { get { return TalentLevel + TalentSlotsActivated; } }

		// Inherited from IPlayerStats
		/// <summary>
		/// The player's values of this week ("v_player_stats"); null when not sent.
		/// </summary>
		public VirtualPlayerStatsEntity StatsWeekly
		{
			get
			{
				var stats = ContainsKey("v_player_stats") ? this["v_player_stats"] as IDictionary<string, object> : null;
				return stats != null && stats.Count > 0 ? new VirtualPlayerStatsEntity(stats) : null;
			}
		}

		#endregion

		#region Private

		static object GetOrDefault(IDictionary<string, object> dict, string key)
		{
			object value;
			return dict.TryGetValue(key, out value) ? value : null;
		}

		#endregion
	}
}
