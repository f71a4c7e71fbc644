/*
 * Wraps a stats_club record's dictionary and exposes each stored club statistic as a typed
 * read-only property. Every getter reads one key through the base Entity's MapTo helpers on each
 * access, so nothing is cached or computed here. Counts come from MapToInt, times from
 * MapToDateTime, codes from MapToString and related record Ids from MapToForeignId. Several stamp
 * keys are read twice, once as an int and once as a DateTime. GetClubId gives ClubId in method
 * form.
 */
namespace ELVABEX.MVCS.Model
{
	public class StatsClubEntity : Entity, IClubDependent
	{
		public const string TypeName = "stats_club";

		public StatsClubEntity (System.Collections.Generic.IDictionary<string, object> dictParams) : base (StatsClubEntity.TypeName, dictParams)
		{
			// The check runs only after the base constructor has read the dictionary and set the
			// Id. Postcondition.Check receives a ModelInvalidKeyException for the case where that
			// Id is empty.
			Postcondition.Check(this.Id.Length > 0, new ModelInvalidKeyException());
		}

		/// <summary>
		/// Reads the stats_club_db key as text. ClubId below passes this same key name as the third
		/// argument to MapToForeignId.
		/// </summary>
		public string Ccode
		{
			get
			{
				return this.MapToString ("stats_club_db", string.Empty);
			}
		}

		public string ClubId
		{
			get
			{
				// The match and player Id properties further down pass string.Empty as the third
				// argument; this call passes stats_club_db, the key Ccode reads.
				return this.MapToForeignId ("club", "club_id", "stats_club_db");
			}
		}

		public int EmployeeCoachStrength
		{
			get
			{
				return this.MapToInt ("cs_employee_strength_coach", 0);
			}
		}

		public int EmployeeNum
		{
			get
			{
				return this.MapToInt ("cs_employee_num", 0);
			}
		}

		/// <summary>
		/// EventHighestLossDateTime and EventHighestLossStamp both read cs_event_highestloss_stamp,
		/// once through MapToDateTime and once through MapToInt, so they are two views of one
		/// stored value. The highest-win, series-best and series-worst stamps follow the same
		/// pattern.
		/// </summary>
		public System.DateTime EventHighestLossDateTime
		{
			get
			{
				return this.MapToDateTime ("cs_event_highestloss_stamp", new System.DateTime ());
			}
		}

		/// <summary>
		/// Goals1 and Goals2 come from separate keys and are returned as stored. Nothing here
		/// orders them or relates either one to this club's side.
		/// </summary>
		public int EventHighestLossGoals1
		{
			get
			{
				return this.MapToInt ("cs_event_highestloss_goals1", 0);
			}
		}

		public int EventHighestLossGoals2
		{
			get
			{
				return this.MapToInt ("cs_event_highestloss_goals2", 0);
			}
		}

		public string EventHighestLossMatchId
		{
			get
			{
				// Passes match as the entity type to MapToForeignId, whereas the player-related
				// Ids below pass player.
				return this.MapToForeignId ("match", "cs_event_highestloss_id", string.Empty);
			}
		}

		public int EventHighestLossStamp
		{
			get
			{
				return this.MapToInt ("cs_event_highestloss_stamp", 0);
			}
		}

		public System.DateTime EventHighestWinDateTime
		{
			get
			{
				return this.MapToDateTime ("cs_event_highestwin_stamp", new System.DateTime ());
			}
		}

		public int EventHighestWinGoals1
		{
			get
			{
				return this.MapToInt ("cs_event_highestwin_goals1", 0);
			}
		}

		public int EventHighestWinGoals2
		{
			get
			{
				return this.MapToInt ("cs_event_highestwin_goals2", 0);
			}
		}

		public string EventHighestWinMatchId
		{
			get
			{
				return this.MapToForeignId ("match", "cs_event_highestwin_id", string.Empty);
			}
		}

		public int EventHighestWinStamp
		{
			get
			{
				return this.MapToInt ("cs_event_highestwin_stamp", 0);
			}
		}

		public int PlayerAvgContractEndtime
		{
			get
			{
				return this.MapToInt ("cs_player_avg_contract_endtime", 0);
			}
		}

		public int PlayerAvgContractLength
		{
			get
			{
				return this.MapToInt ("cs_player_avg_contract_length", 0);
			}
		}

		public int PlayerBoughtMaxPrice
		{
			get
			{
				return this.MapToInt ("cs_player_bought_maxprice", 0);
			}
		}

		/// <summary>
		/// Pairs with PlayerBoughtMaxPrice and PlayerBougthMaxPriceStamp. The three read separate
		/// cs_player_bought_maxprice keys, so they agree only as far as the stored record does.
		/// </summary>
		public string PlayerBoughtMaxPriceId
		{
			get
			{
				return this.MapToForeignId ("player", "cs_player_bought_maxprice_id", string.Empty);
			}
		}

		public System.DateTime PlayerBougthMaxPriceStamp
		{
			get
			{
				return this.MapToDateTime ("cs_player_bought_maxprice_stamp", new System.DateTime ());
			}
		}

		public int PlayerContractExpired
		{
			get
			{
				return this.MapToInt ("cs_player_contract_expired", 0);
			}
		}

		public int PlayerForeignCountries
		{
			get
			{
				return this.MapToInt ("cs_player_foreign_countries", 0);
			}
		}

		public int PlayerForeignHighest
		{
			get
			{
				return this.MapToInt ("cs_player_foreign_highest", 0);
			}
		}

		/// <summary>
		/// Read as plain text, unlike the foreign Id properties, and returned without any mapping.
		/// </summary>
		public string PlayerForeignHighestCcode
		{
			get
			{
				return this.MapToString ("cs_player_foreign_highest_ccode", string.Empty);
			}
		}

		public int PlayerForeignNum
		{
			get
			{
				return this.MapToInt ("cs_player_foreign_num", 0);
			}
		}

		public int PlayerHighestMarketValue
		{
			get
			{
				return this.MapToInt ("cs_player_highestmv", 0);
			}
		}

		/// <summary>
		/// Pairs with PlayerHighestMarketValue, but its key uses the stem cs_player_mvp rather than
		/// cs_player_highestmv.
		/// </summary>
		public string PlayerHighestMarketValueId
		{
			get
			{
				return this.MapToForeignId ("player", "cs_player_mvp_id", string.Empty);
			}
		}

		public int PlayerNum
		{
			get
			{
				return this.MapToInt ("cs_player_num", 0);
			}
		}

		public int PlayerOldestAge
		{
			get
			{
				return this.MapToInt ("cs_player_oldest", 0);
			}
		}

		public string PlayerOldestAgeId
		{
			get
			{
				return this.MapToForeignId ("player", "cs_player_oldest_id", string.Empty);
			}
		}

		public int PlayersBoughtSeason
		{
			get
			{
				return this.MapToInt ("cs_player_bought_counter_season", 0);
			}
		}

		public int PlayersBoughtTotal
		{
			get
			{
				return this.MapToInt ("cs_player_bought_counter_total", 0);
			}
		}

		public int PlayerSoldMaxPrice
		{
			get
			{
				return this.MapToInt ("cs_player_sold_maxprice", 0);
			}
		}

		public string PlayerSoldMaxPriceId
		{
			get
			{
				return this.MapToForeignId ("player", "cs_player_sold_maxprice_id", string.Empty);
			}
		}

		public System.DateTime PlayerSoldMaxPriceStamp
		{
			get
			{
				return this.MapToDateTime ("cs_player_sold_maxprice_stamp", new System.DateTime ());
			}
		}

		public int PlayersSoldSeason
		{
			get
			{
				return this.MapToInt ("cs_player_sold_counter_season", 0);
			}
		}

		public int PlayersSoldTotal
		{
			get
			{
				return this.MapToInt ("cs_player_sold_counter_total", 0);
			}
		}

		public int PlayerYoungestAge
		{
			get
			{
				return this.MapToInt ("cs_player_youngest", 0);
			}
		}

		public string PlayerYoungestAgeId
		{
			get
			{
				return this.MapToForeignId ("player", "cs_player_youngest_id", string.Empty);
			}
		}

		/// <summary>
		/// SeriesBest, SeriesCurrent and SeriesWorst are plain ints. Only the best and worst series
		/// have stamps; the current series has none.
		/// </summary>
		public int SeriesBest
		{
			get
			{
				return this.MapToInt ("cs_series_best", 0);
			}
		}

		public System.DateTime SeriesBestDateTime
		{
			get
			{
				return this.MapToDateTime ("cs_series_best_stamp", new System.DateTime ());
			}
		}

		public int SeriesBestStamp
		{
			get
			{
				return this.MapToInt ("cs_series_best_stamp", 0);
			}
		}

		public int SeriesCurrent
		{
			get
			{
				return this.MapToInt ("cs_series_act", 0);
			}
		}

		public int SeriesWorst
		{
			get
			{
				return this.MapToInt ("cs_series_worst", 0);
			}
		}

		public System.DateTime SeriesWorstDateTime
		{
			get
			{
				return this.MapToDateTime ("cs_series_worst_stamp", new System.DateTime ());
			}
		}

		public int SeriesWorstStamp
		{
			get
			{
				return this.MapToInt ("cs_series_worst_stamp", 0);
			}
		}

		/// <summary>
		/// These team figures are stored values read from the record. TeamAggregate computes its
		/// own Strength11, Strength15 and Strength25 from the players it holds, and nothing in this
		/// class compares the two.
		/// </summary>
		public int TeamEnergy11
		{
			get
			{
				return this.MapToInt ("cs_team_energy11", 0);
			}
		}

		public int TeamForm11
		{
			get
			{
				return this.MapToInt ("cs_team_form11", 0);
			}
		}

		public int TeamStamina11
		{
			get
			{
				return this.MapToInt ("cs_team_stamina11", 0);
			}
		}

		public int TeamStrength11
		{
			get
			{
				return this.MapToInt ("cs_team_strength11", 0);
			}
		}

		public int TeamStrength15
		{
			get
			{
				return this.MapToInt ("cs_team_strength15", 0);
			}
		}

		public int TeamStrength25
		{
			get
			{
				return this.MapToInt ("cs_team_strength25", 0);
			}
		}

		public int TeamValue
		{
			get
			{
				return this.MapToInt ("cs_team_value", 0);
			}
		}

		public string YouthplayerBestPromotedId
		{
			get
			{
				return this.MapToForeignId ("player", "cs_youthplayer_bestpromoted_id", string.Empty);
			}
		}

		/// <summary>
		/// Only a DateTime view exists for this stamp, unlike the highest win and loss stamps,
		/// which also have int views.
		/// </summary>
		public System.DateTime YouthplayerBestPromotedStamp
		{
			get
			{
				return this.MapToDateTime ("cs_youthplayer_bestpromoted_stamp", new System.DateTime ());
			}
		}

		public int YouthplayerOpenedPropertiesPlayerMax
		{
			get
			{
				return this.MapToInt ("cs_youthplayer_openedprops_player", 0);
			}
		}

		public string YouthplayerOpenedPropertiesPlayerMaxId
		{
			get
			{
				return this.MapToForeignId ("player", "cs_youthplayer_openedprops_player_id", string.Empty);
			}
		}

		public int YouthplayerOpenedPropertiesTeam
		{
			get
			{
				return this.MapToInt ("cs_youthplayer_openedprops_team", 0);
			}
		}

		/// <summary>
		/// Method form of ClubId, matching the GetClubId method that StatsPlayerEntity also has;
		/// both classes declare IClubDependent.
		/// </summary>
		public string GetClubId()
		{
			return this.ClubId;
		}
	}
}
