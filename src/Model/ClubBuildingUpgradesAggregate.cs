/*
 * Keeps building-upgrade entities keyed by the uint row id that Entity.ExtractRowId takes from
 * each entity's Id. Upgrades can then be looked up by an id string, added or replaced, and
 * enumerated. Unlike CardStacksAggregate, the dictionary key is the number itself rather than its
 * text, and it comes from the entity Id rather than from a field. Enumeration order follows the
 * dictionary and is not defined.
 */
using System.Collections;
using System.Collections.Generic;

namespace ELVABEX.MVCS.Model
{
    public class ClubBuildingUpgradesAggregate : Aggregate, IEnumerable<ClubBuildingUpgradesEntity>
    {
        public const string TypeName = "v_datastorage_building_upgrades";

        private readonly Dictionary<uint, ClubBuildingUpgradesEntity> _buildingUpgrades = new Dictionary<uint, ClubBuildingUpgradesEntity>();

        /// <summary>
        /// A null array gives an empty aggregate. Duplicate row ids within the array make Add throw
        /// ArgumentException.
        /// </summary>
        public ClubBuildingUpgradesAggregate(ClubBuildingUpgradesEntity[] buildingUpgrades = null) : base(TypeName)
        {
            if (buildingUpgrades == null)
            {
                return;
            }
            foreach (ClubBuildingUpgradesEntity bu in buildingUpgrades)
            {
                _buildingUpgrades.Add(Entity.ExtractRowId(bu.Id), bu);
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _buildingUpgrades.Values.GetEnumerator();
        }

        /// <summary>
        /// The key is computed once and used for both the lookup and the write. An upgrade with the
        /// same row id is therefore replaced, never added twice.
        /// </summary>
        public void AddOrUpdate(ClubBuildingUpgradesEntity buildingUpgrade)
        {
            uint key = Entity.ExtractRowId(buildingUpgrade.Id);
            if (_buildingUpgrades.ContainsKey(key))
            {
                _buildingUpgrades[key] = buildingUpgrade;
            }
            else
            {
                _buildingUpgrades.Add(key, buildingUpgrade);
            }
        }

        public new IEnumerator<ClubBuildingUpgradesEntity> GetEnumerator()
        {
            return _buildingUpgrades.Values.GetEnumerator();
        }

        /// <summary>
        /// Converts the id string with the same extraction used for storage, and returns null when
        /// nothing matches.
        /// </summary>
        public ClubBuildingUpgradesEntity GetBuildingUpgradeById(string id)
        {
            ClubBuildingUpgradesEntity result;
            _buildingUpgrades.TryGetValue(Entity.ExtractRowId(id), out result);
            return result;
        }
    }
}
