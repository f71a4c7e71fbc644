/*
 * Typed view over a card offer record: the constructor demands an Id, and the getters read the
 * card, offer text and price fields from the record dictionary on each access.
 */
using System.Collections.Generic;

namespace ELVABEX.MVCS.Model
{
    public class CardOfferEntity : Entity
    {
        public const string TypeName = "card_offer";

        /// <summary>
        /// The base constructor receives the literal "card_offers" as its type string; construction
        /// then requires a non-empty Id.
        /// </summary>
        public CardOfferEntity(IDictionary<string, object> dictParams) : base("card_offers", dictParams)
        {
            Postcondition.Check(Id.Length > 0, new ModelInvalidKeyException());
        }

        public int CardId
        {
            get
            {
                return MapToInt("card_id", 0);
            }
        }

        public string CardName
        {
            get
            {
                return MapToString("v_card_name", string.Empty);
            }
        }

        public string OfferText
        {
            get
            {
                return MapToString("v_offer_text", string.Empty);
            }
        }

        public int Price
        {
            get
            {
                return MapToInt("v_price", 0);
            }
        }
    }
}
