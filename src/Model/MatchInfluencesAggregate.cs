/*
 * Holds per-match influence values as float arrays, under the aggregate type name
 * "v_match_influence". The constructor stores the given arrays and dictionary exactly as passed,
 * and each getter returns that same reference. Any change a caller makes to an element therefore
 * shows up in every later read.
 */
using System.Collections.Generic;

namespace ELVABEX.MVCS.Model
{
  public class MatchInfluencesAggregate : Aggregate
  {
    public const string TypeName = "v_match_influence";

    #region Members
    private readonly float[] _coachInfluence;
    private readonly float[] _engagementInfluence;
    private readonly float[] _zoneMarkingInfluence;
    private readonly float[] _manMarkingInfluence;
    private readonly Dictionary<string, float[]> _tacticInfluence;
    #endregion

    public MatchInfluencesAggregate(float[] coachInfluence, float[] engagementInfluence, float[] zoneMarkingInfluence, float[] manMarkingInfluence, Dictionary<string, float[]> tacticInfluence) : base(TypeName)
    {
      _coachInfluence = coachInfluence;
      _engagementInfluence = engagementInfluence;
      _zoneMarkingInfluence = zoneMarkingInfluence;
      _manMarkingInfluence = manMarkingInfluence;
      _tacticInfluence = tacticInfluence;
    }

    public float[] CoachInfluence
    {
      get { return _coachInfluence; }
    }

    public float[] EngagementInfluence
    {
      get { return _engagementInfluence; }
    }

    public float[] ZoneMarkingInfluence
    {
      get { return _zoneMarkingInfluence; }
    }

    public float[] ManMarkingInfluence
    {
      get { return _manMarkingInfluence; }
    }

    /// <summary>
    /// Looks the tactic up by its exact key. A tactic that is not in the dictionary makes the
    /// indexer throw KeyNotFoundException rather than return null.
    /// </summary>
    public float[] TacticInfluence(string tactic)
    {
      return _tacticInfluence[tactic];
    }
  }
}
