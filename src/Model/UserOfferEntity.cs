/*
 * Typed view over a "v_user_offer" record. The text fields are mapped strings with empty defaults,
 * while Data, Price and RemainingTime return raw stored values for callers to interpret. SoldOut
 * is a client-side flag that is not part of the record.
 */
using System.Collections.Generic;
using FluorineFx;

namespace ELVABEX.MVCS.Model
{
    public class UserOfferEntity : Entity
    {
        public const string TypeName = "v_user_offer";

        public UserOfferEntity(IDictionary<string, object> dictParams) : base("v_user_offer", dictParams)
        {
            Postcondition.Check(Id.Length > 0, new ModelInvalidKeyException());
        }

        public string ClientType
        {
            get
            {
                return MapToString("clientType", string.Empty);
            }
        }

        public object Data
        {
            get
            {
                // Returns the stored object with no conversion; callers must cast it themselves.
                return this["data"];
            }
        }

        public string HandlerId
        {
            get
            {
                return MapToString("handlerId", string.Empty);
            }
        }

        public string OfferHeadline
        {
            get
            {
                return MapToString("offerHeadline", string.Empty);
            }
        }

        public string OfferText
        {
            get
            {
                return MapToString("offerText", string.Empty);
            }
        }

        public string OfferType
        {
            get
            {
                return MapToString("offerType", string.Empty);
            }
        }

        public ASObject Price
        {
            get
            {
                // Null when the stored price is not an ASObject.
                return this["price"] as ASObject;
            }
        }

        public object RemainingTime
        {
            get
            {
                // Returned unconverted, so the caller decides how to read the remaining time.
                return this["remainingTime"];
            }
        }

        /// <summary>
        /// A plain auto-property, false until other code sets it; no record field backs it.
        /// </summary>
        public bool SoldOut { get; set; }
    }
}
