/*
 * Indexes card stacks by the decimal string of their CardId. A stack can then be found from a card
 * id, replaced through AddOrUpdate, or enumerated. Both enumerators walk the dictionary values,
 * whose order is not defined.
 */
using System.Collections;
using System.Collections.Generic;

namespace ELVABEX.MVCS.Model
{
    public class CardStacksAggregate : Aggregate, IEnumerable<CardStackEntity>
    {
        public const string TypeName = "v_datastorage_cardstack";

        private readonly Dictionary<string, CardStackEntity> _cardStacks = new Dictionary<string, CardStackEntity>();

        /// <summary>
        /// A null array leaves the aggregate empty. Two stacks with the same CardId make
        /// Dictionary.Add throw ArgumentException.
        /// </summary>
        public CardStacksAggregate(CardStackEntity[] cardStacks = null) : base(TypeName)
        {
            if (cardStacks == null)
            {
                return;
            }
            foreach (CardStackEntity cs in cardStacks)
            {
                _cardStacks.Add(cs.CardId.ToString(), cs);
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _cardStacks.Values.GetEnumerator();
        }

        /// <summary>
        /// Overwrites any stack with the same CardId or adds a new one, so unlike the constructor
        /// it never throws on duplicates.
        /// </summary>
        public void AddOrUpdate(CardStackEntity cardStack)
        {
            if (_cardStacks.ContainsKey(cardStack.CardId.ToString()))
            {
                _cardStacks[cardStack.CardId.ToString()] = cardStack;
            }
            else
            {
                _cardStacks.Add(cardStack.CardId.ToString(), cardStack);
            }
        }

        public new IEnumerator<CardStackEntity> GetEnumerator()
        {
            return _cardStacks.Values.GetEnumerator();
        }

        /// <summary>
        /// The argument passes through Entity.ExtractRowId and the resulting number is turned into
        /// text. A stack is found only if that text equals a stored CardId string; otherwise
        /// TryGetValue leaves result null.
        /// </summary>
        public CardStackEntity GetCardStackByCardId(string cardId)
        {
            CardStackEntity result;
            _cardStacks.TryGetValue(Entity.ExtractRowId(cardId).ToString(), out result);
            return result;
        }
    }
}
