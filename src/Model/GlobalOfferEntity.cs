/*
 * Typed view over a "global_shop_offer" record, including its nested package list. PackageItems
 * turns the raw array under "v_package_items" into GlobalOfferPackageItemEntity objects, so each
 * nested item goes through that class's own Id check. The other getters read scalar fields with 0
 * or empty-string defaults.
 */
using System.Collections.Generic;
using FluorineFx;

namespace ELVABEX.MVCS.Model
{
    public class GlobalOfferEntity : Entity
    {
        public const string TypeName = "global_shop_offer";

        public GlobalOfferEntity(IDictionary<string, object> dictParams) : base("global_shop_offer", dictParams)
        {
            Postcondition.Check(Id.Length > 0, new ModelInvalidKeyException());
        }

        public string AccountId
        {
            get
            {
                // The account id comes from MapToForeignId over the "account_id" and "account_db"
                // fields, with "account" as the first argument.
                return MapToForeignId("account", "account_id", "account_db");
            }
        }

        public int Bought
        {
            get
            {
                return MapToInt("bought", 0);
            }
        }

        public uint ExpiredStamp
        {
            get
            {
                return MapToUInt("expired_stamp", 0);
            }
        }

        public string Status
        {
            get
            {
                return MapToString("status", string.Empty);
            }
        }

        public List<GlobalOfferPackageItemEntity> PackageItems
        {
            get
            {
                // The field must hold an object[]; the explicit cast throws InvalidCastException
                // for a value of any other type.
                object[] array = (object[])this["v_package_items"];
                List<GlobalOfferPackageItemEntity> list = new List<GlobalOfferPackageItemEntity>();
                // A fresh list is built on every read, so repeated access repeats the conversion
                // and the Id checks.
                foreach (object item in array)
                {
                    // Each element must be an ASObject, which is handed to the item constructor as
                    // its dictionary; an item without an Id makes that constructor throw
                    // ModelInvalidKeyException.
                    list.Add(new GlobalOfferPackageItemEntity((ASObject)item));
                }
                return list;
            }
        }

        public string PackageName
        {
            get
            {
                return MapToString("v_package_name", string.Empty);
            }
        }

        public int Price
        {
            get
            {
                return MapToInt("v_package_price", 0);
            }
        }

        public int MaxBuy
        {
            get
            {
                return MapToInt("v_max_buy", 0);
            }
        }
    }
}
