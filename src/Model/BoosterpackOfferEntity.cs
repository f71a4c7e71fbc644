/*
 * Wraps one "boosterpack_offers" record that arrives as a string-to-object dictionary and exposes
 * its fields as typed read-only properties. Each getter reads the dictionary through the Entity
 * mapping helpers on every access, so nothing is cached and values track the underlying
 * dictionary.
 */
#region Using Directives

using FluorineFx;
using System;
using System.Collections.Generic;

#endregion

namespace ELVABEX.MVCS.Model
{
    #region Classes

    public class BoosterpackOfferEntity : Entity
    {
        #region Constructors

        public BoosterpackOfferEntity(IDictionary<string, object> dictParams)
            : base(TypeName, dictParams)
        {
            // Construction fails with ModelInvalidKeyException unless the base constructor left a
            // non-empty Id.
            Postcondition.Check(Id.Length > 0, new ModelInvalidKeyException());
        }

        #endregion

        #region Properties

        public int AdditionalAmount { get { return MapToInt("v_additional_amount", 0); } }
        public int Amount { get { return MapToInt("amount", 0); } }
        /// <summary>
        /// default(DateTime) is DateTime.MinValue, which is the value passed as the default for a
        /// missing end time.
        /// </summary>
        public DateTime EndtimeDateTime { get { return MapToDateTime("endtime", default(DateTime)); } }
        public string PackType { get { return MapToString("type", string.Empty); } }

        public int CardsInPack { get { return MapToInt("v_cards_in_pack", 0); } }
        public bool IsRandom { get { return MapToBool("v_is_random", false); } }
        public string OfferText { get { return MapToString("v_offer_text", string.Empty); } }
        public string PackName { get { return MapToString("v_boosterpack_name", string.Empty); } }

        /// <summary>
        /// The as cast gives null instead of throwing when the stored value is not an ASObject.
        /// </summary>
        public ASObject RandContent { get { return this["v_rand_content"] as ASObject; } }
        public string Rarity { get { return MapToString("v_boosterpack_rarity", string.Empty); } }
        public int Price { get { return MapToInt("v_price", 0); } }

        #endregion

        #region Constants

        public const string TypeName = "boosterpack_offers";

        #endregion
    }

    #endregion
}
