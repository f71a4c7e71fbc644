/*
 * Reads two match settings from one record dictionary as integers. A missing, null or non-numeric
 * value gives 0 through MapToInt.
 */
using System.Collections;
using System.Collections.Generic;

namespace ELVABEX.MVCS.Model
{
    public class ConfigMatchEntity : Entity
    {
        public const string TypeName = "v_config_match";

        /// <summary>
        /// The Id comes from the base BuildId unchanged.
        /// </summary>
        public ConfigMatchEntity(IDictionary<string, object> dict)
            : base("v_config_match", dict)
        {
        }

        public int DeadlineHalftimeCards
        {
            get { return MapToInt("dt_deadline_halftime_cards"); }
        }

        public int EngagementDefault
        {
            get { return MapToInt("engagement_default"); }
        }
    }
}
