/*
 * Typed view over a "v_shop_offer_states" record. The flag getters read booleans with false as the
 * default. Booster, Stars and Upgrades return nested data, or null when their key is missing.
 */
using System.Collections.Generic;
using FluorineFx;

namespace ELVABEX.MVCS.Model
{
    public class ShopOfferStatesEntity : Entity
    {
        public const string TypeName = "v_shop_offer_states";

        public ShopOfferStatesEntity(IDictionary<string, object> dictParams) : base("v_shop_offer_states", dictParams)
        {
            Postcondition.Check(Id.Length > 0, new ModelInvalidKeyException());
        }

        public ASObject Booster
        {
            get
            {
                // Null both for a missing key and for a value that is not an ASObject.
                if (ContainsKey("booster"))
                {
                    return this["booster"] as ASObject;
                }
                return null;
            }
        }

        public bool GlobalOffers
        {
            get
            {
                return MapToBool("global_offers", false);
            }
        }

        public bool OfferActive
        {
            get
            {
                return MapToBool("offer_active", false);
            }
        }

        public bool Premium
        {
            get
            {
                return MapToBool("premium", false);
            }
        }

        public ASObject Stars
        {
            get
            {
                if (ContainsKey("stars"))
                {
                    return this["stars"] as ASObject;
                }
                return null;
            }
        }

        public object[] Upgrades
        {
            get
            {
                if (ContainsKey("upgrades"))
                {
                    // Uses the same pattern with as object[], so a value of any other type also
                    // reads as null.
                    return this["upgrades"] as object[];
                }
                return null;
            }
        }

        public bool UserOffers
        {
            get
            {
                return MapToBool("user_offers", false);
            }
        }
    }
}
