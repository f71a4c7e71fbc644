/*
 * A request to apply a card to a player. The response code is inherited from SetElemetVo.
 */
namespace ELVABEX.MVCS.Model
{
    public class SetPlayerCardVo : SetElemetVo
    {
        public SetPlayerCardVo(CardEntity card, IPlayerMarketValuesEntity player)
        {
            Card = card;
            Player = player;
        }

        public CardEntity Card { get; private set; }
        public IPlayerMarketValuesEntity Player { get; private set; }
    }
}
