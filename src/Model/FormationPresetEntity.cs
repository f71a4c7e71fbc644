/*
 * Wraps the keyed attributes of one saved lineup preset: tactic, marking, engagement, offside
 * flag, a label and sixteen player slots. Composite ids are rebuilt from row ids and the database
 * segment under "formation_preset_db". Static and instance mappings from match type to label and
 * slot number decide which preset suits a match, and label helpers turn engagement and tactic into
 * label keys or null. FormationEntity.GetFormationEntityFromPreset reads the club, player and
 * special-role ids from here and splits them with ExtractRowId, so these getters must keep
 * returning composite ids.
 */
using System;
using System.Collections.Generic;

namespace ELVABEX.MVCS.Model
{
    public class FormationPresetEntity : Entity, IClubDependent
    {
        /// <summary>
        /// These strings are identical to FormationEntity's tactic constants, so a tactic copied
        /// into a formation keeps its label and offensive value.
        /// </summary>
        public const string TacticCounterAttack = "prop_counterattack";
        public const string TacticDefense = "prop_defence";
        public const string TacticDefPowerplay = "prop_def_powerplay";
        public const string TacticKickAndRush = "prop_kicknrush";
        public const string TacticNone = "none";
        public const string TacticOverWing = "prop_over_wing";
        public const string TacticPowerplay = "prop_powerplay";
        public const string TacticPressing = "prop_pressing";
        public const string TypeName = "formation_preset";
        
        /// <summary>
        /// Values of "label" compared by RightPresetForMatchtype. No match type maps to free1 or
        /// free2, so presets with those labels return false for every match type.
        /// </summary>
        public const string LabelStandard = "standard";
        public const string LabelCup = "cup";
        public const string LabelMasters = "masters";
        public const string LabelFriendly = "friendly";
        public const string LabelFree1 = "free1";
        public const string LabelFree2 = "free2";

        public FormationPresetEntity(IDictionary<string, object> dictParams) : base(TypeName, dictParams)
        {
        }

        #region Attributes
        
        /// <summary>
        /// Returns the raw row id, whereas PlayerIdCaptain returns the composite id built from the
        /// same key.
        /// </summary>
        public uint Captain
        {
            get { return MapToUInt("captain", 0); }
        }

        /// <summary>
        /// This database segment feeds every composite id here, and the factory in FormationEntity
        /// copies it into "formation_base_db".
        /// </summary>
        public string FormationPresetDB
        {
            get { return MapToString("formation_preset_db", string.Empty); }
            set { this["formation_preset_db"] = value; }
        }

        public uint FormationPresetId
        {
            get { return MapToUInt("formation_preset_id", 0); }
        }

        public string Label
        {
            get { return MapToString("label", string.Empty); }
        }

        public string ClubId
        {
            // Always uses "formation_preset_db" and has no licenced-club branch.
            get { return MapToForeignId("club", "club_id", "formation_preset_db"); }
        }

        /// <summary>
        /// Most settings are read-only here; only FormationPresetDB and the player slots have
        /// setters.
        /// </summary>
        public int Engagement
        {
            get { return MapToInt("engagement", 0); }
        }

        public uint FormationTypeId
        {
            get { return MapToUInt("formation_type_id", 0); }
        }

        public string Marking
        {
            get { return MapToString("marking", string.Empty); }
        }

        /// <summary>
        /// Read with MapToBool, whereas FormationEntity reads its offside flag as an integer equal
        /// to 1.
        /// </summary>
        public bool OffsideTrapActivated
        {
            get { return MapToBool("offside_trap", false); }
        }

        /// <summary>
        /// A get returns a new VO with only PlayerId filled, while a set writes the full
        /// statistics. A round trip therefore writes the VO's default statistics back over the
        /// stored ones.
        /// </summary>
        public PlayerInFormationVo Player1
        {
            get { return GetInformationToPlayer(1); }
            set { SetInformationToPlayer(1, value); }
        }

        public PlayerInFormationVo Player10
        {
            get { return GetInformationToPlayer(10); }
            set { SetInformationToPlayer(10, value); }
        }

        public PlayerInFormationVo Player11
        {
            get { return GetInformationToPlayer(11); }
            set { SetInformationToPlayer(11, value); }
        }

        public PlayerInFormationVo Player12
        {
            get { return GetInformationToPlayer(12); }
            set { SetInformationToPlayer(12, value); }
        }

        public PlayerInFormationVo Player13
        {
            get { return GetInformationToPlayer(13); }
            set { SetInformationToPlayer(13, value); }
        }

        public PlayerInFormationVo Player14
        {
            get { return GetInformationToPlayer(14); }
            set { SetInformationToPlayer(14, value); }
        }

        public PlayerInFormationVo Player15
        {
            get { return GetInformationToPlayer(15); }
            set { SetInformationToPlayer(15, value); }
        }

        public PlayerInFormationVo Player16
        {
            get { return GetInformationToPlayer(16); }
            set { SetInformationToPlayer(16, value); }
        }

        public PlayerInFormationVo Player2
        {
            get { return GetInformationToPlayer(2); }
            set { SetInformationToPlayer(2, value); }
        }

        public PlayerInFormationVo Player3
        {
            get { return GetInformationToPlayer(3); }
            set { SetInformationToPlayer(3, value); }
        }

        public PlayerInFormationVo Player4
        {
            get { return GetInformationToPlayer(4); }
            set { SetInformationToPlayer(4, value); }
        }

        public PlayerInFormationVo Player5
        {
            get { return GetInformationToPlayer(5); }
            set { SetInformationToPlayer(5, value); }
        }

        public PlayerInFormationVo Player6
        {
            get { return GetInformationToPlayer(6); }
            set { SetInformationToPlayer(6, value); }
        }

        public PlayerInFormationVo Player7
        {
            get { return GetInformationToPlayer(7); }
            set { SetInformationToPlayer(7, value); }
        }

        public PlayerInFormationVo Player8
        {
            get { return GetInformationToPlayer(8); }
            set { SetInformationToPlayer(8, value); }
        }

        public PlayerInFormationVo Player9
        {
            get { return GetInformationToPlayer(9); }
            set { SetInformationToPlayer(9, value); }
        }

        public string PlayerIdCaptain
        {
            get { return MapToForeignId("player", "captain", "formation_preset_db"); }
        }

        public string PlayerIdCorner
        {
            get { return MapToForeignId("player", "corner", "formation_preset_db"); }
        }

        public string PlayerIdFreekick
        {
            get { return MapToForeignId("player", "freekick", "formation_preset_db"); }
        }

        public string PlayerIdPenalty
        {
            get { return MapToForeignId("player", "penalty", "formation_preset_db"); }
        }

        public string Tactic
        {
            get { return MapToString("tactic", string.Empty); }
        }

        #endregion Attributes

        #region Methods

        public string GetClubId()
        {
            return ClubId;
        }

        public string GetEngagementLabel()
        {
            // Same buckets as FormationEntity: 0 to 24 gives min and 100 to 124 gives max.
            // Engagement of 125 and above, or -25 and below, returns null.
            var index = Engagement/25;
            switch (index)
            {
                case 0:
                    return "label_effortmin";
                case 1:
                    return "label_effortlow";
                case 2:
                    return "label_effortnormal";
                case 3:
                    return "label_efforthigh";
                case 4:
                    return "label_effortmax";
                default:
                    return null;
            }
        }

        public string GetTacticLabel()
        {
            // Any string other than the eight tactic constants returns null.
            switch (Tactic)
            {
                case TacticNone:
                    return "label_notactic";
                case TacticCounterAttack:
                    return "label_counterattack";
                case TacticDefense:
                    return "label_defence";
                case TacticDefPowerplay:
                    return "label_defplay";
                case TacticKickAndRush:
                    return "label_kickandrush";
                case TacticOverWing:
                    return "label_overwings";
                case TacticPowerplay:
                    return "label_powerplay";
                case TacticPressing:
                    return "label_pressing";
                default:
                    return null;
            }
        }

        /// <summary>
        /// Gibt true falls das Preset für den MatchTyp (für den es als Standardaufstellnug gewählt wurde geeignet)
        /// </summary>
        /// <param name="matchType">Matchtyp.</param>
        public bool RightPresetForMatchtype(MatchType matchType)
        {
            // Each match type accepts exactly one label. For example, Relegation is true only for
            // a "cup" preset, and Training only for a "friendly" one. Unlisted match types return
            // false.
            switch (matchType)
            {
                case MatchType.League:
                case MatchType.UnitedCup:
                case MatchType.UnitedLeague:
                case MatchType.United1On1:
                case MatchType.United1On1Adhoc:
                case MatchType.UnitedSpecial:
                    return Label == LabelStandard;
                case MatchType.Friendly:
                case MatchType.Training:
                case MatchType.UnitedFriendly:
                case MatchType.United1On1Tutorial:
                    return Label == LabelFriendly;
                case MatchType.Cup:
                case MatchType.Relegation:
                    return Label == LabelCup;
                case MatchType.Masters:
                    return Label == LabelMasters;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Gibt die zur Aktion passende Standardaufstellungs-Id.
        /// </summary>
        /// <returns>The standard formation for action.</returns>
        /// <param name="matchType">Matchtyp.</param>
        public static int GetSlotIdForMatchType(MatchType matchType)
        {
            // Uses the same match-type groups as RightPresetForMatchtype: the standard group gets
            // 1, cup 2, masters 3 and friendly 4.
            switch (matchType)
            {
                case MatchType.League:
                case MatchType.UnitedCup:
                case MatchType.UnitedLeague:
                case MatchType.United1On1:
                case MatchType.United1On1Adhoc:
                case MatchType.UnitedSpecial:
                    return 1;
                case MatchType.Friendly:
                case MatchType.Training:
                case MatchType.UnitedFriendly:
                case MatchType.United1On1Tutorial:
                    return 4;
                case MatchType.Cup:
                case MatchType.Relegation:
                    return 2;
                case MatchType.Masters:
                    return 3;
                default:
                    // Unlike RightPresetForMatchtype, an unlisted match type falls back to slot 1
                    // here instead of failing.
                    return 1;
            }
        }

        public string GetPlayerIdByPosition(int number)
        {
            Precondition.Check(number > 0 && number <= 16, "invalid player number");
            
            // Always combines the id with "formation_preset_db"; a range check precedes it as in
            // FormationEntity.
            return CombineId("player", Convert.ToString(this["formation_preset_db"]), Convert.ToUInt32(this["player" + number + "_id"]));
        }

        /// <summary>
        /// Fills only PlayerId, so every other field of the returned VO keeps its initial value.
        /// </summary>
        private PlayerInFormationVo GetInformationToPlayer(int number)
        {
            Precondition.Check(number > 0 && number <= 16, "invalid player number");

            return new PlayerInFormationVo
            {
                PlayerId = CombineId("player", Convert.ToString(this["formation_preset_db"]), Convert.ToUInt32(this["player" + number + "_id"]))
            };
        }

        /// <summary>
        /// All keys use the "player{n}_" prefix and "_position_start"/"_position_end", unlike
        /// FormationEntity's "p{n}_" keys. Only the id written here is read back by this class.
        /// </summary>
        private void SetInformationToPlayer(int number, PlayerInFormationVo vo)
        {
            // Only the row id is kept; a null PlayerId stores 0u.
            this["player" + number + "_id"] = vo.PlayerId != null ? ExtractRowId(vo.PlayerId) : 0u;
            this["player" + number + "_position_start"] = vo.StartPosition;
            this["player" + number + "_position_end"] = vo.EndPosition;
            this["player" + number + "_grade"] = vo.Grade;
            this["player" + number + "_pass"] = vo.Passes;
            this["player" + number + "_pass_r"] = vo.PassesRatio;
            this["player" + number + "_tack"] = vo.Tackling;
            this["player" + number + "_tack_r"] = vo.TacklingRatio;
            this["player" + number + "_km"] = vo.DistanceRun;
            this["player" + number + "_shots"] = vo.Shots;
            this["player" + number + "_goals"] = vo.Goals;
            this["player" + number + "_ycards"] = vo.CardsYellow;
            this["player" + number + "_rcards"] = vo.CardsRed;
            this["player" + number + "_f_comm"] = vo.FoulsCommitted;
            this["player" + number + "_f_vic"] = vo.FoulsReceived;
        }

        #endregion Methods
    }
}
