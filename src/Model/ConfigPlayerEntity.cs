/*
 * Exposes player rules from one record dictionary: integer limits, list-valued settings, a fixed
 * list of sort-criteria labels and a mapping from nature names to label keys. The bruise and
 * injury checks both compare a day count against BruisedMaxDays, so together they split positive
 * day counts at that limit.
 */
using System.Collections;
using System.Collections.Generic;

namespace ELVABEX.MVCS.Model
{
    public class ConfigPlayerEntity : Entity
    {
        public const string TypeName = "v_config_player";

        /// <summary>
        /// GetPlayerSortCriteria builds this on first use and then shares it. Callers get the same
        /// list instance on every call, so any change they make persists.
        /// </summary>
        private List<string> _playerSortCriteria;

        public ConfigPlayerEntity(IDictionary<string, object> dict)
            : base("v_config_player", dict)
        {
            
        }

        public int BruisedMaxDays
        {
            get { return MapToInt("bruised_max"); }
        }

        /// <summary>
        /// MapToArrayList copies an object[] value element by element. Any other value gives an
        /// empty list.
        /// </summary>
        public ArrayList ContractDurations
        {
            get { return MapToArrayList("contract_durations"); }
        }

        public int LongContractDuration
        {
            get { return MapToInt("long_contract_duration"); }
        }

        //----------------- MAX ---------------------
        public int MaxAge
        {
            get { return MapToInt("max_age"); }
        }

        public int MaxStrength
        {
            get { return MapToInt("max_strength"); }
        }

        public int MaxTalentSlots
        {
            get { return MapToInt("max_talent_slots"); }
        }

        //--------------- MIN -----------------------
        public int MinAge
        {
            get { return MapToInt("min_age"); }
        }

        public int MinStrength
        {
            get { return MapToInt("min_strength"); }
        }

        public ArrayList Natures
        {
            get { return MapToArrayList("natures"); }
        }

        //---------------------------------------------
        public ArrayList Positions
        {
            get { return MapToArrayList("positions"); }
        }

        public List<int> TalentpointsPerTalentLevel
        {
            // Each element goes through Convert.ToInt32, so a non-numeric element throws rather
            // than being skipped.
            get { return MapToIntList("talent_points_per_talent_level"); }
        }

        public ArrayList Talents
        {
            get { return MapToArrayList("talents"); }
        }

        public List<string> GetPlayerSortCriteria()
        {
            if (_playerSortCriteria != null)
                return _playerSortCriteria;

            return _playerSortCriteria = new List<string>
            {
                "label_strength", //player strength
                "label_stamina", //stamina
                "label_mental", //mental force
                "label_energy", //energy
                "label_foot", //foot
                "label_xp", //xp
                "label_keeping", //keeping strength
                "label_tackling", //tackling strength
                "label_midfield", //midfield strength
                "label_wingplay", //wingplay strength
                "label_offense", //offense strength
                "label_nature", //nature
                "label_age", //age
                "label_contract", //contract
                "label_mv" //MV
            };
        }

        /// <summary>
        /// Five nature names map to differently spelled label keys. Any other name, including an
        /// empty one, gets the "label_" prefix, for example "lazy" becomes "label_lazy".
        /// </summary>
        public string GetNatureTmxId(string nature)
        {
            switch (nature)
            {
                case "steady":
                    return "label_reliable";

                case "hard-working":
                    return "label_diligent";

                case "liked":
                    return "label_popular";

                case "aggressive":
                    return "label_aggressiv";

                case "unflexible":
                    return "label_inflexible";

                default:
                    return "label_" + nature;
            }
        }

        public bool IsBruised(int days)
        {
            // True for 1 through BruisedMaxDays inclusive. Example with BruisedMaxDays 3: 0 gives
            // false, 3 gives true, and 4 gives false, for which IsInjured returns true.
            return days > 0 && !(days > BruisedMaxDays);
        }

        public bool IsInjured(int days)
        {
            // True for counts above BruisedMaxDays. The limit is read from the dictionary again on
            // each call.
            return days > BruisedMaxDays;
        }
    }
}
