/*
 * Builds a "matches" request whose id joins club, season and youth flag with slashes. For example,
 * club "c1", season 5 and true give "c1/5/True", because bool formats as True or False. The three
 * parts stay readable as properties.
 */
namespace ELVABEX.MVCS.Model
{
    public class MatchesAggregateRequestVo : RequestVo
    {
        public MatchesAggregateRequestVo( string clubId, int season, bool addYouth )
            : base("matches", string.Format("{0}/{1}/{2}", clubId, season, addYouth ))
        {
            ClubId = clubId;
            Season = season;
            AddYouth = addYouth;
        }

        public string ClubId { get; private set; }
        public int Season { get; private set; }
        public bool AddYouth { get; private set; }
    }
}
