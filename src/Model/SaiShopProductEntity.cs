/*
 * Combines shop product fields read from the record dictionary with client-side data.
 * CurrencyCode, LocalizedPrice, OldLocalizedPrice, PriceReductionPercentage and Price are plain
 * settable properties with no dictionary field behind them, so they stay null or 0 until other
 * code sets them. The optional fields use ContainsKey guards to choose what an absent key yields.
 */
using System;
using System.Collections.Generic;

namespace ELVABEX.MVCS.Model
{
    public class SaiShopProductEntity : Entity
    {
        public const string TypeName = "shop_product";

        public SaiShopProductEntity(IDictionary<string, object> dictParams) : base("shop_product", dictParams)
        {
            Postcondition.Check(Id.Length > 0, new ModelInvalidKeyException());
        }

        public int Credit
        {
            get
            {
                return MapToInt("credit", 0);
            }
        }

        public int CreditOld
        {
            get
            {
                return MapToInt("creditOld", 0);
            }
        }

        public string PackageId
        {
            get
            {
                return MapToString("packageId", string.Empty);
            }
        }

        public bool IsPromo
        {
            get
            {
                return MapToBool("promo", false);
            }
        }

        public DateTime ValidTo
        {
            get
            {
                return MapToDateTime("validTo", default(DateTime));
            }
        }

        public bool IsUserOffer
        {
            get
            {
                // An absent flag reads false without calling MapToBool.
                return ContainsKey("v_isUserOffer") ? MapToBool("v_isUserOffer", false) : false;
            }
        }

        public string UserOfferType
        {
            get
            {
                return MapToString("v_userOfferType", string.Empty);
            }
        }

        public DateTime UserOfferExpireDateTime
        {
            get
            {
                // DateTime.MinValue is passed as the default expiry.
                return MapToDateTime("v_userOfferExpireStamp", default(DateTime));
            }
        }

        public string RefPackageId
        {
            get
            {
                // Gives null when the key is absent but the mapped string when it is present, so
                // callers can tell a missing reference from an empty one.
                return ContainsKey("v_origPackageId") ? MapToString("v_origPackageId", string.Empty) : null;
            }
        }

        public string Text
        {
            get
            {
                return MapToString("text", string.Empty);
            }
        }

        public string Unit
        {
            get
            {
                return MapToString("unit", string.Empty);
            }
        }

        // Additional data
        public string CurrencyCode { get; set; }

        /// <summary>
        /// The old localized price and the reduction percentage are set together with
        /// LocalizedPrice by outside code; nothing here computes them.
        /// </summary>
        public string LocalizedPrice { get; set; }

        public string OldLocalizedPrice { get; set; }

        public float PriceReductionPercentage { get; set; }

        /// <summary>
        /// This Price is a float auto-property independent of the record, unlike the Price getters
        /// on the other offer entities.
        /// </summary>
        public float Price { get; set; }
    }
}
