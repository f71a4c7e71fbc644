/*
 * Wraps a keyed attribute map for one club's lineup in a match: sixteen numbered player slots with
 * per-player statistics, the tactic, marking, engagement and offside settings, and read-only
 * totals stored under "v_" keys. Composite ids for the club, match, card and players are built
 * from stored row ids and the database segment kept under "formation_base_db", and the setters
 * reduce incoming composite ids back to row ids. Label lookups turn the stored engagement and
 * tactic into label keys and return null for anything unmapped. A static factory builds a new
 * entity from a FormationPresetEntity by copying its settings, player slots and special-role ids.
 */
using System;
using System.Collections.Generic;

namespace ELVABEX.MVCS.Model
{
    /// <summary>
    /// Every read and write goes through the base Entity's indexer and Map helpers; the only
    /// constructor tags the entity with TypeName.
    /// </summary>
    public class FormationEntity : Entity, IClubDependent
    {
        public const string LicencedTypeName = "licenced_formation_base";
        public const string TypeName = "formation_base";

        /// <summary>
        /// Values meant for Marking; the Marking setter stores any string without checking it
        /// against these.
        /// </summary>
        public const string MarkingTypeMan = "man";

        public const string MarkingTypeZone = "zone";
        /// <summary>
        /// Values of the "tactic" key. GetTacticLabel and GetOffensiveValueForTactic switch on
        /// these constants, and FormationPresetEntity declares identical strings, so a tactic
        /// copied from a preset still matches them.
        /// </summary>
        public const string TacticCounterAttack = "prop_counterattack";
        public const string TacticDefense = "prop_defence";
        public const string TacticDefPowerplay = "prop_def_powerplay";
        public const string TacticKickAndRush = "prop_kicknrush";
        public const string TacticNone = "none";
        public const string TacticOverWing = "prop_over_wing";
        public const string TacticPowerplay = "prop_powerplay";
        public const string TacticPressing = "prop_pressing";

        public enum SpecialRoles
        {
            Captain,
            Corner,
            Freekick,
            Penalty
        }

        public FormationEntity(IDictionary<string, object> dictParams) : base(TypeName, dictParams)
        {
        }

        #region Attributes

        public string CardId
        {
            get { return MapToForeignId("card", "card_id", string.Empty); }
        }

        public string ClubId
        {
            get
            {
                // A "licenced_club_id" key takes priority: the id is then built as a licenced_club
                // id with string.Empty as the database argument, while the plain club branch
                // passes "formation_base_db". Entities built by GetFormationEntityFromPreset carry
                // only "club_id", so they take the second branch.
                if (ContainsKey("licenced_club_id"))
                {
                    return MapToForeignId("licenced_club", "licenced_club_id",string.Empty);
                }
                
                return MapToForeignId("club", "club_id", "formation_base_db");
            }
        }

        /// <summary>
        /// The totals under "v_" keys have no setters and pass 0 as their fallback argument.
        /// </summary>
        public int Distance
        {
            get { return MapToInt("v_p_km", 0); }
        }

        public int Engagement
        {
            get { return MapToInt("engagement", 0); }
            // The setter stores any integer; GetEngagementLabel returns null for values of 125 and
            // above.
            set { this["engagement"] = value; }
        }

        public int Experience
        {
            get { return MapToInt("v_experience", 0); }
        }

        public uint FormationTypeId
        {
            get { return MapToUInt("formation_type_id", 0); }
            set { this["formation_type_id"] = value; }
        }

        public bool IsCardRemovable
        {
            // Negates "card_unremovable", so true means the card can be removed.
            get { return !MapToBool("card_unremovable", false); }
        }

        public bool IsIndividual
        {
            // Only a stored 1 counts as individual; 0, 2 or any other number reads as false.
            get { return MapToInt("individual", 0) == 1; }
        }

        public string Marking
        {
            get { return MapToString("marking", string.Empty); }
            set { this["marking"] = value; }
        }

        public string MatchId
        {
            get { return MapToForeignId("match", "match_id", "formation_base_db"); }
        }

        public int Offensiveness
        {
            get { return MapToInt("v_offensiveness", 0); }
        }

        public bool OffsideTrapActivated
        {
            // The setter writes the integer 1 or 0, and the getter treats only 1 as true.
            get { return MapToInt("offside_trap", 0) == 1; }
            set { this["offside_trap"] = value ? 1 : 0; }
        }

        public float Passes
        {
            get { return MapToFloat("v_p_pass_r", 0); }
        }

        /// <summary>
        /// Each get builds a fresh PlayerInFormationVo from the stored keys, so changing the
        /// returned object alters nothing until it is assigned back through the setter, which
        /// rewrites the keys. The same holds for Player1 through Player16.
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
            // Special-role ids combine the row ids stored under "captain", "corner", "freekick"
            // and "penalty" with the formation's database segment; these are the keys the preset
            // factory fills.
            get { return MapToForeignId("player", "captain", "formation_base_db"); }
        }

        public string PlayerIdCorner
        {
            get { return MapToForeignId("player", "corner", "formation_base_db"); }
        }

        public string PlayerIdFreekick
        {
            get { return MapToForeignId("player", "freekick", "formation_base_db"); }
        }

        public string PlayerIdPenalty
        {
            get { return MapToForeignId("player", "penalty", "formation_base_db"); }
        }

        public int Rating
        {
            get { return MapToInt("v_p_grade", 0); }
        }

        public int RedCards
        {
            get { return MapToInt("v_p_rcards", 0); }
        }

        public int Spirit
        {
            get { return MapToInt("v_spirit", 0); }
        }

        public int Strength11
        {
            get { return MapToInt("v_strength11", 0); }
        }

        public string Tactic
        {
            get { return MapToString("tactic", string.Empty); }
            set { this["tactic"] = value; }
        }

        public int YellowCards
        {
            get { return MapToInt("v_p_ycards", 0); }
        }

        #endregion Attributes

        #region Methods

        /// <summary>
        /// Returns the same value as ClubId, including its licenced-club branch.
        /// </summary>
        public string GetClubId()
        {
            return ClubId;
        }

        public string GetEngagementLabel()
        {
            // Integer division buckets engagement in steps of 25. For example, 60 / 25 = 2 gives
            // label_effortnormal, and 100 to 124 gives label_effortmax. An index of 5 or more (125
            // and up) returns null. C# division truncates toward zero, so -1 to -24 still give
            // index 0 (min), while -25 and below give a negative index and null.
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
            // Only the eight tactic constants map to labels; any other stored string returns null,
            // so callers must handle a null label.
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
        /// used for the mini-events, returns the points added/subracted from the formation (poweplay...)
        /// </summary>
        public static int GetOffensiveValueForTactic(string tactic)
        {
            // For example, Powerplay adds 10 and Defense subtracts 10. KickAndRush returns 0
            // explicitly. TacticNone, null and any unknown string fall to the default branch and
            // also return 0.
            switch (tactic)
            {
                case TacticPressing:
                    return 6;
                case TacticDefense:
                    return -10;
                case TacticCounterAttack:
                    return -4;
                case TacticPowerplay:
                    return 10;
                case TacticKickAndRush:
                    return 0;
                case TacticOverWing:
                    return 4;
                case TacticDefPowerplay:
                    return -6;
                default:
                    return 0;
            }
        }

        public string GetPlayerIdByPosition(int number)
        {
            // Slots run from 1 to 16; a number such as 0 or 17 fails the precondition before any
            // key is read.
            Precondition.Check(number > 0 && number <= 16, "invalid player number");

            // With a "formation_base_db" key, the id is a player id in that database. Without it,
            // the id is a licenced_player id with the fixed literal "@@@" as its database
            // argument. In both cases the row id comes from "player{number}_id"; for example,
            // number 3 reads "player3_id".
            if (ContainsKey("formation_base_db"))
            {
                return CombineId("player", Convert.ToString(this["formation_base_db"]),Convert.ToUInt32(this["player" + number + "_id"]));
            }

            return CombineId("licenced_player", "@@@", Convert.ToUInt32(this["player" + number + "_id"]));
        }

        public void RemovePlayerOnPosition(int number)
        {
            Precondition.Check(number > 0 && number <= 16, "invalid player number");

            // Clearing passes a freshly constructed VO to SetInformationToPlayer. The slot's id
            // and statistic keys are overwritten with that object's initial values rather than
            // removed from the map.
            var vo = new PlayerInFormationVo();
            SetInformationToPlayer(number, vo);
        }

        public void SetPlayerOnPosition(int number, string playerId)
        {
            // Keeps only the row id of playerId. GetPlayerIdByPosition and GetInformationToPlayer
            // supply the database part again from the stored keys when they rebuild the id.
            this["player" + number + "_id"] = ExtractRowId(playerId);
        }
        #region Player info

        public string[] GetPlayerRatings()
        {
            // Index i-1 holds slot i, so ratings[0] is player 1 and ratings[15] is player 16.
            var ratings = new string[16];

            for (var i = 1; i <= 16; i++)
            {
                // Ratings come from "v_player{i}_grade", not from the "player{i}_grade" key that
                // GetInformationToPlayer reads. A slot without that key reports the string "0"
                // rather than null.
                if (ContainsKey("v_player" + i + "_grade"))
                {
                    ratings[i - 1] = Convert.ToString(this["v_player" + i + "_grade"]);
                }
                else
                {
                    ratings[i - 1] = "0";
                }
            }

            return ratings;
        }

        public PlayerInFormationVo GetInformationToPlayer(int number)
        {
            Precondition.Check(number > 0 && number <= 16, "invalid player number");

            // Unlike GetPlayerIdByPosition, this always combines the id with "formation_base_db"
            // and has no licenced branch. Id and grade use the "player{n}_" prefix, while the
            // other statistics use "p{n}_"; for example, slot 7 reads "player7_grade" and
            // "p7_goals".
            return new PlayerInFormationVo
            {
                PlayerId = CombineId("player", Convert.ToString(this["formation_base_db"]), Convert.ToUInt32(this["player" + number + "_id"])),
                Grade = Convert.ToInt32(this["player" + number + "_grade"]),
                Passes = Convert.ToInt32(this["p" + number + "_pass"]),
                EndPosition = Convert.ToInt32(this["p" + number + "_end_position"]),
                StartPosition = Convert.ToInt32(this["p" + number + "_start_position"]),
                PassesRatio = Convert.ToInt32(this["p" + number + "_pass_r"]),
                Tackling = Convert.ToInt32(this["p" + number + "_tack"]),
                TacklingRatio = Convert.ToInt32(this["p" + number + "_tack_r"]),
                DistanceRun = Convert.ToInt32(this["p" + number + "_km"]),
                Shots = Convert.ToInt32(this["p" + number + "_shots"]),
                Goals = Convert.ToInt32(this["p" + number + "_goals"]),
                CardsYellow = Convert.ToInt32(this["p" + number + "_ycards"]),
                CardsRed = Convert.ToInt32(this["p" + number + "_rcards"]),
                FoulsCommitted = Convert.ToInt32(this["p" + number + "_f_comm"]),
                FoulsReceived = Convert.ToInt32(this["p" + number + "_f_vic"])
            };
        }

        /// <summary>
        /// Writes the same keys that GetInformationToPlayer reads, except the start and end
        /// positions, which this method leaves unchanged.
        /// </summary>
        public void SetInformationToPlayer(int number, PlayerInFormationVo vo)
        {
            // Stores only the extracted row id, as SetPlayerOnPosition does; no id (a removed player)
            // stores row 0.
            this["player" + number + "_id"] = vo.PlayerId != null ? ExtractRowId(vo.PlayerId) : 0u;
            this["player" + number + "_grade"] = vo.Grade;
            this["p" + number + "_pass"] = vo.Passes;
            this["p" + number + "_pass_r"] = vo.PassesRatio;
            this["p" + number + "_tack"] = vo.Tackling;
            this["p" + number + "_tack_r"] = vo.TacklingRatio;
            this["p" + number + "_km"] = vo.DistanceRun;
            this["p" + number + "_shots"] = vo.Shots;
            this["p" + number + "_goals"] = vo.Goals;
            this["p" + number + "_ycards"] = vo.CardsYellow;
            this["p" + number + "_rcards"] = vo.CardsRed;
            this["p" + number + "_f_comm"] = vo.FoulsCommitted;
            this["p" + number + "_f_vic"] = vo.FoulsReceived;
        }
        #endregion
        
        
        public static FormationEntity GetFormationEntityFromPreset(FormationPresetEntity preset)
        {
            // The preset's database segment is stored as "formation_base_db", so every composite
            // id the new entity rebuilds points into the preset's database. No "licenced_club_id"
            // is added, so ClubId takes its plain club branch.
            var parameters = new Dictionary<string, object>();
            parameters.Add("formation_base_db", preset.FormationPresetDB);
            parameters.Add("club_id",ExtractRowId(preset.ClubId));
            parameters.Add("engagement",preset.Engagement);
            parameters.Add("formation_type_id",preset.FormationTypeId);
            parameters.Add("marking",preset.Marking);
            parameters.Add("offside_trap",preset.OffsideTrapActivated);
            parameters.Add("tactic",preset.Tactic);

            // Each slot stores only the row id extracted from the preset's composite player id.
            // Per-player statistics are not copied, and preset.GetPlayerIdByPosition reads
            // "player{n}_id" for all sixteen slots.
            parameters.Add("player1_id", ExtractRowId(preset.GetPlayerIdByPosition(1)));
            parameters.Add("player2_id", ExtractRowId(preset.GetPlayerIdByPosition(2)));
            parameters.Add("player3_id", ExtractRowId(preset.GetPlayerIdByPosition(3)));
            parameters.Add("player4_id", ExtractRowId(preset.GetPlayerIdByPosition(4)));
            parameters.Add("player5_id", ExtractRowId(preset.GetPlayerIdByPosition(5)));
            parameters.Add("player6_id", ExtractRowId(preset.GetPlayerIdByPosition(6)));
            parameters.Add("player7_id", ExtractRowId(preset.GetPlayerIdByPosition(7)));
            parameters.Add("player8_id", ExtractRowId(preset.GetPlayerIdByPosition(8)));
            parameters.Add("player9_id", ExtractRowId(preset.GetPlayerIdByPosition(9)));
            parameters.Add("player10_id", ExtractRowId(preset.GetPlayerIdByPosition(10)));
            parameters.Add("player11_id", ExtractRowId(preset.GetPlayerIdByPosition(11)));
            parameters.Add("player12_id", ExtractRowId(preset.GetPlayerIdByPosition(12)));
            parameters.Add("player13_id", ExtractRowId(preset.GetPlayerIdByPosition(13)));
            parameters.Add("player14_id", ExtractRowId(preset.GetPlayerIdByPosition(14)));
            parameters.Add("player15_id", ExtractRowId(preset.GetPlayerIdByPosition(15)));
            parameters.Add("player16_id", ExtractRowId(preset.GetPlayerIdByPosition(16)));

            // Special roles are reduced to row ids as well, so PlayerIdCaptain and the other role
            // getters rebuild them with the new "formation_base_db".
            parameters.Add("captain",ExtractRowId(preset.PlayerIdCaptain));
            parameters.Add("corner",ExtractRowId(preset.PlayerIdCorner));
            parameters.Add("freekick",ExtractRowId(preset.PlayerIdFreekick));
            parameters.Add("penalty",ExtractRowId(preset.PlayerIdPenalty));

            // The map has no match, card or statistic keys, so the new entity carries only
            // settings and player assignments.
            var entity = new FormationEntity(parameters);

            return entity;
        }

        #endregion
    }
}
