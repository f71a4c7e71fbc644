using System;
using System.Collections.Generic;
using System.Linq;

namespace ELVABEX.MVCS.Model {
	public class LivetickerAggregate : Aggregate {
		public const string TypeName = "LivetickerAggregate";

		public readonly MatchEntity Match;
		private readonly Dictionary<string, MatcheventEntity> _events;
		private readonly List<LivetickerKeyevent> _keyEvents;

		public LivetickerAggregate(MatchEntity match) : base(TypeName) {
			Match = match;
			_events = new Dictionary<string, MatcheventEntity>();
			_keyEvents  = new List<LivetickerKeyevent>();
			// Starts below any real playtime, so the first update is always treated as newer.
			LastUpdatedPlaytime = -5;
			LastRequested = DateTime.MinValue;
			LastUpdated = DateTime.MinValue;
			State = LivetickerState.Undefined;
			FetchedEvents = new Dictionary<string, MatcheventEntity>();
			PrefetchedEvents = new Dictionary<string, PrefetchedMatcheventVo>();
			// Index 0 is the first half and index 1 the second; each defaults to 3 minutes.
			InjuryTime = new []{3, 3}; //default values, is updated after injurytimes were defined.
		}

		/// <summary>
		/// We use a separate list for fetched, not yet shown events !!only!! for the purpose of differentiating between actually shown and
		/// not yet shown events. 
		/// We need that differentiation for not having players fly into dressingroom without having seen the key events that they caused before.
		/// </summary>
		public Dictionary<string, MatcheventEntity> FetchedEvents { get; private set; }
		/// <summary>
		/// Injury time that was probably played in first and second half
		/// default is 3 minutes per half.
		/// 0 Matchphase means 1st half, 2 means 2nd half.
		/// </summary>
		public int[] InjuryTime { get; set; }

		/// <summary>
		/// Last time we requested events
		/// </summary>
		public DateTime LastRequested { get; set; }

		/// <summary>
		/// last time actually received events
		/// </summary>
		public DateTime LastUpdated { get; set; }

		public int LastUpdatedPlaytime { get; set; }

		/// <summary>
		/// We use a separate list for prefetched, not yet fetched !!only!! events for the purpose of the Prefetching mechanism
		/// using UpdateFirstAllScenarioEvents
		/// </summary>
		public Dictionary<string, PrefetchedMatcheventVo> PrefetchedEvents { get; private set; }

		public LivetickerState State { get; set; }

		public int UpdateIntervall { get; set;}

		public void AddMatchEvent(MatcheventEntity matchevent) {
			// Events of other matches and repeated ids are dropped silently; a null Match throws
			// here.
			if(matchevent.MatchId == Match.Id && !ContainsEvent(matchevent))
				_events.Add(matchevent.Id,  matchevent);
		}

		public void AddMatchEvents(List<MatcheventEntity> list) {
			foreach (var me in list) {
				AddMatchEvent(me);
			}
		}

		/// <summary>
		/// Adds the key event. Returns false if already exists.
		/// </summary>
		/// <returns><c>true</c>, if key event was added, <c>false</c> otherwise.</returns>
		/// <param name="keyEvent">Key event.</param>
		public bool AddKeyEvent(LivetickerKeyevent keyEvent) {
			// Duplicates are judged by type, side and minute only, so two events of the same type
			// for the same team in the same minute count as one even with different players.
			if (_keyEvents.Contains(keyEvent)) {
				return false;
			}
			_keyEvents.Add(keyEvent);
			return true;
		}

		public bool ContainsEvent(MatcheventEntity matchevent) {
			return _events.ContainsKey(matchevent.Id);
		}

		public MatcheventEntity GetEvent(MatchEventType type, bool includePrefetched = false) {
            // Prefetched events are searched first, so a prefetched event of the type wins over a
            // fetched one.
            if (includePrefetched) {
                //first, check prefetched events:
                foreach (var prefetchedEvent in PrefetchedEvents.Values) {
					if (prefetchedEvent.Event.EventType == type){
                        return prefetchedEvent.Event;
                    }
                }
            }
            //then, check fetched events:
			foreach (var e in _events.Values) {
				if (e.EventType == type){
                    return e;
                }
			}
			return null;
		}

		public List<LivetickerKeyevent> GetKeyEvents() {
			// The live list is returned, so callers' changes bypass the duplicate check in
			// AddKeyEvent.
			return _keyEvents;
		}

		public List<MatcheventEntity> GetMatchEvents() {
			List<MatcheventEntity> events = _events.Values.ToList();
            // Relies on MatcheventEntity's own comparison for the playtime order.
            events.Sort(); //sort by playtime
			return events;
		}

	}

	public class LivetickerKeyevent
	{
		public LivetickerKeyevent (MatcheventEntity matchEvent, MatchSnipObjectEntity snipObject)
		{
			// A talent snip object overrides the event type; an event type without a case leaves
			// Type at the enum default.
			if (snipObject != null && snipObject.GetKeyeventType() == KeyeventType.Talent) {
				Type = KeyeventType.Talent;
			} else {
				switch (matchEvent.EventType) {
				case MatchEventType.Goal:
					Type = KeyeventType.Goal;
					break;
				case MatchEventType.YellowCard:
					Type = KeyeventType.YellowCard;
					break;
				case MatchEventType.YellowRedCard:
					Type = KeyeventType.YellowRedCard;
					break;
				case MatchEventType.RedCard:
					Type = KeyeventType.RedCard;
					break;
				case MatchEventType.Injury:
					Type = KeyeventType.Injury;
					break;
				case MatchEventType.Exchange:
					Type = KeyeventType.Substitution;
					break;
				case MatchEventType.Incoming:
					Type = KeyeventType.Incoming;
					break;
				}
			}
			Minute = matchEvent.Playtime;

			if (matchEvent.EventType == MatchEventType.Injury) {
				// For injuries the second-to-last snip object decides side and player, replacing
				// the one passed in; fewer than two snip objects throws.
				snipObject = matchEvent.SnipObjs[matchEvent.SnipObjs.Length - 2];
			}

			if (Type == KeyeventType.YellowCard || Type == KeyeventType.YellowRedCard || Type == KeyeventType.RedCard) {
				// Cards take side 2 as home and other events take side 1, so the same side value
				// maps to opposite teams depending on the type.
				IsForHomeTeam = snipObject != null ? snipObject.Side == 2 : matchEvent.Side == 2;
			} else {
				IsForHomeTeam = snipObject != null ? snipObject.Side == 1 : matchEvent.Side == 1;
			}

			// An explicit key event player wins over the player taken from the snip object; with
			// neither, PlayerId stays 0.
			if (matchEvent.KeyEvent != null) {
				PlayerId = matchEvent.KeyEvent.PlayerId;
			} else if(snipObject != null) {
				PlayerId = IsForHomeTeam ? snipObject.HomePlayerId : snipObject.AwayPlayerId;
			}
		}

		public string EventIconName {
			get {
				switch(Type) {
					case KeyeventType.Goal:
						return "liveticker_goalicon";
					case KeyeventType.Substitution:
						return "exchange_player";
					case KeyeventType.Injury:
						return "player_state_injured";
					case KeyeventType.YellowCard:
						return "player_state_card_yellow";
					case KeyeventType.YellowRedCard:
						return "player_state_card_yellow_red";
					case KeyeventType.RedCard:
						return "player_state_card_red";
					case KeyeventType.Talent:
						return "talent";
				}
				// Incoming and any unlisted type have no icon.
				return null;
			}
		}
		public bool IsForHomeTeam { get; set; }

		public float Minute { get; set; }
		public uint PlayerId { get; set; }
		public KeyeventType Type { get; set; }

		#region equality

		protected bool Equals(LivetickerKeyevent other) {
			return Type == other.Type && IsForHomeTeam.Equals(other.IsForHomeTeam) && Minute.Equals(other.Minute);
		}

		public override int GetHashCode() {
			// Uses the same fields as Equals so equal key events hash alike; unchecked lets the
			// multiply wrap around.
			unchecked {
				int hashCode = (int)Type;
				hashCode = (hashCode * 397) ^ IsForHomeTeam.GetHashCode();
				hashCode = (hashCode * 397) ^ Minute.GetHashCode();
				return hashCode;
			}
		}

		public override bool Equals(object obj) {
			if (ReferenceEquals(null, obj)) {
				return false;
			}
			if (ReferenceEquals(this, obj)) {
				return true;
			}
			// Exact type match keeps a subclass from ever equaling a base instance.
			if (obj.GetType() != GetType()) {
				return false;
			}
			return Equals((LivetickerKeyevent)obj);
		}

		#endregion

	}
}
