/*
 * Holds card definitions keyed by the decimal string of the row id that Entity.ExtractRowId takes
 * from each card's Id. Cards can be looked up by id string, by numeric row id or by name, and
 * enumerated in unspecified dictionary order.
 */
using System.Collections;
using System.Collections.Generic;

namespace ELVABEX.MVCS.Model
{
    public class CardsAggregate : Aggregate, IEnumerable<CardEntity>
    {
        public const string TypeName = "v_constdatastoragecard";

        private readonly Dictionary<string, CardEntity> _cards = new Dictionary<string, CardEntity>();

        /// <summary>
        /// The array must not be null, or foreach throws NullReferenceException. Two cards whose
        /// Ids yield the same row id make Add throw ArgumentException.
        /// </summary>
        public CardsAggregate(CardEntity[] cards) : base(TypeName)
        {
            foreach (CardEntity card in cards)
            {
                _cards.Add(Entity.ExtractRowId(card.Id).ToString(), card);
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _cards.Values.GetEnumerator();
        }

        public new IEnumerator<CardEntity> GetEnumerator()
        {
            return _cards.Values.GetEnumerator();
        }

        public CardEntity GetCardById(string cardId)
        {
            CardEntity result;
            // Returns null when no card has the row id extracted from cardId.
            _cards.TryGetValue(Entity.ExtractRowId(cardId).ToString(), out result);
            return result;
        }

        /// <summary>
        /// Skips extraction: the number is converted directly into the same decimal-string key the
        /// constructor stored.
        /// </summary>
        public CardEntity GetCardByRowId(uint cardId)
        {
            CardEntity result;
            _cards.TryGetValue(cardId.ToString(), out result);
            return result;
        }

        /// <summary>
        /// Scans linearly and returns the first card whose Name equals cardName exactly, or null if
        /// none does. With duplicate names, the one returned depends on dictionary order.
        /// </summary>
        public CardEntity GetCardByName(string cardName)
        {
            foreach (CardEntity card in _cards.Values)
            {
                if (card.Name == cardName)
                {
                    return card;
                }
            }
            return null;
        }
    }
}
