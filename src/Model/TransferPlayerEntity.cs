/*
 * Wraps one transfer-market player record and reads auction state, position, cards and talent from
 * the underlying dictionary by key. IsEnded measures the time left against TransferStamp.
 * GetMinBidAmount uses HighestBidder to choose between topping the agent maximum and scaling the
 * current bid. BidList turns the nested "last_bids" object into plain dictionaries that other code
 * can read without FluorineFx types.
 */
using System;
using System.Collections.Generic;

namespace ELVABEX.MVCS.Model
{
	public class TransferPlayerEntity : BasePlayerEntity, IPlayerCardEntity, IPlayerHealth, IPlayerJersey, IPlayerTalent, ITransferMarketEntity
	{
		#region Const

		/// <summary>
		/// Passed to the base constructor as both arguments, and reused by
		/// TransfermarketAggregate.GetPlayerByRowId to rebuild this entity's Id through
		/// Entity.CombineId.
		/// </summary>
		public const string TypeName = "transferplayer";

		#endregion

		#region Con / Destructors

		public TransferPlayerEntity(IDictionary<string, object> dict) : base(TypeName, TypeName, dict) { }

		#endregion

		#region Properties

		public int ActualBid { get { return MapToInt("act_bid"); } }
		public int AgentMaxBid { get { return MapToInt("agent_max_bid"); } }
		public int BidCounter { get { return MapToInt("counter_bids"); } }
		public int BidderClubId { get { return MapToInt("bidder_club_id"); } }
		/// <summary>
		/// Only an exact 1 counts as bidding, so any other nonzero value reads as false.
		/// </summary>
		public bool BiddingOn { get { return MapToInt("v_bid") == 1; } }
		public override string ClubId { get { return MapToForeignId("club", "club_id", "club_db"); } }
		public List<PlayerContractsVo> AvailableContracts { get { return null; } }
		public List<CardInCooldownVo> CardsInCooldown { get { return null; } }
        public int ContractDuration { get { return 0; } }
		public DateTime ContractEnd { get { return DateTime.Now; } }
		public int ContractRemainingWeeks { get { return 0; } }
		public int ContractRuntime { get { return 0; } }
		/// <summary>
		/// Any positive value counts as finished, unlike the exact-1 checks on "v_bid" and
		/// "v_observe".
		/// </summary>
		public bool Finished { get { return MapToInt("finished") > 0; } }
		public bool HasAllowedStrength { get { return MapToInt("v_has_valid_strength") > 0; } }
		public DateTime LastTrade { get { return MapToDateTime("last_trade"); } }
		public string NeededBuildingName { get { return MapToString("v_needed_building_machine_name"); } }
		public string Nickname { get { return String.Empty; } }
		public int Wage { get { return 0; } }
		public bool Observing { get { return MapToInt("v_observe") == 1; } }
        public int StartPreis { get { return MapToInt("startprice"); } }
        public int SalesValue { get { return 0; } }
		public int SalesValueCurrent { get { return 0; } }
        public int SalesValueReducedDays { get { return 0; } }
		public DateTime TransferStamp { get { return MapToDateTime("transfer_stamp"); } }

		/// <summary>
		/// TypeCurrent is the value that JerseyTypeCurrent and TrainingType resolve to. It is also
		/// what TransfermarketAggregate.SortByType groups by.
		/// </summary>
		public override PositionType TypeCurrent { get { return MapToPosition("position"); } }
		public PositionType TypeBest { get { return MapToPosition("best_type"); } }
		public bool Bruised { get { return MapToBool("v_bruised"); } }
		public bool Doped { get { return MapToInt("doped_stamp") > 0; } }
		public bool Injured { get { return false; } }
		public int InjuryDays { get { return 0; } }
		public int BruiseDays { get { return 0; } }
		public int TypeChangedMalusInDays { get { return 0; } }
		public DateTime DopedStamp { get { return DateTime.Now; } }
        public int YellowCardsActual { get { return MapToInt("yellow_cards_actual"); } }
        public int YellowCardsActualCup { get { return MapToInt("yellow_cards_actual_cup"); } }
        public int YellowCardsActualIm { get { return MapToInt("yellow_cards_actual_im"); } }
        public int RedCardsActual { get { return MapToInt("red_cards_actual"); } }
        public int RedCardsActualCup { get { return MapToInt("red_cards_actual_cup"); } }
        public int RedCardsActualIm { get { return MapToInt("red_cards_actual_im"); } }
        
        // Inherited from IPlayerJersey
		public PositionType TrainingType { get { return JerseyTypeCurrent;  } } 
        /// <summary>
        /// The setter discards assigned values, so reads always give DontOverride.
        /// </summary>
        public override TmpStatusTypes TempStatus { get { return TmpStatusTypes.DontOverride; } set { } }
		public int JerseyTrikotNumber { get { return TrikotNumber; } }
		/// <summary>
		/// TrainingType resolves through this member and TypeCurrent, so both jersey members come
		/// from the "position" key.
		/// </summary>
		public PositionType JerseyTypeCurrent { get { return TypeCurrent; } }

		// Inherited from IPlayerTalent
		public int TotalActivatedTalentSlots { get { return TalentLevel + TalentSlotsActivated; } }
		public string TalentAsString { get { return MapToString("talent"); } }
		public int TalentLevel { get { return MapToInt("talent_level"); } }
		public int TalentSlotProgress { get { return MapToInt("talent_progress"); } }
		public int TalentSlotsActivated { get { return MapToInt("talent_activated"); } }
		public bool TalentVisible { get { return IsTalentVisible(); } }

		/// <summary>
		/// Visible when level plus activated slots is above zero. For example, level 0 with 0
		/// activated slots is hidden, and level 0 with 1 activated slot is shown.
		/// </summary>
		bool IsTalentVisible()
		{
			return TalentLevel + TalentSlotsActivated > 0;
		}

        /// <summary>
        /// Positive while the auction runs and negative after TransferStamp has passed. Callers
        /// pass a UTC time, and the subtraction does not adjust for DateTime.Kind.
        /// </summary>
        TimeSpan AuctionEndRemaining(DateTime utcNow)
        {
            return (TransferStamp - utcNow);
        }

        public bool IsEnded(DateTime utcNow)
        {
            // Counts as ended once less than one second remains. For example, 800 ms left already
            // returns true.
            return AuctionEndRemaining(utcNow).TotalMilliseconds < 1000;
        }

		public VirtualPlayerStatsEntity StatsWeekly { get { return null; } }

		public List<Dictionary<string, object>> BidList { get { return GetBiddersList(); } }

        /// <summary>
        /// If this club already leads, the minimum is the agent maximum plus one, so 5000 gives
        /// 5001. With no bid yet (ActualBid &lt;= 0), the start price applies. Otherwise bidPct
        /// acts as a multiplier: ActualBid 1000 with 1.1f gives 1100, rounded to the nearest int by
        /// Convert.ToInt32.
        /// </summary>
        public int GetMinBidAmount(string ownClubId, float bidPct)
        {
            if (HighestBidder(ownClubId))
                return AgentMaxBid + 1;
            return (ActualBid <= 0) ? StartPreis : Convert.ToInt32(ActualBid * bidPct);
        }

		public bool HighestBidder(string ownClubId)
		{
			// The club id string is reduced to its numeric row id. That row id is then compared
			// with the stored bidder club id; both are widened to long for the comparison.
			uint clubRowIdForeignId = ExtractRowId(ownClubId);

            return clubRowIdForeignId == BidderClubId;
		}

		/// <summary>
		/// Returns an empty list when "last_bids" is absent or is not an ASObject. A bid that lacks
		/// any one of club_db, clubname or bid is dropped whole rather than added partly filled.
		/// The club_db value is stored under "ccode".
		/// </summary>
		List<Dictionary<string, object>> GetBiddersList()
		{
			List<Dictionary<string, object>> bidList = new List<Dictionary<string, object>>();

			if (!ContainsKey("last_bids"))
				return bidList;

			FluorineFx.ASObject lastBids = this["last_bids"] as FluorineFx.ASObject;
			if (lastBids == null)
				return bidList;

			foreach (var bidItem in lastBids)
			{
				FluorineFx.ASObject bid = bidItem.Value as FluorineFx.ASObject;
				if (bid == null) continue;

				var clubDict = new Dictionary<string, object>();

				object clubDbVal = GetFromAsObject(bid, "club_db");
				if (clubDbVal == null) continue;
				clubDict.Add("ccode", clubDbVal.ToString());

				clubDbVal = GetFromAsObject(bid, "clubname");
				if (clubDbVal == null) continue;
				clubDict.Add("clubname", clubDbVal.ToString());

				clubDbVal = GetFromAsObject(bid, "bid");
				if (clubDbVal == null) continue;
				clubDict.Add("bid", Convert.ToInt32(clubDbVal));

				bidList.Add(clubDict);
			}

			return bidList;
		}

        /// <summary>
        /// The explicit interface member only forwards to the inherited GetLabelForCurrentType.
        /// </summary>
        string IPlayerCardEntity.GetLabelForCurrentType()
        {
            return GetLabelForCurrentType();
        }

        #endregion
    }
}
