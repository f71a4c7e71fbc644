/*
 * Wraps a card-deck booster record whose only property exposes the nested "boosterpack" object as
 * a BoosterPackEntity.
 */
using System.Collections.Generic;
using FluorineFx;

namespace ELVABEX.MVCS.Model
{
    public class CardDeckBoosterEntity : Entity
    {
        public const string TypeName = "v_card_deck_booster";

        /// <summary>
        /// Ctor
        /// </summary>
        public CardDeckBoosterEntity(IDictionary<string, object> dictParams) : base(TypeName, dictParams)
        {
            Postcondition.Check((Id.Length > 0), new ModelInvalidKeyException());
        }

        public BoosterPackEntity BoosterPack
        {
            // Builds a new BoosterPackEntity on every get. The stored value must be an ASObject,
            // otherwise the cast throws InvalidCastException.
            get { return new BoosterPackEntity((ASObject)this["boosterpack"]); }
        }
    }
}
