/*
 * Shared base for player records. Subclasses supply the club id, current position and temporary
 * status, while this class turns the stored fields into numbers, dates and enums. Paired static
 * helpers translate the raw codes for foot, nature and position in both directions, from string to
 * enum and back. Label helpers turn enum values into localisation keys or view colours. Unknown
 * codes fall back to an Unknown member or an empty string, except in MapToPosition, which throws.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using ELVABEX.MVCS.View;

namespace ELVABEX.MVCS.Model {
	//--------------------------------------------------------------------------
	public abstract class BasePlayerEntity : Entity, IBasePlayerEntity {
		//----------------------------------------------------------------------
		public const int  MaxAge = 40;
		public const float MaxStrength = 10f;
		public const int  MinAge = 17;
		public const float MinStrength = 0f;

		//----------------------------------------------------------------------
		public enum FootType {
			/// <summary>
			/// Unknown is the zero value and therefore the default for an unset FootType.
			/// </summary>
			Unknown,
			Left,
			Right,
			Both,
		}

		//----------------------------------------------------------------------
		public enum NatureType {
			Unknown,
			/// <summary>
			/// None aliases Unknown, both being 0, so either name matches an unmapped nature.
			/// </summary>
			None = Unknown,
			Flexible,
			Unflexible,
			Steady,
			Fair,
			Aggressive,
			HardWorking,
			StrongNerves,
			Introverted,
			Leadership,
			Liked,
			Spirited,
			Ambitious,
		}

		//----------------------------------------------------------------------
		public enum PositionType {
			/// <summary>
			/// Member order sets the numeric values, from Kep=0 through Off=4.
			/// </summary>
			Kep,
			Def,
			Mid,
			Wng,
			Off,
		}

		//----------------------------------------------------------------------
		public enum TalentType {
			Unknown,
			/// <summary>
			/// None aliases Unknown as value 0; GetTalentAsString returns an empty string for it.
			/// </summary>
			None = Unknown,
			Cross,
			Header,
			Penalty,
			Corner,
			Freekick,
			Dribbling,
			Quickness,
			Endurance,
			Shot,
			Creativity,
			Goalgetter,
			KeeperKill11,
			KeeperReflex,
			KeeperPlaymaker,
		}

		//----------------------------------------------------------------------
		protected BasePlayerEntity(String typeName, string dbTypeName, IDictionary<String, object> dict) : base(typeName, dbTypeName, dict) { }

		//----------------------------------------------------------------------
		public NatureType Nature { get { return MapToNature("nature"); } }
		public string Ccode { get { return MapToString("ccode", String.Empty); } }
		public string NatureAsString { get { return MapToString("nature", string.Empty); } }
		public abstract string ClubId { get; }
		/// <summary>
		/// Collapses each double dot into one, so img..png becomes img.png; a run of three dots
		/// shrinks to two.
		/// </summary>
		public string PicUrl { get { return MapToString("v_pic_url", string.Empty).Replace("..", "."); } }
		//----------------------------------------------------------------------
		public int FormTendency { get { return MapToInt("form_tendency", 0); } }
		public float PropDefence { get { return MapToFloat("prop_def", 0f); } }
		public float PropExperience { get { return MapToFloat("prop_experience", 0f); } }
		public float PropForm { get { return MapToFloat("prop_form", 0f); } }
		public float PropFreshness { get { return MapToFloat("prop_freshness", 0f); } }
		public float PropKeeper { get { return MapToFloat("prop_kep", 0f); } }
		public float PropMidfield { get { return MapToFloat("prop_mid", 0f); } }
		public float PropOffence { get { return MapToFloat("prop_off", 0f); } }
		public float PropStamina { get { return MapToFloat("prop_stamina", 0f); } }
		public float PropWing { get { return MapToFloat("prop_wng", 0f); } }
		public Dictionary<FormationTypeEntity.PositionType, float[]> SlotStrengths {
			get {
				// Builds a new dictionary on every call, and it stays empty when v_slot_strengths
				// is null. Each key is mapped to a formation position. Each value must be an array
				// of at least three numbers, and only the first three are kept. For example,
				// {"DEF": [7.5, 6, 5]} yields one entry holding 7.5f, 6f and 5f under the position
				// mapped from DEF.
				var strengths = new Dictionary<FormationTypeEntity.PositionType, float[]>();

				if (this["v_slot_strengths"] != null) {
					Dictionary<string, object> dictStrengths = this["v_slot_strengths"] as Dictionary<string, object>;
					foreach(KeyValuePair<string, object> kv in dictStrengths) {
						object[] valueArray = kv.Value as object[];
						strengths.Add(FormationTypeEntity.MapToPosition(kv.Key), new float[] { Convert.ToSingle(valueArray[0]), Convert.ToSingle(valueArray[1]), Convert.ToSingle(valueArray[2]) });
					}
				}
				return strengths;
			}
		}
		public float Strength { get { return MapToFloat("strength", 0f); } }
		/// <summary>
		/// Abstract and writable, so each subclass decides where the temporary status is stored.
		/// </summary>
		public abstract TmpStatusTypes TempStatus { get; set; }
		public int GoalsCareer { get { return MapToInt("goals_career", 0); } }
		public int GoalsSeason { get { return MapToInt("goals_season", 0); } }
		public string Firstname { get { return MapToString("firstname", string.Empty); } }
		public string Surname { get { return MapToString("surname", string.Empty); } }
		public int YellowCardsCareer { get { return MapToInt("yellow_cards_career", 0); } }
		public int YellowCardsSeason { get { return MapToInt("yellow_cards_season", 0); } }
		public int RedCardsCareer { get { return MapToInt("red_cards_career", 0); } }
		public int RedCardsSeason { get { return MapToInt("red_cards_season", 0); } }
		public int TrikotNumber { get { return MapToInt("trikot_number", 0); } }
		//----------------------------------------------------------------------
		public int Age { get { return MapToInt("age", 0); } }
		public DateTime BirthdayDateTime { get { return MapToDateTime("v_birthday_stamp", new DateTime()); } }
		public int Height { get { return MapToInt("height", 0); } }
		public FootType Foot { get { return MapToFoot("foot"); } }
		public int MatchesPlayedCareer { get { return MapToInt("matches_played", 0); } }
	    public int MatchesPlayedSeason { get { return MapToInt("matches_played_season", 0); } }

		//----------------------------------------------------------------------
		public string GetLabelForFoot() {
			// Raw codes other than r, l and b give Unknown, which yields an empty label.
			switch (Foot) {
			case FootType.Left:  return "label_left";
			case FootType.Right: return "label_right";
			case FootType.Both:  return "label_both";
			default:             return string.Empty;
			}
		}

		//----------------------------------------------------------------------
		public string FootAsString { get { return MapToString("foot", string.Empty); } }

		//----------------------------------------------------------------------
		public string GetLabelForCurrentType() {
			// Takes the subclass's TypeCurrent and maps it through GetLabelForType.
			return GetLabelForType(TypeCurrent);
		}

		//----------------------------------------------------------------------
		public abstract PositionType TypeCurrent { get; }

		//----------------------------------------------------------------------
		public static Color GetTypeColor(PositionType? type) {
			// A null type, or a value outside the five positions, falls through to white.
			if (type != null) {
				switch ((PositionType) type) {
				case PositionType.Kep: return ViewGlobals.ColorPlayerKeeper;
				case PositionType.Def: return ViewGlobals.ColorPlayerDefender;
				case PositionType.Mid: return ViewGlobals.ColorPlayerMidfielder;
				case PositionType.Wng: return ViewGlobals.ColorPlayerWinger;
				case PositionType.Off: return ViewGlobals.ColorPlayerStriker;
				}
			}

			return ViewGlobals.ColorWhite;
		}

		//----------------------------------------------------------------------
		public static string GetNatureAsString(NatureType nature) {
			// Inverse of MapToNature: each member maps to the same string MapToNature accepts, and
			// Unknown or None gives an empty string.
			switch (nature) {
			case NatureType.Flexible:     return "flexible";
			case NatureType.Unflexible:   return "unflexible";
			case NatureType.Steady:       return "steady";
			case NatureType.Fair:         return "fair";
			case NatureType.Aggressive:   return "aggressive";
			case NatureType.HardWorking:  return "hard-working";
			case NatureType.StrongNerves: return "strong-nerves";
			case NatureType.Introverted:  return "introverted";
			case NatureType.Leadership:   return "leadership";
			case NatureType.Liked:        return "liked";
			case NatureType.Spirited:     return "spirited";
			case NatureType.Ambitious:    return "ambitious";
			default:                      return string.Empty;
			}
		}

		//----------------------------------------------------------------------
		public static string GetTalentAsString(TalentType talent) {
			// Unknown, None and any unlisted value give an empty string; keeper talents use a kp_
			// prefix.
			switch (talent) {
			case TalentType.Cross:           return "cross";
			case TalentType.Header:          return "header";
			case TalentType.Penalty:         return "penalty";
			case TalentType.Corner:          return "corner";
			case TalentType.Freekick:        return "freekick";
			case TalentType.Dribbling:       return "dribbling";
			case TalentType.Quickness:       return "quickness";
			case TalentType.Endurance:       return "endurance";
			case TalentType.Shot:            return "shot";
			case TalentType.Creativity:      return "creativity";
			case TalentType.Goalgetter:      return "goalgetter";
			case TalentType.KeeperKill11:    return "kp_kill11";
			case TalentType.KeeperReflex:    return "kp_reflex";
			case TalentType.KeeperPlaymaker: return "kp_playmaker";
			default:                         return string.Empty;
			}
		}

		//----------------------------------------------------------------------
		public static string GetPositionTypeAsString(PositionType type) {
			// Produces the upper-case codes that GetPositionFromString reads back, so the two
			// round-trip for all five positions.
			switch (type) {
			case PositionType.Kep: return "KEP";
			case PositionType.Def: return "DEF";
			case PositionType.Mid: return "MID";
			case PositionType.Wng: return "WNG";
			case PositionType.Off: return "OFF";
			default:               return string.Empty;
			}
		}

		//----------------------------------------------------------------------
		public static string GetLabelForType(PositionType type) {
			// Returns localisation label keys; the case order differs from the enum, but every
			// position is covered.
			switch (type) {
			case PositionType.Def: return "label_defender";
			case PositionType.Kep: return "label_keeper";
			case PositionType.Mid: return "label_midfielder";
			case PositionType.Off: return "label_striker";
			case PositionType.Wng: return "label_wingplayer";
			default:               return string.Empty;
			}
		}

		//----------------------------------------------------------------------
		public static PositionType? GetPositionFromString(string type) {
			// The match is exact and case-sensitive, so "kep" or "Keeper" returns null rather than
			// a position.
			switch (type) {
			case "KEP": return PositionType.Kep;
			case "DEF": return PositionType.Def;
			case "MID": return PositionType.Mid;
			case "WNG": return PositionType.Wng;
			case "OFF": return PositionType.Off;
			default:    return null;
			}
		}

		//----------------------------------------------------------------------
		public static FootType GetFootFromString(string type) {
			// Only single lowercase letters match; "R" or "right" gives Unknown.
			switch (type) {
			case "r": return FootType.Right;
			case "l": return FootType.Left;
			case "b": return FootType.Both;
			default:  return FootType.Unknown;
			}
		}

		//----------------------------------------------------------------------
		protected FootType MapToFoot(string key) {
			// Convert.ToString turns a null entry into an empty string, which maps to Unknown.
			string footStr = Convert.ToString(this[key]);

			return GetFootFromString(footStr);
		}

		//----------------------------------------------------------------------
		protected PositionType MapToPosition(string key) {
			string positionStr = Convert.ToString(this[key]);
			PositionType? position = GetPositionFromString(positionStr);
			// Unlike foot and nature, an unrecognised position is an error. An empty or unknown
			// code throws EntityModelMapException with the raw text in the message.
			if (position == null) {
				throw new EntityModelMapException("invalid position type (" + positionStr + ")");
			}

			// Cannot be null here after the check above.
			return (PositionType) position;
		}

		//----------------------------------------------------------------------
		private NatureType MapToNature(string key) {
			// A null or unrecognised entry maps to Unknown. The accepted strings match
			// GetNatureAsString exactly, including the hyphens in hard-working and strong-nerves.
			string natureStr = Convert.ToString(this[key]);

			switch (natureStr) {
			case "flexible":      return NatureType.Flexible;
			case "unflexible":    return NatureType.Unflexible;
			case "steady":        return NatureType.Steady;
			case "fair":          return NatureType.Fair;
			case "aggressive":    return NatureType.Aggressive;
			case "hard-working":  return NatureType.HardWorking;
			case "strong-nerves": return NatureType.StrongNerves;
			case "introverted":   return NatureType.Introverted;
			case "leadership":    return NatureType.Leadership;
			case "liked":         return NatureType.Liked;
			case "spirited":      return NatureType.Spirited;
			case "ambitious":     return NatureType.Ambitious;
			default:              return NatureType.Unknown;
			}
		}
		
		// Special function to retrieve object from ActionScript ASObject
		public static object GetFromAsObject(FluorineFx.ASObject obj, string key) {
			// A missing key and a key stored with a null value both return null, so callers cannot
			// tell them apart. A null obj throws NullReferenceException.
			if (!obj.ContainsKey(key))
				return null;
			return obj[key];
		}
		
	}
}
