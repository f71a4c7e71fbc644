using System;
using System.Collections.Generic;

namespace ELVABEX.MVCS.Model
{
    /// <summary>
    /// One narration snippet of a liveticker match event, with the players it names.
    /// "keyevent_type" names its KeyeventType (e.g. "goal", "talent"); none means Undefined.
    /// </summary>
    public class MatchSnipObjectEntity : Entity
    {
        public const string TypeName = "snip_object";

        public MatchSnipObjectEntity(IDictionary<string, object> dict) : base(TypeName, dict)
        {
        }

        /// <summary>
        /// Row id of the away side's player named in the snippet, 0 for none.
        /// </summary>
        public uint AwayPlayerId
        {
            get { return MapToUInt("away_player_id", 0); }
        }

        /// <summary>
        /// Number of the card played with this snippet, 0 for none.
        /// </summary>
        public int Card
        {
            get { return MapToInt("card", 0); }
        }

        /// <summary>
        /// Row id of the card played with this snippet.
        /// </summary>
        public uint CardId
        {
            get { return MapToUInt("card_id", 0); }
        }

        /// <summary>
        /// Seconds the ticker waits before it shows this snippet; set by the client.
        /// </summary>
        public float DelayInSeconds { get; set; }

        /// <summary>
        /// Row id of the home side's player named in the snippet, 0 for none.
        /// </summary>
        public uint HomePlayerId
        {
            get { return MapToUInt("home_player_id", 0); }
        }

        public bool IsGoal
        {
            get { return MapToBool("is_goal", false); }
        }

        /// <summary>
        /// 1 for the home side, 2 for the away side.
        /// </summary>
        public int Side
        {
            get { return MapToInt("side", 0); }
        }

        /// <summary>
        /// The snippet's text; it may hold rich-text tags.
        /// </summary>
        public string Snip
        {
            get { return MapToString("snip", string.Empty); }
        }

        /// <summary>
        /// Name of the talent shown with the snippet, e.g. "header"; empty for none.
        /// </summary>
        public string Talent
        {
            get { return MapToString("talent", string.Empty); }
        }

        public KeyeventType GetKeyeventType()
        {
            KeyeventType type;
            var name = MapToString("keyevent_type", string.Empty).Replace("_", string.Empty);
            return name.Length > 0 && Enum.TryParse(name, true, out type) && Enum.IsDefined(typeof(KeyeventType), type)
                ? type
                : KeyeventType.Undefined;
        }
    }
}
