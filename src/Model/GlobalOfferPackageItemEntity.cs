/*
 * Typed view over one item of a global shop offer package, built from the nested ASObjects that
 * GlobalOfferEntity.PackageItems passes in; getters read the amount, the type and optional extra
 * data.
 */
using System.Collections.Generic;
using FluorineFx;

namespace ELVABEX.MVCS.Model
{
    public class GlobalOfferPackageItemEntity : Entity
    {
        public const string TypeName = "global_shop_offer_package_item";

        public GlobalOfferPackageItemEntity(IDictionary<string, object> dictParams) : base("global_shop_offer_package_item", dictParams)
        {
            Postcondition.Check(Id.Length > 0, new ModelInvalidKeyException());
        }

        public int Amount
        {
            get
            {
                return MapToInt("amount", 0);
            }
        }

        public string PackageType
        {
            get
            {
                return MapToString("type", string.Empty);
            }
        }

        public ASObject Data
        {
            get
            {
                // Both a missing key and a non-ASObject value give null, so callers must handle
                // null before using the data.
                if (ContainsKey("v_data"))
                {
                    return this["v_data"] as ASObject;
                }
                return null;
            }
        }
    }
}
