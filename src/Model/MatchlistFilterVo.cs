/*
 * Holds the state of the match list filter: the current season, the season the user selected, one
 * toggle per competition kind and an optional map of seasons.
 */
using System.Collections.Generic;

namespace ELVABEX.MVCS.Model
{
    public class MatchlistFilterVo
    {
        /// <summary>
        /// The selected season starts equal to the current one, and every competition toggle starts
        /// on except the youth toggle.
        /// </summary>
        public MatchlistFilterVo(int actSeason)
        {
            ActSeason = actSeason;
            SelectedSeason = actSeason;
            LeagueFilter = true;
            IntMastersFilter = true;
            CupFilter = true;
            FriendliesFilter = true;
            OneonOneFilter = true;
            Youthfilter = false;
        }

        public int ActSeason { get; set; }
        public bool CupFilter { get; set; }
        public bool FriendliesFilter { get; set; }
        public bool IntMastersFilter { get; set; }
        public bool LeagueFilter { get; set; }
        public bool OneonOneFilter { get; set; }
        /// <summary>
        /// The constructor does not set this, so it stays null until a caller assigns a map.
        /// </summary>
        public Dictionary<int, string> Seasons { get; set; }
        public int SelectedSeason { get; set; }
        public bool Youthfilter { get; set; }
    }
}
