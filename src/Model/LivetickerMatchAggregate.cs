/*
 * Bundles a match with its clubs, formations and team aggregates. Each array is stored as given
 * and indexed home 0, away 1, so each needs at least two entries. The constructor checks that Id,
 * which it never assigns itself, is non-empty before storing anything, and it reports failure with
 * a ModelInvalidKeyException.
 */
namespace ELVABEX.MVCS.Model
{
	public class LivetickerMatchAggregate : Aggregate
	{
		public const string TypeName = "v_liveticker_match";
		private readonly IClubEntity[] _clubs;
		private readonly FormationEntity[] _formations;
		private readonly MatchEntity _match;
		private readonly TeamAggregate[] _teams;

		public LivetickerMatchAggregate(MatchEntity match, IClubEntity[] clubs, FormationEntity[] formations, TeamAggregate[] teams)
			: base(TypeName)
		{
			Postcondition.Check(Id.Length > 0, new ModelInvalidKeyException());
			_match = match;
			_clubs = clubs;
			_formations = formations;
			_teams = teams;
		}

		// Home 0, Away 1
		public IClubEntity ClubAway
		{
			get { return _clubs[1]; }
		}

		public IClubEntity ClubHome
		{
			get { return _clubs[0]; }
		}

		public MatchEntity Match
		{
			get { return _match; }
		}

		public TeamAggregate AwayTeam
		{
			get { return _teams[1]; }
		}

		public TeamAggregate HomeTeam
		{
			get { return _teams[0]; }
		}

		public FormationEntity FormationAway
		{
			get { return _formations[1]; }
		}

		public FormationEntity FormationHome
		{
			get { return _formations[0]; }
		}
	}
}
