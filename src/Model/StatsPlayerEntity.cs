/*
 * Exposes one stats_player record as typed properties, read through the base Entity's MapTo
 * helpers on every access. Two private mappers turn stored text into enums. Position codes must
 * match exactly or an EntityModelMapException is thrown, while save types fall back to Daily.
 * GetTypeColor then maps a position to a ViewGlobals color, tying this model class to the view
 * layer. GetClubId and GetPlayerId give ClubId and PlayerId in method form.
 */
namespace ELVABEX.MVCS.Model
{
	using ELVABEX.MVCS.View;

	public class StatsPlayerEntity : Entity, IClubDependent, IPlayerDependent
	{
		public const string TypeName = "stats_player";

		public enum PositionType
		{
			Kep,
			Def,
			Mid,
			Wng,
			Off
		}

		public enum SavedType
		{
			Seasonal,
			Weekly,
			Daily
		}

		public StatsPlayerEntity(System.Collections.Generic.IDictionary<string, object> dict)
			: base (StatsPlayerEntity.TypeName, dict)
		{
		}

		public int Age
		{
			get
			{
				return this.MapToInt ("age", 0);
			}
		}

		public int AssistsCareer
		{
			get
			{
				return this.MapToInt ("assists_career", 0);
			}
		}

		public int AssistsLeague
		{
			get
			{
				return this.MapToInt ("assists_league", 0);
			}
		}

		public int AssistsSeason
		{
			get
			{
				return this.MapToInt ("assists_season", 0);
			}
		}

		public string ClubId
		{
			get
			{
				// ClubId and PlayerId both pass stats_player_db, the key Shard reads, as the third
				// argument to MapToForeignId.
				return this.MapToForeignId ("club", "club_id", "stats_player_db");
			}
		}

		public int GoalsCareer
		{
			get
			{
				return this.MapToInt ("goals_career", 0);
			}
		}

		public int GoalsLeague
		{
			get
			{
				return this.MapToInt ("goals_league", 0);
			}
		}

		public int GoalsSeason
		{
			get
			{
				return this.MapToInt ("goals_season", 0);
			}
		}

		public int Injury
		{
			get
			{
				return this.MapToInt ("injury", 0);
			}
		}

		public int MatchesPlayedCareer
		{
			get
			{
				return this.MapToInt ("matches_played", 0);
			}
		}

		public int MatchesPlayedSeason
		{
			get
			{
				return this.MapToInt ("matches_played_season", 0);
			}
		}

		public string PlayerId
		{
			get
			{
				return this.MapToForeignId ("player", "player_id", "stats_player_db");
			}
		}

		public int Premium
		{
			get
			{
				return this.MapToInt ("premium", 0);
			}
		}

		/// <summary>
		/// The aggregate's GetYesterdayForPlayer and GetLastWeekForPlayer split entries on whether
		/// this value is positive.
		/// </summary>
		public int SaveStamp
		{
			get
			{
				return this.MapToInt ("save_stamp", 0);
			}
		}

		/// <summary>
		/// Parsed form of save_type. SaveTypeAsString returns the raw text, which differs from this
		/// value when the text is not one of the three known codes.
		/// </summary>
		public SavedType SaveType
		{
			get
			{
				return this.MapToSavedType ("save_type");
			}
		}

		public string SaveTypeAsString
		{
			get
			{
				return this.MapToString ("save_type", string.Empty);
			}
		}

		public int Season
		{
			get
			{
				return this.MapToInt ("season", 0);
			}
		}

		public string Shard
		{
			get
			{
				return this.MapToString ("stats_player_db", string.Empty);
			}
		}

		public int TalentLevel
		{
			get
			{
				return this.MapToInt ("talent_level", 0);
			}
		}

		public int TalentSlotProgress
		{
			get
			{
				return this.MapToInt ("talent_progress", 0);
			}
		}

		public int TalentSlotsActivated
		{
			get
			{
				return this.MapToInt ("talent_activated", 0);
			}
		}

		public int TrikotNumber
		{
			get
			{
				return this.MapToInt ("trikot_number", 0);
			}
		}

		/// <summary>
		/// Throws rather than defaulting, so reading this property on a record with an unknown type
		/// code fails.
		/// </summary>
		public PositionType TypeCurrent
		{
			get
			{
				return this.MapToPosition ("type");
			}
		}

		public int Wage
		{
			get
			{
				return this.MapToInt ("wage", 0);
			}
		}

		public int WageNew
		{
			get
			{
				return this.MapToInt ("wage_new", 0);
			}
		}

		public int YellowCardsCareer
		{
			get
			{
				return this.MapToInt ("yellow_cards_career", 0);
			}
		}

		public int YellowCardsSeason
		{
			get
			{
				return this.MapToInt ("yellow_cards_season", 0);
			}
		}

		public string GetClubId()
		{
			return this.ClubId;
		}

		public string GetPlayerId()
		{
			return this.PlayerId;
		}

		private PositionType MapToPosition(string key)
		{
			// Matches only the exact upper-case codes: MID gives Mid, but mid or an empty value
			// falls to the default and throws. Convert.ToString turns a null value into an empty
			// string, so null also throws.
			string streamVal = System.Convert.ToString (this [key]);

			switch (streamVal)
			{
			case "KEP":
				return PositionType.Kep;
			case "DEF":
				return PositionType.Def;
			case "MID":
				return PositionType.Mid;
			case "WNG":
				return PositionType.Wng;
			case "OFF":
				return PositionType.Off;
			default:
				throw new EntityModelMapException ("invalid position type (" + streamVal + ")");
			}
		}

		public UnityEngine.Color GetTypeColor()
		{
			return this.GetTypeColor(TypeCurrent);
		}

		public UnityEngine.Color GetTypeColor(PositionType type)
		{
			switch (type)
			{
			case StatsPlayerEntity.PositionType.Kep:
				return ViewGlobals.ColorPlayerKeeper;
			case StatsPlayerEntity.PositionType.Def:
				return ViewGlobals.ColorPlayerDefender;
			case StatsPlayerEntity.PositionType.Mid:
				return ViewGlobals.ColorPlayerMidfielder;
			case StatsPlayerEntity.PositionType.Wng:
				return ViewGlobals.ColorPlayerWinger;
			case StatsPlayerEntity.PositionType.Off:
				return ViewGlobals.ColorPlayerStriker;
			default:
				// Reached only by a PositionType value outside the five named members, such as one
				// cast from an int.
				return ViewGlobals.ColorWhite;
			}
		}

		private SavedType MapToSavedType(string key)
		{
			// Matches lower-case codes only. Anything else, including an empty or upper-case
			// value, becomes Daily, the same result as daily itself, so a bad value cannot be told
			// apart from a daily one here.
			string streamVal = System.Convert.ToString (this [key]);

			switch (streamVal)
			{
			case "seasonal":
				return SavedType.Seasonal;
			case "weekly":
				return SavedType.Weekly;
			case "daily":
				return SavedType.Daily;
			default:
				return SavedType.Daily;
			}
		}
	}
}
