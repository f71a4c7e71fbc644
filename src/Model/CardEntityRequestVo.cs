/*
 * Builds a "card" RequestVo whose id is the card number as decimal text, so 42 gives "42", while
 * CardId keeps the int.
 */
namespace ELVABEX.MVCS.Model
{
    public class CardEntityRequestVo : RequestVo
    {
        public CardEntityRequestVo(int cardId)
            : base("card", cardId.ToString())
        {
            CardId = cardId;
        }

        public int CardId { get; set; }
    }
}
