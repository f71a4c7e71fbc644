/*
 * Wraps a club's upcoming matches as one aggregate, keyed by the type name and club id.
 */
using System.Collections.Generic;

namespace ELVABEX.MVCS.Model
{
    /// <summary>
    /// A club's upcoming matches.
    /// </summary>
    public class MatchesUpcomingAggregate : Aggregate
    {
        public const string TypeName = "v_matches_upcoming";

        public MatchesUpcomingAggregate(string clubId, List<MatchEntity> matches) : base(TypeName)
        {
            Matches = matches;
            // Gives one aggregate per club, because the id ends with clubId.
            Id = TypeName + IdSeparator + clubId;
        }

        public List<MatchEntity> Matches { get; private set; }
    }
}
