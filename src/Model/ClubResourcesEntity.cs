/*
 * Exposes a club's resource values. Money, premium end, stars and matchpoints come from top-level
 * keys through the base MapTo helpers. The four career figures are read from a nested "career"
 * dictionary and fall back to -1 when that entry is not a Dictionary<string, object>. The
 * constructor requires a non-empty Id.
 */
using System;
using System.Collections.Generic;

namespace ELVABEX.MVCS.Model
{
  public class ClubResourcesEntity : Entity
  {
    public const string TypeName = "v_club_resources";

    public ClubResourcesEntity(IDictionary<string, object> dict) : base(TypeName, dict)
    {
      Postcondition.Check(Id.Length > 0, new ModelInvalidKeyException());
    }

    public int CareerLevel
    {
      get
      {
        // The as cast gives null when the career value is not exactly a Dictionary<string,
        // object>, and the getter then returns -1; the other three career getters follow the same
        // path. Inside a present dictionary, a missing key such as "level" throws
        // KeyNotFoundException, while a null value converts to 0.
        var career = this["career"] as Dictionary<string, object>;
        if (career == null)
        {
          return -1;
        }

        return Convert.ToInt32(career["level"]);
      }
    }

    public int CareerPointsCurrent
    {
      get
      {
        var career = this["career"] as Dictionary<string, object>;
        if (career == null)
        {
          return -1;
        }

        return Convert.ToInt32(career["points_current"]);
      }
    }

    public int CareerPointsNeeded
    {
      get
      {
        var career = this["career"] as Dictionary<string, object>;
        if (career == null)
        {
          return -1;
        }

        return Convert.ToInt32(career["points_needed"]);
      }
    }

    public int CareerPointsTotal
    {
      get
      {
        var career = this["career"] as Dictionary<string, object>;
        if (career == null)
        {
          return -1;
        }

        return Convert.ToInt32(career["points_total"]);
      }
    }

    public int Money
    {
      get { return MapToInt("money", 0); }
    }

    public DateTime PremiumUntil
    {
      get { return MapToDateTime("premiumDuration", default(DateTime)); }
    }

    public int Stars
    {
      get { return MapToInt("stars", 0); }
    }

    public int Matchpoints
    {
      get { return MapToInt("matchpoints", 0); }
    }
  }
}
