/*
 * A request that pairs a player with a PlayerPropsVo whose training type may have been changed
 * locally. The base class records the response code.
 */
namespace ELVABEX.MVCS.Model
{
    public class SetPlayerTrainingTypeVo : SetElemetVo
    {
        public SetPlayerTrainingTypeVo(IPlayerMarketValuesEntity player, PlayerPropsVo playerPropsVo)
        {
            Player = player;
            PropsVo = playerPropsVo;
        }

        public IPlayerMarketValuesEntity Player { get; private set; }
        public PlayerPropsVo PropsVo { get; private set; }
    }
}
