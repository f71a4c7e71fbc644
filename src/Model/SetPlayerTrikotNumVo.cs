/*
 * A request carrying a player and the TrikotNumber to assign. The response code is inherited from
 * SetElemetVo.
 */
namespace ELVABEX.MVCS.Model
{
    public class SetPlayerTrikotNumVo : SetElemetVo
    {
        public SetPlayerTrikotNumVo(IPlayerMarketValuesEntity player, int trikotNum)
        {
            Player = player;
            TrikotNumber = trikotNum;
        }

        public int TrikotNumber { get; private set; }
        public IPlayerMarketValuesEntity Player { get; private set; }
    }
}
