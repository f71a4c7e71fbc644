/*
 * Holds one club's matches of one season in a list that enumeration reads directly, and builds the
 * aggregate's Id from the club id, the season and the youth flag. SortByGmtTime reorders that same
 * list in place.
 */
using System.Collections;
using System.Collections.Generic;

namespace ELVABEX.MVCS.Model
{
    /// <summary>
    /// A club's matches of one season, with or without its youth matches.
    /// </summary>
    public class MatchesAggregate : Aggregate, IEnumerable<IMatchEntity>
    {
        public const string TypeName = "v_matches";

        private readonly List<IMatchEntity> _matches;

        public MatchesAggregate(string clubId, int season, bool addYouth, List<IMatchEntity> matches) : base(TypeName)
        {
            Season = season;
            AddYouth = addYouth;
            // The caller's list is kept by reference, not copied.
            _matches = matches;
            // e.g. "v_matches/club/de/10/3/True"
            Id = string.Format("{0}{1}{2}{1}{3}{1}{4}", TypeName, IdSeparator, clubId, season, addYouth);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public IEnumerator<IMatchEntity> GetEnumerator()
        {
            return _matches.GetEnumerator();
        }

        public bool AddYouth { get; private set; }

        public int Season { get; private set; }

        /// <summary>
        /// Orders the matches by kickoff, earliest first; equal kickoffs keep their order.
        /// </summary>
        public void SortByGmtTime()
        {
            // Sorting a copy leaves _matches in its old order, so IndexOf in the comparer still
            // gives each match's original position.
            var sorted = new List<IMatchEntity>(_matches);
            sorted.Sort((a, b) =>
            {
                var byKickoff = a.KickoffStamp.CompareTo(b.KickoffStamp);
                // List.Sort is not stable, so ties fall back to the old index. For example, two
                // equal kickoffs at positions 2 and 5 keep 2 before 5.
                return byKickoff != 0 ? byKickoff : _matches.IndexOf(a).CompareTo(_matches.IndexOf(b));
            });
            // The sorted order is written back into the same list object, so anyone holding that
            // list sees the new order.
            _matches.Clear();
            _matches.AddRange(sorted);
        }
    }
}
