using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.IO;

namespace ELVABEX.MVCS.Model
{
  /// <summary>
  /// Read-only view over one match's server dictionary. Most getters fall back to 0, false or an
  /// empty string when a key is absent, but InjuryTime, Result, Stats and QuadrandStrengths index
  /// keys directly and fail when they are missing.
  /// </summary>
  public class MatchEntity : Entity, IMatchEntity
  {
    #region Constants

    /// <summary>
    /// Match-phase lengths in minutes. Only MinutesPreKickoff is read in this class, by IsRunning.
    /// </summary>
    public const int MinutesAfterEnd      = 15;
    public const int MinutesBeforeKickoff = 60;
    public const int MinutesHalftime      = 15;
    public const int MinutesMaxInjurytime = 3;
    public const int MinutesMaxPenaltyTime = 15;
    public const int MinutesOvertime      = 30;
    public const int MinutesPreKickoff    = 5;
    public const int MinutesPreOvertime   = 5;
    public const int MinutesRegularTime   = 90;

    public const string TypeName = "match";

    #endregion


    #region Constructor & Destructor

    /// <summary>
    /// Initializes a new instance of the <see cref="MatchEntity"/> class.
    /// </summary>
    /// <param name="dict">Dictionary with match data.</param>
    public MatchEntity(IDictionary<string, object> dict) : base(TypeName, dict)
    {
    }

    #endregion

    #region Properties

    /// <summary>
    /// Gets the id of the match's arena.
    /// </summary>
    public string ArenaId
    {
      // The arena id is built from club 1's database name, so the arena always belongs to the home
      // club's shard.
      get { return CombineId("club", MapToString("club_1_db", string.Empty), MapToUInt("club_arena_id", 0u)); }
    }

    /// <summary>
    /// Gets the level of the arena.
    /// </summary>
    public int ArenaLevel
    {
            // Sold-out and arena extras are optional server fields, so absence means 0 rather than
            // an error.
            get { return ContainsKey("v_arena_level") ? MapToInt("v_arena_level", 0) : 0; }
        }

    /// <summary>
    /// Gets the name of the arena.
    /// </summary>
    public string ArenaName
    {
      // The "v_arena_name" value wins when present; otherwise it falls back to "club_arena_name".
      get { return ContainsKey("v_arena_name") ? MapToString("v_arena_name", string.Empty) : MapToString("club_arena_name", string.Empty); }
    }

    /// <summary>
    /// Gets the seating of the arena.
    /// </summary>
    public int ArenaSeating
    {
            get { return ContainsKey("v_arena_seating") ? MapToInt("v_arena_seating", 0) : 0; }
        }

    /// <summary>
    /// Gets the url of the arena's picture.
    /// </summary>
    public string ArenaUrl
    {
            get { return ContainsKey("v_arena_image") ? MapToString("v_arena_image", string.Empty) : string.Empty; }
        }

    /// <summary>
    /// Gets the avatar of the first club.
    /// </summary>
    public string Club1Avatar
    {
      get
      {
        string avatar = MapToString("club_1_avatar", string.Empty);
        // Only custom avatars ("user_") are kept, plus "prem_" avatars on licensed matches. Any
        // other value yields an empty string, which callers read as no custom avatar.
        avatar = (avatar.StartsWith("user_") || (IsLicensed && avatar.StartsWith("prem_"))) ? avatar : string.Empty;
        if (avatar != string.Empty)
        {
          // Any folder and extension are dropped and ".png" is forced, e.g. "user_12.jpg" becomes
          // "user_12.png".
          avatar = System.IO.Path.GetFileNameWithoutExtension(avatar) + ".png";
        }
        return avatar;
      }
    }

    /// <summary>
    /// Gets the handicap value of the first club.
    /// </summary>
    public int Club1Handicap
    {
      get { return MapToInt("club_1_handicap", 0); }
    }

    /// <summary>
    /// Gets the strength value of the first club.
    /// </summary>
    public int Club1Strength11
    {
      get { return MapToInt("v_strength11_club1", 0); }
    }

    /// <summary>
    /// Gets the avatar of the second club.
    /// </summary>
    public string Club2Avatar
    {
      get
      {
        string avatar = MapToString("club_2_avatar", string.Empty);
        // Same filter and extension rule as Club1Avatar, applied to club 2.
        avatar = (avatar.StartsWith("user_") || (IsLicensed && avatar.StartsWith("prem_"))) ? avatar : string.Empty;
        if (avatar != string.Empty)
        {
          avatar = System.IO.Path.GetFileNameWithoutExtension(avatar) + ".png";
        }
        return avatar;
      }
    }

    /// <summary>
    /// Gets the handicap value of the second club.
    /// </summary>
    public int Club2Handicap
    {
      get { return MapToInt("club_2_handicap", 0); }
    }

    /// <summary>
    /// Gets the strength value of the second club.
    /// </summary>
    public int Club2Strength11
    {
      get { return MapToInt("v_strength11_club2", 0); }
    }

    /// <summary>
    /// Gets the id of the first formation.
    /// </summary>
    public string Formation1Id
    {
      // Formation ids use each club's own database name, so club 1 and club 2 may live on
      // different shards.
      get { return CombineId("formation_base", MapToString("club_1_db", string.Empty), MapToUInt("formation_base_id1", 0u)); }
    }

    /// <summary>
    /// Gets the id of the second formation.
    /// </summary>
    public string Formation2Id
    {
      get { return CombineId("formation_base", MapToString("club_2_db", string.Empty), MapToUInt("formation_base_id2", 0u)); }
    }

    /// <summary>
    /// Gets the formation deadline timestamp as a TimeSpan.
    /// </summary>
    public TimeSpan FormationDeadlineSpan
    {
      // The server value is a count of seconds, e.g. 3600 gives a span of one hour.
      get { return new TimeSpan(0, 0, MapToInt("v_formation_deadline", 0)); }
    }

    /// <summary>
    /// Gets the formation deadline timestamp as int.
    /// </summary>
    public int FormationDeadline
    {
      get { return MapToInt("v_formation_deadline", 0); }
    }

    /// <summary>
    /// Indicates if the match has been recalculated.
    /// </summary>
    public bool HasBeenRecalculated
    {
      get { return MapToBool("v_recalculated", false); }
    }

    /// <summary>
    /// Indicates if the match has an experience bonus.
    /// </summary>
    public bool HasExperienceBonus
    {
            // The bonus is reported when the stored flag is 0, and also when the key is missing.
            get { return MapToInt("imtech_experience_bonus", 0) == 0; }
        }

    /// <summary>
    /// Gets the inactive index of the match.
    /// </summary>
    public int InactiveIndex
    {
      get { return MapToInt("inactive_index", 0); }
    }

    /// <summary>
    /// Gets the stoppage time of the given match.
    /// </summary>
    public int[] InjuryTime
    {
      // Expects "v_injury_time" to be an array of at least two numbers, first half then second
      // half. A missing key, a non-array value or a shorter array throws.
      get { int[] arr = new int[2]; object[] obj = this["v_inj_time"] as object[]; arr[0] = Convert.ToInt32(obj[0]); arr[1] = Convert.ToInt32(obj[1]); return arr; }
    }

    /// <summary>
    /// Indicates if the league of the match has been updated.
    /// </summary>
    public bool IsLeagueUpdated
    {
      get { return MapToBool("updated_league", false); }
    }

    /// <summary>
    /// Indicates if the match is licensed.
    /// </summary>
    public bool IsLicensed
    {
      get { return MapToBool("v_licenced_match", false); }
    }

    /// <summary>
    /// Gets the 1st color of away team's jersey.
    /// </summary>
    public int JerseyAwayColor1
    {
      get { return MapToInt("v_jersey_away_color1", 0); }
    }

    /// <summary>
    /// Gets the 2nd color of away team's jersey.
    /// </summary>
    public int JerseyAwayColor2
    {
      get { return MapToInt("v_jersey_away_color2", 0); }
    }

    /// <summary>
    /// Gets the url of the away team's jersey.
    /// </summary>
    public string JerseyAwayUrl
    {
      get { return MapToString("v_jersey_away_pic_url", string.Empty); }
    }

    /// <summary>
    /// Gets the 1st color of home team's jersey.
    /// </summary>
    public int JerseyHomeColor1
    {
      get { return MapToInt("v_jersey_home_color1", 0); }
    }

    /// <summary>
    /// Gets the 2nd color of home team's jersey.
    /// </summary>
    public int JerseyHomeColor2
    {
      get { return MapToInt("v_jersey_home_color2", 0); }
    }

    /// <summary>
    /// Gets the url of the home team's jersey.
    /// </summary>
    public string JerseyHomeUrl
    {
      get { return MapToString("v_jersey_home_pic_url", string.Empty); }
    }

    /// <summary>
    /// Gets the match type value.
    /// </summary>
    public MatchType MatchType
    {
      get
      {
        // Maps the server's match-type string to the enum. Any unlisted string, including an empty
        // one, becomes MatchType.Unknown.
        string stringType = MapToString("match_type", string.Empty);
        switch (stringType)
        {
          case "league": return MatchType.League;
          case "friendly": return MatchType.Friendly;
          case "cup": return MatchType.Cup;
          case "training": return MatchType.Training;
          case "relegation": return MatchType.Relegation;
          case "masters": return MatchType.Masters;
          case "tutorial-1on1-adhoc": return MatchType.United1On1Tutorial;
          case "united-cup": return MatchType.UnitedCup;
          case "united-league": return MatchType.UnitedLeague;
          case "united-friendly": return MatchType.UnitedFriendly;
          case "united-tournament": return MatchType.UnitedTournament;
          case "united-1on1": return MatchType.United1On1;
          case "united-1on1-adhoc": return MatchType.United1On1Adhoc;
          case "united-special": return MatchType.UnitedSpecial;
          default: return MatchType.Unknown;
        }
      }
    }

    /// <summary>
    /// Gets the id of the match's national event.
    /// </summary>
    public string NationalEventId
    {
      get { return MapToString("nationalevent_id", string.Empty); }
    }

    /// <summary>
    /// Gets the name of the referee.
    /// </summary>
    public string RefereeName
    {
      get { return MapToString("referee_name", string.Empty); }
    }

    /// <summary>
    /// Gets the referee's type of the given match.
    /// </summary>
    public string RefereeType
    {
      get { return MapToString("referee_type", string.Empty); }
    }

    /// <summary>
    /// Gets the result type value of the match.
    /// </summary>
    public string ResultType
    {
      get { return MapToString("result_type", string.Empty); }
    }

    /// <summary>
    /// Gets the special event code.
    /// </summary>
    public string SpecialEventCode
    {
      get { return MapToString("v_special_opp_ccode", string.Empty); }
    }

    /// <summary>
    /// Gets the speedup value of the match.
    /// </summary>
    public int Speedup
    {
      get
      {
        var speedup = MapToInt("v_speedup", 0);
        // A missing or zero speedup is read as 1 so the value is safe to use as a time multiplier.
        return speedup == 0 ? 1 : speedup;
      }
    }

    /// <summary>
    /// Gets the ticketprice value of the match.
    /// </summary>
    public int Ticketprice
    {
      get { return MapToInt("ticketprice", 0); }
    }

    /// <summary>
    /// Gets the united group of the match.
    /// </summary>
    public string UnitedGroupId
    {
      get { return MapToString("united_group_id", string.Empty); }
    }

    /// <summary>
    /// Gets the id of the match's united event.
    /// </summary>
    public string UnitedId
    {
      get { return MapToString("united_id", string.Empty); }
    }

    /// <summary>
    /// Gets the 'united' info VO.
    /// </summary>
    public MatchUnitedVo UnitedInfo
    {
      get { return GetUnitedInfo(); }
      set { SetUnitedInfo(value); }
    }

    /// <summary>
    /// Gets the united parent match id of the match.
    /// </summary>
    public string UnitedParentMatchId
    {
      get { return MapToString("united_parent_match_id", string.Empty); }
    }

    /// <summary>
    /// Gets the united quadrant.
    /// </summary>
    public int UnitedQuadrant
    {
      get { return MapToInt("united_quadrant", 0); }
    }

    /// <summary>
    /// Gets the maximum number of the match's visitors.
    /// </summary>
    public int MaxVisitors
    {
      get { return MapToInt("max_visitors", 0); }
    }

    /// <summary>
    /// Gets the number of the match's visitors.
    /// </summary>
    public int Visitors
    {
      get { return MapToInt("visitor_seating", 0); }
    }

    /// <summary>
    /// Indicates if the match is about to be recalculated.
    /// </summary>
    public bool WillBeRecalculated
    {
      get { return MapToBool("recalculate", false); }
    }

    #endregion

    #region IMatchEntity

    /// <summary>
    /// Gets the country code of the match's league.
    /// </summary>
    public string Ccode
    {
      get { return MapToString("ccode", string.Empty); }
    }

    /// <summary>
    /// Gets the id of the first club.
    /// </summary>
    public string Club1Id
    {
      get { return CombineId("club", MapToString("club_1_db", string.Empty), MapToUInt("club_1_id", 0u)); }
    }

    /// <summary>
    /// Gets the name of the first club.
    /// </summary>
    public string Club1Name
    {
      get { return MapToString("club_1_name", string.Empty); }
    }

    /// <summary>
    /// Gets the id of the second club.
    /// </summary>
    public string Club2Id
    {
            get
            {
                // Club 2 of a licensed match is addressed under the "licenced_club" type instead
                // of "club"; club 1 never is.
                return CombineId(IsLicensed ? "licenced_club" : "club",
                    MapToString("club_2_db", string.Empty),
                    MapToUInt("club_2_id", 0u));
            }
        }

    /// <summary>
    /// Gets the name of the second club.
    /// </summary>
    public string Club2Name
    {
      get { return MapToString("club_2_name", string.Empty); }
    }

    /// <summary>
    /// Gets the division of the associated league.
    /// </summary>
    public int Division
    {
      get { return MapToInt("division", 0); }
    }

    /// <summary>
    /// Gets the GMT time stamp of the matches kickoff.
    /// </summary>
    public DateTime KickoffStamp
    {
            // A missing "gmt_time" gives timestamp 0.
            get { return GameConversion.UnixTimestampToDateTime(MapToUInt("gmt_time", 0u), false); }
    }

    /// <summary>
    /// Gets the layer of the match.
    /// </summary>
    public int Layer
    {
      get { return MapToInt("layer", 0); }
    }

    /// <summary>
    /// Gets the id of the match's league.
    /// </summary>
    public string LeagueId
    {
      // The league id is always built from club 1's database.
      get { return CombineId("league", MapToString("club_1_db", string.Empty), MapToUInt("league_id", 0u)); }
    }

    /// <summary>
    /// Gets the number of the match.
    /// </summary>
    public int Number
    {
      get { return MapToInt("number", 0); }
    }

    /// <summary>
    /// Gets the quadrant strengths ratio VO.
    /// </summary>
    public QuadrantStrengthsRatioVo QuadrandStrengths
    {
      get { return GetQuadrantStrengths(); }
      set { SetQuadrantStrengths(value); }
    }

    /// <summary>
    /// Gets the match result VO.
    /// </summary>
    public MatchResultVo Result
    {
      get { return GetMatchResult(); }
      set { SetMatchResult(value); }
    }

    /// <summary>
    /// Gets the season the match belongs to as integer.
    /// </summary>
    public int Season
    {
      get { return MapToInt("season", 0); }
    }

    /// <summary>
    /// Gets the 'stats' info VO.
    /// </summary>
    public MatchStatsVo Stats
    {
      get { return GetMatchStats(); }
      set { SetMatchStats(value); }
    }

    /// <summary>
    /// Indicates if the match is a bye match.
    /// </summary>
    public bool IsBye
    {
      get { return MapToBool("v_is_bye", false); }
    }

    /// <summary>
    /// Indicates if the match has been played.
    /// </summary>
    public bool IsPlayed
    {
      get { return MapToBool("played", false); }
    }

    /// <summary>
    /// Indicates whether the match is currently running.
    /// </summary>
    /// <param name="time">The current game time.</param>
    /// <returns><c>true</c> if is the match is currently running, <c>false</c> otherwise.</returns>
    public bool IsRunning(GameTime time)
    {
      switch (MatchType)
      {
        case MatchType.United1On1:
        case MatchType.United1On1Adhoc:
        case MatchType.United1On1Tutorial:
          // One-on-one match types count as running only from kickoff itself. Other types count
          // from MinutesPreKickoff (5) minutes before kickoff. Once the match is played, only the
          // "v_is_running" flag can still report it as running.
          return MapToBool("v_is_running", false) || (!IsPlayed && (time.GetTime(false).Subtract(KickoffStamp) >= new TimeSpan(0, 0, 0)));
        default:
          return MapToBool("v_is_running", false) || (!IsPlayed && (time.GetTime(false).Subtract(KickoffStamp) >= new TimeSpan(0, -MinutesPreKickoff, 0)));
      }
      
    }

    /// <summary>
    /// Indicates whether the formation of the given team is made.
    /// </summary>
    /// <param name="clubId">Id of the club to check the formation status of.</param>
    /// <returns><c>true</c> if formation of the given team is made, <c>false</c> otherwise.</returns>
    public bool IsFormationMade(string clubId)
    {
      // Any id other than Club1Id, including an unknown one, is checked against club 2's
      // formation.
      int formationBaseId = MapToInt(Club1Id == clubId ? "formation_base_id1" : "formation_base_id2", 0);
      return formationBaseId > 0;
    }
    #endregion

    #region Internal functions

    /// <summary>
    /// Converts model internal match result to respective VO.
    /// </summary>
    /// <returns>Match result VO.</returns>
    private MatchResultVo GetMatchResult()
    {
      MatchResultVo result = new MatchResultVo();
      // A valid result needs at least three characters with a colon after the first one, e.g.
      // "2:1". Otherwise a default VO is returned, so unplayed matches read as a blank result. A
      // missing "result" key throws.
      if (this["result"].ToString().Length >= 3 && this["result"].ToString().IndexOf(':') > 0)
      {
        int[] res = SplitResult(this["result"].ToString());
        result.Goals1 = res[0];
        result.Goals2 = res[1];
        // Unknown result types leave both flags at the VO's defaults.
        switch (Convert.ToString(this["result_type"]))
        {
          case "regular":
            result.AfterOvertime = false;
            result.AfterPenaltyShooting = false;
            break;
          case "overtime":
            result.AfterOvertime = true;
            result.AfterPenaltyShooting = false;
            break;
          case "penalty":
            result.AfterOvertime = false;
            result.AfterPenaltyShooting = true;
            break;
        }
      }
      return result;
    }

    /// <summary>
    /// Converts match result VO to model internal format.
    /// </summary>
    /// <param name="vo">Match result VO.</param>
    private void SetMatchResult(MatchResultVo vo)
    {
      // Only the score is written back. Overtime and penalty flags are not stored, so
      // "result_type" stays unchanged.
      Precondition.Check(vo.Goals1 >= 0 && vo.Goals2 >= 0, "invalid result in VO");
      this["result"] = string.Format("{0}:{1}", vo.Goals1, vo.Goals2);
    }

    /// <summary>
    /// Splits the result string.
    /// </summary>
    /// <param name="result">Result as string type. Similar to "xx:zz"</param>
    /// <returns>Integer list with splitted result values.</returns>
    private int[] SplitResult(string result)
    {
      int divider = result.IndexOf(':');
      // The colon must follow at least one digit, e.g. "12:3" splits to {12, 3}. Non-numeric parts
      // make Convert throw.
      Assertion.Check(divider > 0, "invalid result value");

      int[] resultSplit = new int[2];
      resultSplit[0] = Convert.ToInt32(result.Substring(0, divider));
      resultSplit[1] = Convert.ToInt32(result.Substring(divider + 1, result.Length - (divider + 1)));

      // Each side must lie in 0 to 999.
      Postcondition.Check(resultSplit[0] >= 0 && resultSplit[0] <= 999 &&
        resultSplit[1] >= 0 && resultSplit[1] <= 999, "invalid result after splitting");
      return resultSplit;
    }

    /// <summary>
    /// Converts model internal match stats info to VO.
    /// </summary>
    /// <returns>Match stats VO.</returns>
    public MatchStatsVo GetMatchStats()
    {
      // Every stat key must be present; a missing key throws.
      MatchStatsVo v = new MatchStatsVo();
        {
        v.Corners1 = Convert.ToInt32(this["stat_corner_1"]);
        v.Corners2 = Convert.ToInt32(this["stat_corner_2"]);
        v.Fouls1 = Convert.ToInt32(this["stat_fouls_1"]);
        v.Fouls2 = Convert.ToInt32(this["stat_fouls_2"]);
        v.Freekicks1 = Convert.ToInt32(this["stat_freekick_1"]);
        v.Freekicks2 = Convert.ToInt32(this["stat_freekick_2"]);
        v.HomeAdvantage = Convert.ToInt32(this["stat_ha"]);
        v.Offside1 = Convert.ToInt32(this["stat_offside_1"]);
        v.Offside2 = Convert.ToInt32(this["stat_offside_2"]);
        v.PassesSuccessRatio1 = Convert.ToInt32(this["stat_pass_1"]);
        v.PassesSuccessRatio2 = Convert.ToInt32(this["stat_pass_2"]);
        v.Penalties1 = Convert.ToInt32(this["stat_penalty_1"]);
        v.Penalties2 = Convert.ToInt32(this["stat_penalty_2"]);
        v.Possession = Convert.ToInt32(this["stat_posession"]);
        v.Shots1 = Convert.ToInt32(this["stat_shots_1"]);
        v.Shots2 = Convert.ToInt32(this["stat_shots_2"]);
        v.TacklesSuccessRatio1 = Convert.ToInt32(this["stat_tack_1"]);
        v.TacklesSuccessRatio2 = Convert.ToInt32(this["stat_tack_2"]);
      };
      return v;
    }

    /// <summary>
    /// Converts model internal match stats info from VO.
    /// </summary>
    /// <param name="vo">Match stats VO.</param>
    private void SetMatchStats(MatchStatsVo vo)
    {
      this["stat_shots_1"] = vo.Shots1;
      this["stat_shots_2"] = vo.Shots2;
      this["stat_pass_1"] = vo.PassesSuccessRatio1;
      this["stat_pass_2"] = vo.PassesSuccessRatio2;
      this["stat_tack_1"] = vo.TacklesSuccessRatio1;
      this["stat_tack_2"] = vo.TacklesSuccessRatio2;
      this["stat_corner_1"] = vo.Corners1;
      this["stat_corner_2"] = vo.Corners2;
      this["stat_fouls_1"] = vo.Fouls1;
      this["stat_fouls_2"] = vo.Fouls2;
      this["stat_penalty_1"] = vo.Penalties1;
      this["stat_penalty_2"] = vo.Penalties2;
      this["stat_freekick_1"] = vo.Freekicks1;
      this["stat_freekick_2"] = vo.Freekicks2;
      this["stat_offside_1"] = vo.Offside1;
      this["stat_offside_2"] = vo.Offside2;
      this["stat_posession"] = vo.Possession;
      this["stat_ha"] = vo.HomeAdvantage;
    }

    /// <summary>
    /// Converts model internal quadrant strengths ratio info to VO.
    /// </summary>
    /// <returns>Quadrant strengths ratio VO.</returns>

    private QuadrantStrengthsRatioVo GetQuadrantStrengths()
    {
      QuadrantStrengthsRatioVo vo = new QuadrantStrengthsRatioVo();
      // Quadrants are read into indices 1 to 9, and each value is floored, e.g. 33.7 becomes 33.
      vo.Q[1] = (float)Math.Floor(Convert.ToDouble(this["spqr_1"]));
      vo.Q[2] = (float)Math.Floor(Convert.ToDouble(this["spqr_2"]));
      vo.Q[3] = (float)Math.Floor(Convert.ToDouble(this["spqr_3"]));
      vo.Q[4] = (float)Math.Floor(Convert.ToDouble(this["spqr_4"]));
      vo.Q[5] = (float)Math.Floor(Convert.ToDouble(this["spqr_5"]));
      vo.Q[6] = (float)Math.Floor(Convert.ToDouble(this["spqr_6"]));
      vo.Q[7] = (float)Math.Floor(Convert.ToDouble(this["spqr_7"]));
      vo.Q[8] = (float)Math.Floor(Convert.ToDouble(this["spqr_8"]));
      vo.Q[9] = (float)Math.Floor(Convert.ToDouble(this["spqr_9"]));
      return vo;
    }

    /// <summary>
    /// Converts model internal quadrant strengths ratio info from VO.
    /// </summary>
    /// <param name="vo">Quadrant strengths ratio VO.</param>
    private void SetQuadrantStrengths(QuadrantStrengthsRatioVo vo)
    {
      // Values are written back unfloored.
      this["spqr_1"] = vo.Q[1];
      this["spqr_2"] = vo.Q[2];
      this["spqr_3"] = vo.Q[3];
      this["spqr_4"] = vo.Q[4];
      this["spqr_5"] = vo.Q[5];
      this["spqr_6"] = vo.Q[6];
      this["spqr_7"] = vo.Q[7];
      this["spqr_8"] = vo.Q[8];
      this["spqr_9"] = vo.Q[9];
    }

    /// <summary>
    /// Converts model internal United info to VO.
    /// </summary>
    /// <returns>United VO.</returns>
    private MatchUnitedVo GetUnitedInfo()
    {
      MatchUnitedVo v = new MatchUnitedVo();

      if (ContainsKey("v_legs"))
      {
        v.NumLegs = Convert.ToInt32(this["v_legs"]);
      }

      if (ContainsKey("v_leg"))
      {
        v.Leg = Convert.ToInt32(this["v_leg"]);
      }

      if (ContainsKey("v_result_1"))
      {
        v.Result1 = new MatchResultVo();
        // The string is split twice, once per side, with the same result.
        v.Result1.Goals1 = SplitResult(this["v_result_1"].ToString()).ElementAt(0);
        v.Result1.Goals2 = SplitResult(this["v_result_1"].ToString()).ElementAt(1);
      }

      if (ContainsKey("v_result_2"))
      {
        v.Result2 = new MatchResultVo();
        v.Result2.Goals1 = SplitResult(this["v_result_2"].ToString()).ElementAt(0);
        v.Result2.Goals2 = SplitResult(this["v_result_2"].ToString()).ElementAt(1);
      }

      if (ContainsKey("v_winner"))
      {
        // "v_winner" holds a bare row id and is matched as a string against each club's row id.
        // The combined id is then built with the "club" type and that club's own database.
        if (this["club_1_id"].ToString() == this["v_winner"].ToString())
        {
            v.ClubIdWinner = CombineId("club", this["club_1_db"].ToString(),
                Convert.ToUInt32(this["club_1_id"]));
        }
        else 
        {
          if (this["club_2_id"].ToString() == this["v_winner"].ToString())
          {
                v.ClubIdWinner = CombineId("club", this["club_2_db"].ToString(),
                    Convert.ToUInt32(this["club_2_id"]));
          }
          else
          {
            // A winner that matches neither club is treated as corrupt data, not as no winner.
            throw new EntityException("invalid id in 'v_winner'");
          }
        }
      }

      if (ContainsKey("v_match_1_id"))
      {
        v.MatchId1 = this["v_match_1_id"].ToString();
      }

      if (ContainsKey("v_match_2_id"))
      {
        v.MatchId2 = this["v_match_2_id"].ToString();
      }

      if (ContainsKey("v_gmt_time_1"))
      {
        v.KickoffStamp1 = GameConversion.UnixTimestampToDateTime(Convert.ToUInt32(this["v_gmt_time_1"]), false);
      }

      if (ContainsKey("v_gmt_time_2"))
      {
        v.KickoffStamp2 = GameConversion.UnixTimestampToDateTime(Convert.ToUInt32(this["v_gmt_time_2"]), false);
      }

      return v;
    }

    /// <summary>
    /// Converts model internal United info from VO.
    /// </summary>
    /// <param name="vo">United VO.</param>
    private void SetUnitedInfo(MatchUnitedVo vo)
    {
      // Zero or negative counts are skipped, so existing keys are kept rather than cleared.
      if (vo.NumLegs > 0)
      {
        this["v_legs"] = vo.NumLegs;
      }

      if (vo.Leg > 0)
      {
        this["v_leg"] = vo.Leg;
      }

      if (vo.Result1 != null)
      {
        this["v_result_1"] = string.Format("{0}:{1}", vo.Result1.Goals1, vo.Result1.Goals2);
      }

      if (vo.Result2 != null)
      {
        this["v_result_2"] = string.Format("{0}:{1}", vo.Result2.Goals1, vo.Result2.Goals2);
      }

      if (vo.ClubIdWinner.Length > 0)
      {
        // Only the row part of the combined id is stored, mirroring how GetUnitedInfo reads it
        // back.
        this["v_winner"] = ExtractShardId(vo.ClubIdWinner);
      }

      if (vo.MatchId1.Length > 0)
      {
        this["v_match_1_id"] = vo.MatchId1;
      }

      if (vo.MatchId2.Length > 0)
      {
        this["v_match_2_id"] = vo.MatchId2;
      }

      // Kickoff stamps are always written, even when left at the VO default.
      this["v_gmt_time_1"] = GameConversion.DateTimeToUnixTimestamp(vo.KickoffStamp1);
      this["v_gmt_time_2"] = GameConversion.DateTimeToUnixTimestamp(vo.KickoffStamp2);
    }

    /// <summary>
    /// Converts model internal tree info to VO.
    /// </summary>
    /// <returns>Tree VO.</returns>
    private MatchTreeVo GetTreeInfo()
    {
      // Reads the same leg, result, winner and kickoff keys as GetUnitedInfo, plus round, group
      // and knockout round.
      MatchTreeVo v = new MatchTreeVo();

      if (ContainsKey("v_round"))
      {
        v.Round = Convert.ToInt32(this["v_round"]);
      }

      if (ContainsKey("v_group"))
      {
        v.Group = Convert.ToInt32(this["v_group"]);
      }

      if (ContainsKey("v_ko_round"))
      {
        v.RoundKO = Convert.ToInt32(this["v_ko_round"]);
      }

      if (ContainsKey("v_legs"))
      {
        v.NumLegs = Convert.ToInt32(this["v_legs"]);
      }

      if (ContainsKey("v_leg"))
      {
        v.Leg = Convert.ToInt32(this["v_leg"]);
      }

      if (ContainsKey("v_result_1"))
      {
        v.Result1 = new MatchResultVo();
        v.Result1.Goals1 = SplitResult(this["v_result_1"].ToString()).ElementAt(0);
        v.Result1.Goals2 = SplitResult(this["v_result_1"].ToString()).ElementAt(1);
      }

      if (ContainsKey("v_result_2"))
      {
        v.Result2 = new MatchResultVo();
        v.Result2.Goals1 = SplitResult(this["v_result_2"].ToString()).ElementAt(0);
        v.Result2.Goals2 = SplitResult(this["v_result_2"].ToString()).ElementAt(1);
      }

      if (ContainsKey("v_winner"))
      {
        if (this["club_1_id"].ToString() == this["v_winner"].ToString())
        {
              v.ClubIdWinner = CombineId("club", this["club_1_db"].ToString(),
                  Convert.ToUInt32(this["club_1_id"]));
          }
        else
        {
          if (this["club_2_id"].ToString() == this["v_winner"].ToString())
          {
              v.ClubIdWinner = CombineId("club", this["club_2_db"].ToString(),
                  Convert.ToUInt32(this["club_2_id"]));
          }
          else
          {
            throw new EntityException("invalid id in 'v_winner'");
          }
        }
      }

      if (ContainsKey("v_match_1_id"))
      {
        v.MatchId1 = this["v_match_1_id"].ToString();
      }

      if (ContainsKey("v_match_2_id"))
      {
        v.MatchId2 = this["v_match_2_id"].ToString();
      }

      if (ContainsKey("v_gmt_time_1"))
      {
        v.KickoffStamp1 = GameConversion.UnixTimestampToDateTime(Convert.ToUInt32(this["v_gmt_time_1"]), false);
      }

      if (ContainsKey("v_gmt_time_2"))
      {
        v.KickoffStamp2 = GameConversion.UnixTimestampToDateTime(Convert.ToUInt32(this["v_gmt_time_2"]), false);
      }

      return v;
    }
    /// <summary>
    /// Converts model internal tree info from VO.
    /// </summary>
    /// <param name="vo">Tree VO.</param>
    private void SetTreeInfo(MatchTreeVo vo)
    {
      // Zero values are not written, so a round, group or leg of 0 cannot be stored.
      if (vo.Round > 0)
      {
        this["v_round"] = vo.Round;
      }

      if (vo.Group > 0)
      {
        this["v_group"] = vo.Group;
      }

      if (vo.RoundKO > 0)
      {
        this["v_ko_round"] = vo.RoundKO;
      }

      if (vo.NumLegs > 0)
      {
        this["v_legs"] = vo.NumLegs;
      }

      if (vo.Leg > 0)
      {
        this["v_leg"] = vo.Leg;
      }

      if (vo.Result1 != null)
      {
        this["v_result_1"] = string.Format("{0}:{1}", vo.Result1.Goals1, vo.Result1.Goals2);
      }

      if (vo.Result2 != null)
      {
        this["v_result_2"] = string.Format("{0}:{1}", vo.Result2.Goals1, vo.Result2.Goals2);
      }

      if (vo.ClubIdWinner.Length > 0)
      {
        this["v_winner"] = ExtractShardId(vo.ClubIdWinner);
      }

      if (vo.MatchId1.Length > 0)
      {
        this["v_match_1_id"] = vo.MatchId1;
      }

      if (vo.MatchId2.Length > 0)
      {
        this["v_match_2_id"] = vo.MatchId2;
      }

      this["v_gmt_time_1"] = GameConversion.DateTimeToUnixTimestamp(vo.KickoffStamp1);
      this["v_gmt_time_2"] = GameConversion.DateTimeToUnixTimestamp(vo.KickoffStamp2);
    }

    #endregion

    /// <summary>
    /// Home means club 1 and away means club 2. A type id below 1, or a missing one, is raised to
    /// 1.
    /// </summary>
    public StandardAvatarVo GetStandardAvatar(bool forHomeTeam = true)
    {
      return new StandardAvatarVo()
      {
        IsActive = forHomeTeam
          ? MapToInt("v_standard_logo_active_club1", 0) == 1
          : MapToInt("v_standard_logo_active_club2", 0) == 1,
        Color1 = forHomeTeam
          ? MapToInt("v_standard_logo_color1_club1", 0)
          : MapToInt("v_standard_logo_color1_club2", 0),
        Color2 = forHomeTeam
          ? MapToInt("v_standard_logo_color2_club1", 0)
          : MapToInt("v_standard_logo_color2_club2", 0),
        Type = forHomeTeam
          ? Math.Max(MapToInt("v_standard_logo_type_id_club1", 0), 1)
          : Math.Max(MapToInt("v_standard_logo_type_id_club2", 0), 1)
      };
    }

    public string GetJerseySpriteName(string jerseyUrl)
    {
      // "advanced" in the url selects the "jersey_a" background, otherwise "jersey_s". The first
      // single digit found picks the variant, defaulting to 1, e.g. ".../advanced_3.png" gives
      // "jersey_a3_pattern".
      string bgstring = jerseyUrl.Contains("advanced") ? "jersey_a" : "jersey_s";
      Regex regex = new Regex("[0-9]");
      Match match = regex.Match(jerseyUrl);
      string varstring = match.Success ? match.ToString() : "1";
      return string.Format("{0}{1}_pattern", bgstring, varstring);
    }
  }
}
