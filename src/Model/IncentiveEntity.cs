/*
 * Typed view over an "incentive" record with a nested item list. PackageItems converts the raw
 * array under "v_incentive_package_items" into IncentivePackageItemEntity objects, each running
 * its own Id check. The account id and package name are read with the Entity mapping helpers.
 */
using System.Collections.Generic;
using FluorineFx;

namespace ELVABEX.MVCS.Model
{
    public class IncentiveEntity : Entity
    {
        public const string TypeName = "incentive";

        public IncentiveEntity(IDictionary<string, object> dictParams) : base("incentive", dictParams)
        {
            Postcondition.Check(Id.Length > 0, new ModelInvalidKeyException());
        }

        public string AccountId
        {
            get
            {
                // Derived by MapToForeignId from the "account_id" and "account_db" fields, with
                // "account" as the first argument.
                return MapToForeignId("account", "account_id", "account_db");
            }
        }

        public string PackageName
        {
            get
            {
                return MapToString("v_package_name", string.Empty);
            }
        }

        public List<IncentivePackageItemEntity> PackageItems
        {
            get
            {
                // The explicit cast throws InvalidCastException if the field holds anything other
                // than an object[].
                object[] array = (object[])this["v_incentive_package_items"];
                List<IncentivePackageItemEntity> list = new List<IncentivePackageItemEntity>();
                foreach (object item in array)
                {
                    // Each element must be an ASObject; a new list is built on every read.
                    list.Add(new IncentivePackageItemEntity((ASObject)item));
                }
                return list;
            }
        }
    }
}
