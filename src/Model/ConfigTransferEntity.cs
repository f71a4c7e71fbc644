using System.Collections;
using System.Collections.Generic;

namespace ELVABEX.MVCS.Model
{
    /// <summary>
    /// Transfer rule settings; numeric keys that are absent read as 0.
    /// </summary>
    public class ConfigTransferEntity : Entity
    {
        public const string TypeName = "v_config_transfer";

        public ConfigTransferEntity(IDictionary<string, object> dict)
            : base("v_config_transfer", dict)
        {
        }
        
        /// <summary>
        /// Gets the max player strength.
        /// </summary>
        /// <value>The max player strength.</value>
        public float MaxPlayerStrength
        {
            get { return MapToFloat("max_transfer_player_strength"); }
        }

        /// <summary>
        /// Gets the max observe slots.
        /// </summary>
        /// <value>The max observe slots.</value>
        public float MaxObserveSlots
        {
            get { return MapToFloat("max_observe_slots"); }
        }

        /// <summary>
        /// Gets the next bid PCT.
        /// </summary>
        /// <value>The next bid PCT.</value>
        public float NextBidPct
        {
            get { return MapToFloat("next_bid_pct"); }
        }

        /// <summary>
        /// Gets the actual bids - amount of attendees
        /// </summary>
        /// <value>The actual bids.</value>
        public int ActualBids
        {
            get { return GetActualBids(); }
        }
        
        /// <summary>
        /// Counts the entries of the bid list; a missing key or a value that is not an object array
        /// gives 0 rather than throwing.
        /// </summary>
        private int GetActualBids()
        {
            if (!ContainsKey("actual_bids_transfer_player"))
                return 0;

            var abTp = this["actual_bids_transfer_player"] as object[];

            if (abTp == null)
                return 0;

            return abTp.Length;
        }
    }
}
