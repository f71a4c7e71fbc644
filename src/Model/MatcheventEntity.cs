using System;
using System.Collections.Generic;
using FluorineFx;

namespace ELVABEX.MVCS.Model
{
    /// <summary>
    /// One liveticker event of a match (kickoff, chance, goal, card, info, end ...) with its
    /// narration snippets. "event_type" is the MatchEventType number; "snip_objs" holds the
    /// snippets, "keyevent" the key event, "info_table" and "infos" the data of info events.
    /// </summary>
    public class MatcheventEntity : Entity, IComparable<MatcheventEntity>
    {
        public const string TypeName = "matchevent";

        private List<MatchSnipObjectEntity> _snipObjects;

        private MatchSnipObjectEntity[] _snipObjs;

        private bool _snipObjectsRead;

        public MatcheventEntity(IDictionary<string, object> dict) : base(TypeName, dict)
        {
            Postcondition.Check(Id.Length > 0, new ModelInvalidKeyException());
        }

        /// <summary>
        /// Loca key of the event's caption, e.g. "label_kickoff".
        /// </summary>
        public string Caption
        {
            get { return MapToString("caption", string.Empty); }
        }

        /// <summary>
        /// Sprite of the event's icon; null for an event without one.
        /// </summary>
        public string EventIconName
        {
            get
            {
                switch (EventType)
                {
                    case MatchEventType.Goal:
                        return "liveticker_goalicon";
                    case MatchEventType.Exchange:
                        return "exchange_player";
                    case MatchEventType.Injury:
                        return "player_state_injured";
                    case MatchEventType.YellowCard:
                        return "player_state_card_yellow";
                    case MatchEventType.YellowRedCard:
                        return "player_state_card_yellow_red";
                    case MatchEventType.RedCard:
                        return "player_state_card_red";
                    default:
                        return null;
                }
            }
        }

        public MatchEventType EventType
        {
            get { return (MatchEventType)MapToInt("event_type", (int)MatchEventType.Undef); }
        }

        /// <summary>
        /// Server time (Unix seconds) at which the event happens.
        /// </summary>
        public uint GmtTime
        {
            get { return MapToUInt("gmt_time", 0); }
        }

        /// <summary>
        /// Rows of an info event's table (tactics, endurance, halftime actions ...); null for
        /// none.
        /// </summary>
        public ASObject[] InfoTable
        {
            get
            {
                var rows = ContainsKey("info_table") ? this["info_table"] as object[] : null;
                if (rows == null)
                    return null;

                var table = new ASObject[rows.Length];
                for (int i = 0; i < rows.Length; i++)
                {
                    table[i] = rows[i] as ASObject;
                }

                return table;
            }
        }

        /// <summary>
        /// Values of an info event, e.g. "info1" with the injury time; null for none.
        /// </summary>
        public Dictionary<string, object> Infos
        {
            get
            {
                var infos = ContainsKey("infos") ? this["infos"] as IDictionary<string, object> : null;
                return infos != null ? new Dictionary<string, object>(infos) : null;
            }
        }

        /// <summary>
        /// The key event of a goal, card or other key event; null for other events.
        /// </summary>
        public KeyEventEntity KeyEvent
        {
            get
            {
                var keyEvent = ContainsKey("keyevent") ? this["keyevent"] as IDictionary<string, object> : null;
                return keyEvent != null && keyEvent.Count > 0 ? new KeyEventEntity(keyEvent) : null;
            }
        }

        public string MatchId
        {
            get { return MapToForeignId("match", "match_id", "match_db"); }
        }

        /// <summary>
        /// Minute of play; the tenths count the seconds part, e.g. 45.3. -1 before kickoff.
        /// </summary>
        public float Playtime
        {
            get { return MapToFloat("playtime", 0f); }
        }

        /// <summary>
        /// 1 for the home side, 2 for the away side, 0 for both.
        /// </summary>
        public int Side
        {
            get { return MapToInt("side", 0); }
        }

        /// <summary>
        /// The snippets as a list; the same objects as SnipObjs. Null when there are none.
        /// </summary>
        public List<MatchSnipObjectEntity> SnipObjects
        {
            get
            {
                ReadSnipObjects();
                return _snipObjects;
            }
        }

        /// <summary>
        /// The snippets as an array; the same objects as SnipObjects. Null when there are none.
        /// </summary>
        public MatchSnipObjectEntity[] SnipObjs
        {
            get
            {
                ReadSnipObjects();
                return _snipObjs;
            }
        }

        /// <summary>
        /// Whether the event changes the state of the match (kickoffs, halftime, ends, side
        /// change, penalty shooting).
        /// </summary>
        public bool IsGameStateEvent()
        {
            switch (EventType)
            {
                case MatchEventType.Kickoff1:
                case MatchEventType.Halftime:
                case MatchEventType.Kickoff2:
                case MatchEventType.EndRegular:
                case MatchEventType.EndRegularOvertime:
                case MatchEventType.Kickoff3:
                case MatchEventType.Kickoff4:
                case MatchEventType.Kickoff5:
                case MatchEventType.OvertimeSideChange:
                case MatchEventType.EndOvertime:
                case MatchEventType.PenaltyShootingStart:
                case MatchEventType.PenaltyShootingEnd:
                case MatchEventType.End:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Orders events by playtime, as the liveticker lists them.
        /// </summary>
        public int CompareTo(MatcheventEntity other)
        {
            return other == null ? 1 : Playtime.CompareTo(other.Playtime);
        }

        /// <summary>
        /// Whether the event is a key event: goal, substitution, incoming player, injury or card.
        /// </summary>
        public bool IsKeyevent()
        {
            switch (EventType)
            {
                case MatchEventType.Goal:
                case MatchEventType.Exchange:
                case MatchEventType.Incoming:
                case MatchEventType.Injury:
                case MatchEventType.YellowCard:
                case MatchEventType.YellowRedCard:
                case MatchEventType.RedCard:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Builds the snippets once, so that values the client sets on them (DelayInSeconds) stay.
        /// </summary>
        private void ReadSnipObjects()
        {
            if (_snipObjectsRead)
                return;

            _snipObjectsRead = true;

            var items = ContainsKey("snip_objs") ? this["snip_objs"] as object[] : null;
            if (items == null)
                return;

            _snipObjects = new List<MatchSnipObjectEntity>();
            foreach (var item in items)
            {
                var dict = item as IDictionary<string, object>;
                if (dict != null)
                    _snipObjects.Add(new MatchSnipObjectEntity(dict));
            }

            _snipObjs = _snipObjects.ToArray();
        }
    }
}
