using System.Collections.Generic;

namespace ELVABEX.MVCS.Model
{
  /// <summary>
  /// Match report model facade for views.
  /// </summary>
  public class MatchReportAggregate : Aggregate
  {
    #region Constants
    public const string TypeName = "MatchReportAggregate";
    #endregion

    #region Members
    private readonly List<IClubEntity> _clubs;
    private readonly List<FormationEntity> _formations;
    private readonly MatchEntity _match;
    private readonly List<KeyEventEntity> _keyEvents;
    private readonly TeamAggregate _teamHome;
    private readonly TeamAggregate _teamAway;
    #endregion

    /// <summary>
    /// Initializes a new instance of the <see cref="MatchReportAggregate"/> class.
    /// </summary>
    /// <param name="match">The match.</param>
    /// <param name="clubs">The clubs.</param>
    /// <param name="formations">The formations.</param>
    /// <param name="keyEvents">The key events.</param>
    /// <param name="players">All players.</param>
    public MatchReportAggregate(MatchEntity match, List<IClubEntity> clubs, List<FormationEntity> formations, List<KeyEventEntity> keyEvents, List<BasePlayerEntity> players) : base(TypeName)
    {
      // Checks the id set by the base constructor before any field is assigned.
      Postcondition.Check(Id.Length > 0, new ModelInvalidKeyException());
      _match = match;
      _clubs = clubs;
      _formations = formations;
      _keyEvents = keyEvents;

      List<BasePlayerEntity> homeTeam = new List<BasePlayerEntity>();
      List<BasePlayerEntity> awayTeam = new List<BasePlayerEntity>();

      // Players are split by exact club id match; players of neither club are dropped.
      foreach (BasePlayerEntity p in players)
      {
        if (p.ClubId == _match.Club1Id)
        {
          homeTeam.Add(p);
        }
        else if (p.ClubId == _match.Club2Id)
        {
          awayTeam.Add(p);
        }
      }

      // Both teams are built once here, so later changes to the player list are not reflected.
      _teamHome = new TeamAggregate(_match.Club1Id, homeTeam.ToArray());
      _teamAway = new TeamAggregate(_match.Club2Id, awayTeam.ToArray());
    }

    #region Properties

    /// <summary>
    /// Gets the clubs.
    /// </summary>
    /// <value>The clubs.</value>
    public List<IClubEntity> Clubs
    {
      get { return _clubs; }
    }

    /// <summary>
    /// Gets the match.
    /// </summary>
    /// <value>The match.</value>
    public MatchEntity Match
    {
      get { return _match; }
    }

    /// <summary>
    /// Gets the team home.
    /// </summary>
    /// <value>The team home.</value>
    public TeamAggregate TeamHome
    {
      get { return _teamHome; }
    }

    /// <summary>
    /// Gets the team away.
    /// </summary>
    /// <value>The team away.</value>
    public TeamAggregate TeamAway
    {
      get { return _teamAway; }
    }

    #endregion

    #region Methods

      public FormationEntity GetFormationAway() {
          // Formations arrive in no fixed order. The first one is taken if its row id matches club
          // 2, otherwise the second is assumed to be club 2's without checking it. Row ids are
          // compared so the type prefix, e.g. "licenced_club", does not matter.
          if (_formations.Count > 0 && Entity.ExtractRowId(Match.Club2Id) == Entity.ExtractRowId(_formations[0].ClubId)) {
              return _formations[0];
          }
          else if (_formations.Count > 1) {
              return _formations[1];
          }
          else {
              return null;
          }
      }

      public FormationEntity GetFormationHome() {
          // Mirrors GetFormationAway for club 1. With a single non-matching formation, both
          // methods return null.
          if (_formations.Count > 0 && Entity.ExtractRowId(Match.Club1Id) == Entity.ExtractRowId(_formations[0].ClubId))
          {
              return _formations[0];
          }
          else if (_formations.Count > 1)
          {
              return _formations[1];
          }
          else
          {
              return null;
          }
      }

      public KeyEventEntity[] GetKeyEvents()
    {
      // Returns a copy, so callers cannot change the stored list.
      return _keyEvents.ToArray();
    }

    #endregion
  }
}
