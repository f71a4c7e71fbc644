/*
 * Carries the player to sell. The response code comes from SetElemetVo.
 */
namespace ELVABEX.MVCS.Model
{
    public class SellPlayerVo : SetElemetVo
    {
        public SellPlayerVo(IPlayerMarketValuesEntity player)
        {
            Player = player;
        }

        public IPlayerMarketValuesEntity Player { get; private set; }
    }
}
