/*
 * Plain mutable record of one card on cooldown: the context string, the card id and the stamp it
 * was played.
 */
namespace ELVABEX.MVCS.Model
{
    public class CardInCooldownVo
    {
        public string Context;
        public int CardId;
        public int PlayStamp;

        public CardInCooldownVo() 
        {
        }
        
        public CardInCooldownVo(string context, int cardId, int playStamp)
        {
            Context = context;
            CardId = cardId;
            PlayStamp = playStamp;
        }
    }
}
