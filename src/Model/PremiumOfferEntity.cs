/*
 * Typed view over a "v_shop_premium_offer" record that combines booster, card, duration and price
 * fields with two package ids. Scalar getters read through the Entity mapping helpers with 0,
 * false or empty-string defaults. BoosterInfos returns the raw array for callers to unpack.
 */
using System;
using System.Collections.Generic;

namespace ELVABEX.MVCS.Model
{
    public class PremiumOfferEntity : Entity
    {
        public const string TypeName = "v_shop_premium_offer";

        public PremiumOfferEntity(IDictionary<string, object> dictParams) : base("v_shop_premium_offer", dictParams)
        {
            // A record without a usable Id is rejected with ModelInvalidKeyException.
            Postcondition.Check(Id.Length > 0, new ModelInvalidKeyException());
        }

        public int BoosterAmount
        {
            get
            {
                return MapToInt("booster_amount", 0);
            }
        }

        public object[] BoosterInfos
        {
            get
            {
                // A direct cast: a stored null passes through as null, while a value of any other
                // type throws InvalidCastException.
                return (object[])this["booster_infos"];
            }
        }

        public uint CardRowId
        {
            get
            {
                // The card id is read as an unsigned number, with 0 as the default.
                return MapToUInt("card_id", 0);
            }
        }

        public int CardAmount
        {
            get
            {
                return MapToInt("card_amount", 0);
            }
        }

        public int Days
        {
            get
            {
                return MapToInt("days", 0);
            }
        }

        public DateTime EndtimeDateTime
        {
            get
            {
                // The end time comes from the "endstamp" field; DateTime.MinValue is passed as the
                // default.
                return MapToDateTime("endstamp", default(DateTime));
            }
        }

        public bool IsFree
        {
            get
            {
                return MapToBool("isFree", false);
            }
        }

        public string Name
        {
            get
            {
                return MapToString("name", string.Empty);
            }
        }

        public string OfferType
        {
            get
            {
                return MapToString("type", string.Empty);
            }
        }

        public string OrigSaiPackageId
        {
            get
            {
                // The original package id and the current one come from the separate fields
                // "v_origSaiPackageId" and "v_saiPackageId".
                return MapToString("v_origSaiPackageId", string.Empty);
            }
        }

        public int Price
        {
            get
            {
                return MapToInt("price", 0);
            }
        }

        public string SaiPackageId
        {
            get
            {
                return MapToString("v_saiPackageId", string.Empty);
            }
        }
    }
}
