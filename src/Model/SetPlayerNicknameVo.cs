/*
 * A request to set a nickname, carrying the player, the card used and the new name. All three are
 * fixed at construction, and the base class holds the response code.
 */
namespace ELVABEX.MVCS.Model
{
    public class SetPlayerNicknameVo : SetElemetVo
    {
        public SetPlayerNicknameVo(IPlayerMarketValuesEntity player, CardEntity card, string nickname)
        {
            Player = player;
            Card = card;
            Nickname = nickname;
            
        }
       
        public string Nickname { get; private set; }
        public CardEntity Card { get; private set; }
        public IPlayerMarketValuesEntity Player { get; private set; }
    }
}
