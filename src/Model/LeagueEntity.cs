using System.Collections.Generic;

namespace ELVABEX.MVCS.Model
{
    /// <summary>
    /// One row of a league table: one club's standing in its season, layer and division.
    /// </summary>
    public class LeagueEntity : Entity
    {
        public const string TYPE = "league";

        public LeagueEntity(IDictionary<string, object> dict) : base(TYPE, dict)
        {
            Postcondition.Check(Id.Length > 0, new ModelInvalidKeyException());
        }

        /// <summary>
        /// Country code of the league, e.g. "de"; also the name of its flag sprite.
        /// </summary>
        public string Ccode
        {
            get { return MapToString("ccode", string.Empty); }
        }

        public string ClubId
        {
            get { return MapToForeignId("club", "club_id", "club_db"); }
        }

        public string ClubName
        {
            get { return MapToString("club_name", string.Empty); }
        }

        public int Season
        {
            get { return MapToInt("season", 0); }
        }

        public int Layer
        {
            get { return MapToInt("layer", 0); }
        }

        public int Division
        {
            get { return MapToInt("division", 0); }
        }

        /// <summary>
        /// Place in the table, 1 to 12.
        /// </summary>
        public int Position
        {
            get { return MapToInt("position", 0); }
        }

        public int Points
        {
            get { return MapToInt("points", 0); }
        }

        public int GoalsShot
        {
            get { return MapToInt("goals_shot", 0); }
        }

        public int GoalsGet
        {
            get { return MapToInt("goals_got", 0); }
        }

        /// <summary>
        /// 1 when the club moved up since the last match day, -1 when it moved down, 0 otherwise.
        /// </summary>
        public int Tendency
        {
            get { return MapToInt("tendency", 0); }
        }
    }
}
