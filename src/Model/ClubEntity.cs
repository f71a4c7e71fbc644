/*
 * Exposes a club record, held as a string-keyed dictionary by the Entity base class, as typed
 * read-only properties. Each property looks up one key through the base MapTo helpers on every
 * get, with a fallback of 0, false, an empty string or default(DateTime), and nothing is cached.
 * Both constructors pass the dictionary and a type name to the base and then require a non-empty
 * Id; the public one fixes the type to "club". Only Avatar, GetJerseySpriteName and
 * GetStandardAvatar reshape a stored value instead of passing it through, and Avatar is the only
 * member whose result depends on Type.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;

namespace ELVABEX.MVCS.Model
{
  /// <summary>
  /// Nothing in this class writes to the dictionary, so every value reflects whatever the base
  /// entity holds at the moment it is read.
  /// </summary>
  public class ClubEntity : Entity, IClubEntity
  {
    /// <summary>
    /// Type name that the public constructor passes to the base; records stored under another type
    /// go through the protected constructor instead.
    /// </summary>
    public const string TypeName = "club";

    public ClubEntity(IDictionary<string, object> dictParams) : base(TypeName, dictParams)
    {
      // Once the base constructor has run, a club with an empty Id is rejected by passing a
      // ModelInvalidKeyException to Postcondition.Check.
      Postcondition.Check(Id.Length > 0, new ModelInvalidKeyException());
    }

    /// <summary>
    /// For clubs stored under another type, such as "licenced_club".
    /// </summary>
    protected ClubEntity(string typeName, IDictionary<string, object> dictParams) : base(typeName, dictParams)
    {
      // Same non-empty Id rule for subtypes, so choosing another type name does not skip the
      // check.
      Postcondition.Check(Id.Length > 0, new ModelInvalidKeyException());
    }

    public string AccountId
    {
      // Resolved through the base foreign-id helper, which is given the "account" type and the
      // "account_id" key, with an empty string as the fallback.
      get { return MapToForeignId("account", "account_id", string.Empty); }
    }

    public int ArenaBuildComfort
    {
      get { return MapToInt("arena_level", 0); }
    }

    public int ArenaBuildCondition
    {
      get { return MapToInt("arena_level", 0); }
    }

    public DateTime ArenaBuildFinish
    {
      // The fallback is default(DateTime), which is DateTime.MinValue, so an unset finish reads as
      // that value and not as null.
      get { return MapToDateTime("arena_build_finish", default(DateTime)); }
    }

    public int ArenaBuildLevel
    {
      get { return MapToInt("arena_level", 0); }
    }

    public int ArenaBuildSeating
    {
      get { return MapToInt("arena_level", 0); }
    }

    public int ArenaComfort
    {
      get { return MapToInt("arena_comfort", 0); }
    }

    public double ArenaCondition
    {
      // Read through MapToFloat and returned as a double, unlike the integer arena fields around
      // it.
      get { return MapToFloat("arena_condition", 0); }
    }

    public string ArenaHash
    {
      // Keys with a v_ prefix, like this one, are read exactly like plain keys; this class gives
      // the prefix no special handling.
      get { return MapToString("v_arena_picture_hash", string.Empty); }
    }

    public int ArenaLevel
    {
      get { return MapToInt("arena_level", 0); }
    }

    public string ArenaName
    {
      get { return MapToString("arena_name", string.Empty); }
    }

    public int ArenaSeating
    {
      get { return MapToInt("arena_seating", 0); }
    }

    public string ArenaThemeName
    {
      get { return MapToString("v_current_arena_theme_name", string.Empty); }
    }

    public int ArenaTicketpriceCup
    {
      get { return MapToInt("arena_ticketprice_cup", 0); }
    }

    public int ArenaTicketpriceFriendly
    {
      get { return MapToInt("arena_ticketprice_friendly", 0); }
    }

    public int ArenaTicketpriceIm
    {
      get { return MapToInt("arena_ticketprice_im", 0); }
    }

    public int ArenaTicketpriceLeague
    {
      get { return MapToInt("arena_ticketprice_league", 0); }
    }

    public int ArenaVisitorsAvg
    {
      get { return MapToInt("arena_visitor_avg", 0); }
    }

    public int ArenaVisitorsMax
    {
      get { return MapToInt("arena_visitor_max", 0); }
    }

    public int ArenaVisitorsMin
    {
      get { return MapToInt("arena_visitor_min", 0); }
    }

    public bool AutoChallengeActivated
    {
      get { return MapToBool("auto_challenge", false); }
    }

    /// <summary>
    /// Value used for a club picture file name; an empty string means no custom avatar applies.
    /// </summary>
    public string Avatar
    {
      get
      {
        // Keeps the stored avatar only when it starts with "user_", or with "prem_" when Type is
        // "licenced_club". Any other value, including the empty fallback, becomes the empty
        // string. For example, "prem_7.jpg" survives on a licenced club but is dropped on a plain
        // "club".
        var avatar =
          MapToString("avatar", string.Empty).StartsWith("user_") ||
          (Type == "licenced_club" && MapToString("avatar", string.Empty).StartsWith("prem_"))
            ? MapToString("avatar", string.Empty)
            : string.Empty;
        // Only a kept avatar is rewritten. Path.GetFileNameWithoutExtension drops any directory
        // part and the extension, and ".png" is appended, so "user_12.jpg" becomes "user_12.png".
        if (avatar != string.Empty)
        {
          avatar = Path.GetFileNameWithoutExtension(avatar) + ".png";
        }

        return avatar;
      }
    }

    public DateTime BankruptStamp
    {
      get { return MapToDateTime("stamp_bankrupt", default(DateTime)); }
    }

    public int BoosterpacksNum
    {
      get { return MapToInt("v_num_boosterpack", 0); }
    }

    /// <summary>
    /// ClubResourcesEntity reports career figures too, from a nested dictionary and with -1 when
    /// that is absent; here each figure is a flat v_ key with a 0 fallback.
    /// </summary>
    public int CareerLevel
    {
      get { return MapToInt("v_career_level", 0); }
    }

    public int CareerPointsCurrent
    {
      get { return MapToInt("v_career_points_current", 0); }
    }

    public int CareerPointsNeeded
    {
      get { return MapToInt("v_career_points_needed", 0); }
    }

    public int CareerPointsTotal
    {
      get { return MapToInt("v_career_points_total", 0); }
    }

    public string Ccode
    {
      get { return MapToString("club_db", string.Empty); }
    }

    public int CupRoundsMax
    {
      get { return MapToInt("v_max_cup_rounds", 0); }
    }

    public int CurrentSeries
    {
      get { return MapToInt("act_series", 0); }
    }

    public int EloPoints
    {
      get { return MapToInt("elo_points", 0); }
    }

    public int EloRanking
    {
      get { return MapToInt("elo_ranking", 0); }
    }

    public int EloRankingCcode
    {
      get { return MapToInt("elo_ranking_ccode", 0); }
    }

    public string FanclubName
    {
      get { return MapToString("fanclub", string.Empty); }
    }

    public bool HasCupBye
    {
      get { return MapToBool("cup_bye", false); }
    }

    public bool IsChallenged
    {
      get { return MapToBool("challenged", false); }
    }

    public bool IsDummy
    {
      get { return MapToBool("is_dummy", false); }
    }

    public bool IsInCup
    {
      get { return MapToBool("in_cup", false); }
    }

    public bool IsNewCarreerLevel
    {
      get { return MapToBool("new_career_lvl", false); }
    }

    public bool IsParticipatingNationals
    {
      get { return MapToBool("national_participate", false); }
    }

    public int JerseyAwayColor1
    {
      get { return MapToInt("v_jersey_away_color1", 0); }
    }

    public int JerseyAwayColor2
    {
      get { return MapToInt("v_jersey_away_color2", 0); }
    }

    /// <summary>
    /// Passing this value, or JerseyHomeUrl, to GetJerseySpriteName yields the sprite name for that
    /// jersey.
    /// </summary>
    public string JerseyAwayUrl
    {
      get { return MapToString("v_jersey_away_pic_url", string.Empty); }
    }

    public int JerseyHomeColor1
    {
      get { return MapToInt("v_jersey_home_color1", 0); }
    }

    public int JerseyHomeColor2
    {
      get { return MapToInt("v_jersey_home_color2", 0); }
    }

    public string JerseyHomeUrl
    {
      get { return MapToString("v_jersey_home_pic_url", string.Empty); }
    }

    /// <summary>
    /// GetStandardAvatar reads the same v_logo_color1, v_logo_color2 and v_logo_type_id keys, but
    /// it raises the type to at least 1, which LogoTypeId does not.
    /// </summary>
    public int LogoColor1
    {
      get { return MapToInt("v_logo_color1", 0); }
    }

    public int LogoColor2
    {
      get { return MapToInt("v_logo_color2", 0); }
    }

    public int LogoTypeId
    {
      get { return MapToInt("v_logo_type_id", 0); }
    }

    public int MarketvaluePlayers
    {
      get { return MapToInt("mv_players", 0); }
    }

    public bool MastersAllowed
    {
      get { return MapToBool("v_masters_allowed", false); }
    }

    public int MaxLoan
    {
      get { return MapToInt("max_loan", 0); }
    }

    /// <summary>
    /// ConfigGameEntity has a max_squad_size of its own; this one is read from the club record.
    /// </summary>
    public int MaxSquadSize
    {
      get { return MapToInt("max_squad_size", 0); }
    }

    public int Money
    {
      get { return MapToInt("money", 0); }
    }

    public string Name
    {
      get { return MapToString("name", string.Empty); }
    }

    public int PmChallenge
    {
      get { return MapToInt("pm_challenge", 0); }
    }

    public int PmUnited
    {
      get { return MapToInt("pm_united", 0); }
    }

    public int PropCounterattack
    {
      get { return MapToInt("prop_counterattack", 0); }
    }

    public int PropDefence
    {
      get { return MapToInt("prop_defence", 0); }
    }

    public int PropDefPowerplay
    {
      get { return MapToInt("prop_def_powerplay", 0); }
    }

    public int PropKickAndRush
    {
      get { return MapToInt("prop_kicknrush", 0); }
    }

    public int PropManMarking
    {
      get { return MapToInt("prop_man_marking", 0); }
    }

    public int PropOffsideTrap
    {
      get { return MapToInt("prop_offside_trap", 0); }
    }

    public int PropOverWing
    {
      get { return MapToInt("prop_over_wing", 0); }
    }

    public int PropPowerplay
    {
      get { return MapToInt("prop_powerplay", 0); }
    }

    public int PropPressing
    {
      get { return MapToInt("prop_pressing", 0); }
    }

    public int PropStandards
    {
      get { return MapToInt("prop_standards", 0); }
    }

    public int PropZoneDefence
    {
      get { return MapToInt("prop_zone_defence", 0); }
    }

    public int RankingCcode
    {
      get { return MapToInt("ranking", 0); }
    }

    public int RankingInternational
    {
      get { return MapToInt("ranking_international", 0); }
    }

    public int Reputation
    {
      get { return MapToInt("reputation", 0); }
    }

    public bool ShowArenaThemes
    {
      get { return MapToBool("v_show_arena_themes", false); }
    }

    public int Spirit
    {
      get { return MapToInt("prop_spirit", 0); }
    }

    public string SponsorId
    {
      // Resolved like AccountId, through the foreign-id helper with the "sponsor" type and the
      // "sponsor_id" key.
      get { return MapToForeignId("sponsor", "sponsor_id", string.Empty); }
    }

    public string SponsorUrl
    {
      get { return MapToString("pic_sponsor_logo", string.Empty); }
    }

    public DateTime StartStamp
    {
      get { return MapToDateTime("start_stamp", default(DateTime)); }
    }

    public int Strength11
    {
      get { return MapToInt("strength11", 0); }
    }

    public int Strength15
    {
      get { return MapToInt("strength15", 0); }
    }

    public int Strength25
    {
      get { return MapToInt("strength25", 0); }
    }

    public int TopTeamChallengeWins
    {
      get { return MapToInt("v_ttc_counter", 0); }
    }

    public int TraningMatchId
    {
      get { return MapToInt("training_match", 0); }
    }

    public int UnitedPlayingsdays
    {
      get { return MapToInt("united_playingdays", 0); }
    }

    public int UnitedPoints
    {
      get { return MapToInt("united_points", 0); }
    }

    public int UnitedRanking
    {
      get { return MapToInt("united_ranking", 0); }
    }

    public int UnitedRankingCcode
    {
      get { return MapToInt("united_ranking_ccode", 0); }
    }

    public int UnitedsCreated
    {
      get { return MapToInt("created_uniteds", 0); }
    }

    public int UnitedTrophyProgress
    {
      get { return MapToInt("v_united_trophy", 0); }
    }

    public int WheelCounter
    {
      get { return MapToInt("wheel_counter", 0); }
    }

    public int YouthCosts
    {
      get { return MapToInt("youth_costs", 0); }
    }

    public int YouthNextUpdate
    {
      get { return MapToInt("youth_next_update", 0); }
    }

    public int YouthRecruited
    {
      get { return MapToInt("youth_recruited", 0); }
    }

    public int YouthScouted
    {
      get { return MapToInt("youth_scouted", 0); }
    }

    /// <summary>
    /// Requires a non-null URL, because Contains is called on it directly.
    /// </summary>
    public string GetJerseySpriteName(string jerseyUrl)
    {
      // Contains is case-sensitive, so only the exact lowercase "advanced" anywhere in the URL
      // selects jersey_a; everything else selects jersey_s.
      string type = jerseyUrl.Contains("advanced") ? "jersey_a" : "jersey_s";
      // The pattern matches a single character, so only the first digit anywhere in the URL
      // counts, host and path included. For example, "img/advanced_12.png" gives
      // "jersey_a1_pattern", and a URL with no digit falls back to pattern 1.
      var re = new Regex("[0-9]");
      Match mc = re.Match(jerseyUrl);
      string patternId = mc.Success ? mc.ToString() : "1";
      return string.Format("{0}{1}_pattern", type, patternId);
    }

    public StandardAvatarVo GetStandardAvatar()
    {
      // IsActive is true only when standard_logo_active is exactly 1. Math.Max turns the 0
      // fallback, or any lower type, into 1. Both colours pass through unchanged.
      return new StandardAvatarVo
      {
        IsActive = MapToInt("standard_logo_active", 0) == 1,
        Color1 = MapToInt("v_logo_color1", 0),
        Color2 = MapToInt("v_logo_color2", 0),
        Type = Math.Max(1, MapToInt("v_logo_type_id", 0))
      };
    }
  }
}
