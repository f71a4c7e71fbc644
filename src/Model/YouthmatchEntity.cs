/*
 * Exposes a youth match record of type "youthmatch" as typed values for the match interface.
 * Scalar properties read single keys with defaults, while ids for clubs, formations and the league
 * are built by CombineId from a type prefix, the country code in "ccode" and a numeric id. Result,
 * statistics and quadrant strengths are rebuilt into new value objects on every property read,
 * parsing the "result" string and the stat_* and spqr_* keys each time.
 */
using System;
using System.Collections.Generic;

namespace ELVABEX.MVCS.Model
{
	public class YouthmatchEntity : Entity, IMatchEntity
	{
		public YouthmatchEntity(IDictionary<string, object> dict) : base(TypeName, dict) {
		}

		public string Ccode { get { return MapToString("ccode", string.Empty); } }

		/// <summary>
		/// Both club ids take the country code from "ccode", so Club1Id and Club2Id of one match
		/// always share a country; a missing club_1_id yields numeric id 0.
		/// </summary>
		public string Club1Id { get { return CombineId("club", MapToString("ccode", string.Empty), MapToUInt("club_1_id", 0)); } }

		public string Club1Name { get { return MapToString("club_1_name", string.Empty); } }

		public string Club2Id { get { return CombineId("club", MapToString("ccode", string.Empty), MapToUInt("club_2_id", 0)); } }

		public string Club2Name { get { return MapToString("club_2_name", string.Empty); } }

		public int Division { get { return MapToInt("division", 0); } }

		public string Formation1Id { get { return CombineId("formation_base", MapToString("ccode", string.Empty), MapToUInt("formation_1_id", 0)); } }

		public string Formation2Id { get { return CombineId("formation_base", MapToString("ccode", string.Empty), MapToUInt("formation_2_id", 0)); } }

		/// <summary>
		/// Fixed at false; no key is read.
		/// </summary>
		public bool IsBye { get { return false; } }

		/// <summary>
		/// Picks slot 1 only when clubId equals Club1Id; any other id, including one unrelated to
		/// the match, checks formation_2_id. A stored id above 0 counts as made, e.g.
		/// formation_2_id 0 gives false.
		/// </summary>
		public bool IsFormationMade(string clubId) {
			int formationId = MapToInt(Club1Id == clubId ? "formation_1_id" : "formation_2_id", 0);
			return formationId > 0;
		}

		public bool IsPlayed { get { return MapToBool("played", false); } }

		public DateTime KickoffStamp { get { return GameConversion.UnixTimestampToDateTime(MapToUInt("gmt_time", 0u), false); } }

		public int Layer { get { return MapToInt("layer", 0); } }

		public string LeagueId { get { return CombineId("league", MapToString("ccode", string.Empty), MapToUInt("youthleague_id", 0u)); } }

		/// <summary>
		/// Matching is exact and case-sensitive, so "League" or a missing key gives
		/// MatchType.Unknown.
		/// </summary>
		public MatchType MatchType {
			get {
				switch (MapToString("match_type", string.Empty)) {
				case "league":
					return MatchType.League;
				case "friendly":
					return MatchType.Friendly;
				case "cup":
					return MatchType.Cup;
				case "training":
					return MatchType.Training;
				case "relegation":
					return MatchType.Relegation;
				case "masters":
					return MatchType.Masters;
				case "tutorial-1on1-adhoc":
					return MatchType.United1On1Tutorial;
				case "united-cup":
					return MatchType.UnitedCup;
				case "united-league":
					return MatchType.UnitedLeague;
				case "united-friendly":
					return MatchType.UnitedFriendly;
				case "united-tournament":
					return MatchType.UnitedTournament;
				case "united-1on1":
					return MatchType.United1On1;
				case "united-1on1-adhoc":
					return MatchType.United1On1Adhoc;
				case "united-special":
					return MatchType.UnitedSpecial;
				default:
					return MatchType.Unknown;
				}
			}
		}

		public int Number { get { return MapToInt("number", 0); } }

		public QuadrantStrengthsRatioVo QuadrandStrengths { get { return GetQuadrantStrengths(); } }

		public MatchResultVo Result { get { return GetMatchResult(); } }

		public int Season { get { return MapToInt("season", 0); } }

		public MatchStatsVo Stats { get { return GetMatchStats(); } }

		public bool IsRunning(GameTime time) {
			return MapToBool("v_is_running", false);
		}

		/// <summary>
		/// Parses "result" only when it is at least three characters long and has a colon after its
		/// first character; otherwise the value object is returned as constructed, with no goals
		/// set.
		/// </summary>
		private MatchResultVo GetMatchResult() {
			MatchResultVo vo = new MatchResultVo();
			if (this["result"].ToString().Length >= 3 && this["result"].ToString().IndexOf(':') > 0) {
				int[] res = SplitResult(this["result"].ToString());
				vo.Goals1 = res[0];
				vo.Goals2 = res[1];
			}
			return vo;
		}

		/// <summary>
		/// Splits on the first colon, e.g. "3:1" gives index 1 and goals {3, 1}; a non-numeric side
		/// makes Convert.ToInt32 throw, and values outside 0..999 fail the postcondition.
		/// </summary>
		private int[] SplitResult(string result) {
			int index = result.IndexOf(':');
			Assertion.Check(index > 0, "invalid result value");
			int[] ret = new int[2];
			ret[0] = Convert.ToInt32(result.Substring(0, index));
			ret[1] = Convert.ToInt32(result.Substring(index + 1, result.Length - index - 1));
			Postcondition.Check(ret[0] >= 0 && ret[0] <= 999 && ret[1] >= 0 && ret[1] <= 999, "invalid result after splitting");
			return ret;
		}

		/// <summary>
		/// Copies each stat_* key with Convert.ToInt32; side 1 and side 2 values come in pairs,
		/// while home advantage and possession are single values.
		/// </summary>
		public MatchStatsVo GetMatchStats() {
			MatchStatsVo vo = new MatchStatsVo();
			vo.Corners1 = Convert.ToInt32(this["stat_corner_1"]);
			vo.Corners2 = Convert.ToInt32(this["stat_corner_2"]);
			vo.Fouls1 = Convert.ToInt32(this["stat_fouls_1"]);
			vo.Fouls2 = Convert.ToInt32(this["stat_fouls_2"]);
			vo.Freekicks1 = Convert.ToInt32(this["stat_freekick_1"]);
			vo.Freekicks2 = Convert.ToInt32(this["stat_freekick_2"]);
			vo.HomeAdvantage = Convert.ToInt32(this["stat_ha"]);
			vo.Offside1 = Convert.ToInt32(this["stat_offside_1"]);
			vo.Offside2 = Convert.ToInt32(this["stat_offside_2"]);
			vo.PassesSuccessRatio1 = Convert.ToInt32(this["stat_pass_1"]);
			vo.PassesSuccessRatio2 = Convert.ToInt32(this["stat_pass_2"]);
			vo.Penalties1 = Convert.ToInt32(this["stat_penalty_1"]);
			vo.Penalties2 = Convert.ToInt32(this["stat_penalty_2"]);
			vo.Possession = Convert.ToInt32(this["stat_posession"]);
			vo.Shots1 = Convert.ToInt32(this["stat_shots_1"]);
			vo.Shots2 = Convert.ToInt32(this["stat_shots_2"]);
			vo.TacklesSuccessRatio1 = Convert.ToInt32(this["stat_tack_1"]);
			vo.TacklesSuccessRatio2 = Convert.ToInt32(this["stat_tack_2"]);
			return vo;
		}

		/// <summary>
		/// Keys spqr_1 to spqr_9 fill the pitch grid row by row from front to back, each row going
		/// right, center, left.
		/// </summary>
		private QuadrantStrengthsRatioVo GetQuadrantStrengths() {
			QuadrantStrengthsRatioVo strs = new QuadrantStrengthsRatioVo();
			strs.Q[(int)QuadrantStrengthsRatioVo.PitchQuadrant.FrontRight] = Convert.ToInt32(this["spqr_1"]);
			strs.Q[(int)QuadrantStrengthsRatioVo.PitchQuadrant.FrontCenter] = Convert.ToInt32(this["spqr_2"]);
			strs.Q[(int)QuadrantStrengthsRatioVo.PitchQuadrant.FrontLeft] = Convert.ToInt32(this["spqr_3"]);

			strs.Q[(int)QuadrantStrengthsRatioVo.PitchQuadrant.MidRight] = Convert.ToInt32(this["spqr_4"]);
			strs.Q[(int)QuadrantStrengthsRatioVo.PitchQuadrant.MidCenter] = Convert.ToInt32(this["spqr_5"]);
			strs.Q[(int)QuadrantStrengthsRatioVo.PitchQuadrant.MidLeft] = Convert.ToInt32(this["spqr_6"]);

			strs.Q[(int)QuadrantStrengthsRatioVo.PitchQuadrant.BackRight] = Convert.ToInt32(this["spqr_7"]);
			strs.Q[(int)QuadrantStrengthsRatioVo.PitchQuadrant.BackCenter] = Convert.ToInt32(this["spqr_8"]);
			strs.Q[(int)QuadrantStrengthsRatioVo.PitchQuadrant.BackLeft] = Convert.ToInt32(this["spqr_9"]);
			return strs;
		}

		/// <summary>
		/// Hides the base TypeName; passed to the base constructor to tag the record.
		/// </summary>
		public new const string TypeName = "youthmatch";
	}
}
