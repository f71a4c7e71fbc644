using System;
using System.Collections.Generic;

namespace ELVABEX.MVCS.Model
{
    /// <summary>
    /// A key event of a played match (goal, card, injury, substitution) as the match report
    /// lists it. "event_type" names the KeyEventType, e.g. "goal" or "yellow_red_card".
    /// </summary>
    public class KeyEventEntity : Entity
    {
        public const string TypeName = "keyevent";

        public KeyEventEntity(IDictionary<string, object> dict) : base(TypeName, dict)
        {
            Postcondition.Check(Id.Length > 0, new ModelInvalidKeyException());
        }

        /// <summary>
        /// Sprite of the event's icon; null for a type without one (incoming, unknown).
        /// </summary>
        public string EventIconName
        {
            get
            {
                switch (GetEventType)
                {
                    case KeyEventType.Goal:
                    case KeyEventType.GoalPenaltyShooting:
                        return "liveticker_goalicon";
                    case KeyEventType.Exchange:
                        return "exchange_player";
                    case KeyEventType.Injury:
                        return "player_state_injured";
                    case KeyEventType.YellowCard:
                        return "player_state_card_yellow";
                    case KeyEventType.YellowRedCard:
                        return "player_state_card_yellow_red";
                    case KeyEventType.RedCard:
                        return "player_state_card_red";
                    default:
                        return null;
                }
            }
        }

        /// <summary>
        /// The event's type; Undef for a missing or unknown "event_type".
        /// </summary>
        public KeyEventType GetEventType
        {
            get
            {
                KeyEventType type;
                var name = MapToString("event_type", string.Empty).Replace("_", string.Empty);
                return name.Length > 0 && Enum.TryParse(name, true, out type) && Enum.IsDefined(typeof(KeyEventType), type)
                    ? type
                    : KeyEventType.Undef;
            }
        }

        /// <summary>
        /// Row id of the player concerned.
        /// </summary>
        public uint PlayerId
        {
            get { return MapToUInt("player_id", 0); }
        }

        public string PlayerName
        {
            get { return MapToString("player_name", string.Empty); }
        }

        /// <summary>
        /// Minute of play, e.g. 44.6.
        /// </summary>
        public float Playtime
        {
            get { return MapToFloat("playtime", 0f); }
        }

        /// <summary>
        /// 1 for the home side, 2 for the away side.
        /// </summary>
        public int Side
        {
            get { return MapToInt("side", 0); }
        }
    }
}
