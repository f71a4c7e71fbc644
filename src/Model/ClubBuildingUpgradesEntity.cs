/*
 * Wraps one building-upgrade record: the upgrade's row id, a visibility flag and a "valid_till"
 * value, all read on demand.
 */
using System.Collections.Generic;

namespace ELVABEX.MVCS.Model
{
    public class ClubBuildingUpgradesEntity : Entity
    {
        public const string TypeName = "club_building_upgrades";

        public ClubBuildingUpgradesEntity(IDictionary<string, object> dictParams) : base(TypeName, dictParams)
        {
            // Id is set by the base constructor. An empty Id gives Postcondition.Check a false
            // condition with a ModelInvalidKeyException.
            Postcondition.Check((Id.Length > 0), new ModelInvalidKeyException());
        }

        /// <summary>
        /// Separate from the entity's own Id, which is what ClubBuildingUpgradesAggregate uses as
        /// its key.
        /// </summary>
        public uint BuildingUpgradesRowId
        {
            get
            {
                return MapToUInt("building_upgrades_id");
            }
        }

        public bool IsVisible
        {
            get
            {
                // True only when the stored value is exactly 1, so 0, 2 and -1 all give false.
                return MapToInt("visible") == 1;
            }
        }

        public uint ValidTill
        {
            get
            {
                // Read as an unsigned integer through MapToUInt; this class never compares it with
                // the current time.
                return MapToUInt("valid_till");
            }
        }
    }
}
