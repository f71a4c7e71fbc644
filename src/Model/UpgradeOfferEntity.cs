/*
 * Typed view over an "upgrade_offer" record that also maps the offer's Name to localization and
 * sprite keys. GetLocaId and GetSpriteName each switch on Name, map a fixed set of names to
 * specific keys and otherwise build the key from a prefix plus Name. The two switches cover
 * different sets of names. Several getters are guarded by ContainsKey, so an absent field yields a
 * chosen sentinel (-1, false, 0 or null).
 */
using System.Collections.Generic;

namespace ELVABEX.MVCS.Model
{
    public class UpgradeOfferEntity : Entity
    {
        /// <summary>
        /// Values to compare with Status; an absent status reads as null and matches neither.
        /// </summary>
        public const string StatusActive = "active";

        public const string StatusExpired = "expired";

        public const string TypeName = "upgrade_offer";

        public UpgradeOfferEntity(IDictionary<string, object> dictParams) : base("upgrade_offer", dictParams)
        {
            Postcondition.Check(Id.Length > 0, new ModelInvalidKeyException());
        }

        /// <summary>
        /// Builds the localization key for this upgrade from Name.
        /// </summary>
        public string GetLocaId()
        {
            // Example: "stamford" gives "label_upgradename_stamford_licensed", while
            // "mancity_stadium" gives "label_upgradename_etihad".
            switch (Name)
            {
                case "anfield_stadium":
                    {
                        return "label_upgradename_liverpool";
                    }
                case "benfica_stadium":
                    {
                        return "label_upgradename_benficastadium";
                    }
                case "business_center":
                    {
                        return "label_upgradename_business";
                    }
                case "juventus_stadium":
                    {
                        return "label_upgradename_juventus";
                    }
                case "mancity_stadium":
                    {
                        return "label_upgradename_etihad";
                    }
                case "stamford":
                    {
                        return "label_upgradename_stamford_licensed";
                    }
                case "def_training":
                    {
                        return "label_upgradename_training_def";
                    }
                case "kep_training":
                    {
                        return "label_upgradename_training_kep";
                    }
                case "mid_training":
                    {
                        return "label_upgradename_training_mid";
                    }
                case "off_training":
                    {
                        return "label_upgradename_training_off";
                    }
                case "wng_training":
                    {
                        return "label_upgradename_training_wng";
                    }
                default:
                    {
                        // Example: "youth_school_def" has no case here and gives
                        // "label_upgradename_youth_school_def"; an empty Name gives just
                        // "label_upgradename_".
                        return (("label_upgradename_" + this.Name));
                    }
            }
        }

        /// <summary>
        /// Builds the sprite name for this upgrade's large thumbnail from Name.
        /// </summary>
        public string GetSpriteName()
        {
            string value;
            // The youth-school names and "benfica" have cases here but not in GetLocaId, so adding
            // a special name may mean editing both switches.
            switch (this.Name)
            {
                case "anfield_stadium":
                    {
                        value = "thumb_large_anfield";
                        break;
                    }
                case "benfica_stadium":
                    {
                        value = "thumb_large_benfica_stadium";
                        break;
                    }
                case "business_center":
                    {
                        value = "thumb_large_office";
                        break;
                    }
                case "def_training":
                    {
                        value = "thumb_large_training_def";
                        break;
                    }
                case "kep_training":
                    {
                        value = "thumb_large_training_kep";
                        break;
                    }
                case "mid_training":
                    {
                        value = "thumb_large_training_mid";
                        break;
                    }
                case "off_training":
                    {
                        value = "thumb_large_training_off";
                        break;
                    }
                case "wng_training":
                    {
                        value = "thumb_large_training_wng";
                        break;
                    }
                case "youth_school_def":
                    {
                        value = "thumb_large_youth_def";
                        break;
                    }
                case "youth_school_mid":
                    {
                        value = "thumb_large_youth_mid";
                        break;
                    }
                case "youth_school_off":
                    {
                        value = "thumb_large_youth_off";
                        break;
                    }
                case "youth_school_wng":
                    {
                        value = "thumb_large_youth_wng";
                        break;
                    }
                // "benfica" and "benfica_stadium" are separate names with different sprites.
                case "benfica":
                    {
                        value = "thumb_large_youth_benfica";
                        break;
                    }
                case "juventus_stadium":
                    {
                        value = "thumb_large_juventus";
                        break;
                    }
                case "mancity_stadium":
                    {
                        value = "thumb_large_etihad";
                        break;
                    }
                case "stamford":
                    {
                        value = "thumb_large_chelsea";
                        break;
                    }
                default:
                    {
                        // Example: an unlisted name "arena" gives "thumb_large_arena".
                        value = ("thumb_large_" + this.Name);
                        break;
                    }
            }
            return (value);
        }

        public string BuildingCategory
        {
            get
            {
                return MapToString("arena_building_category", string.Empty);
            }
        }

        public uint BuildingUpgradesRowId
        {
            get
            {
                return MapToUInt("building_upgrades_id", 0);
            }
        }

        /// <summary>
        /// Read as an unsigned number from "v_card_name", with 0 as the default.
        /// </summary>
        public uint CardName
        {
            get
            {
                return MapToUInt("v_card_name", 0);
            }
        }

        public uint CardRowId
        {
            get
            {
                return MapToUInt("card_id", 0);
            }
        }

        public uint ClubBuildingRowId
        {
            get
            {
                // The club building id comes from "v_clubBuildingId", which is separate from the
                // building upgrades id above.
                return MapToUInt("v_clubBuildingId", 0);
            }
        }

        public int ContractDuration
        {
            get
            {
                return MapToInt("contract_duration", 0);
            }
        }

        public int DiscountPrice
        {
            get
            {
                // -1 marks an absent discount price, so 0 remains a valid discounted price.
                return ContainsKey("v_discountPrice") ? MapToInt("v_discountPrice", 0) : -1;
            }
        }

        public string Name
        {
            get
            {
                return MapToString("name", string.Empty);
            }
        }

        public bool IsDiscounted
        {
            get
            {
                // An absent discount flag reads false.
                return ContainsKey("v_isDiscounted") ? MapToBool("v_isDiscounted", false) : false;
            }
        }

        public bool IsVisible
        {
            get
            {
                // Visible only when the field is present and maps to exactly 1; an absent field, 0
                // or any other number reads false.
                return ContainsKey("v_visible") ? (MapToInt("v_visible", 0) == 1) : false;
            }
        }

        public int Price
        {
            get
            {
                return MapToInt("price", 0);
            }
        }

        public bool Purchasable
        {
            get
            {
                // Unlike the guarded flags, this one is read directly, with false as the default.
                return MapToBool("v_purchasable", false);
            }
        }

        public int RemainingDays
        {
            get
            {
                // Absent remaining days read as 0.
                return ContainsKey("v_remainingDays") ? MapToInt("v_remainingDays", 0) : 0;
            }
        }

        public string Status
        {
            get
            {
                // Null when the key is absent, otherwise the mapped string; compare it with
                // StatusActive and StatusExpired.
                return ContainsKey("v_status") ? MapToString("v_status", string.Empty) : null;
            }
        }

        public int UpgradeValue
        {
            get
            {
                return MapToInt("upgrade_value", 0);
            }
        }

        public int UpgradeValue2
        {
            get
            {
                return MapToInt("upgrade_value2", 0);
            }
        }
    }
}
