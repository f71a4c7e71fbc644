/*
 * A request that pairs a chosen PlayerContractsVo offer with the player it is for. The response
 * code comes from SetElemetVo.
 */
namespace ELVABEX.MVCS.Model
{
    public class SetPlayerContractVo : SetElemetVo
    {
        public SetPlayerContractVo(PlayerContractsVo contract, IPlayerMarketValuesEntity player)
        {
            Contract = contract;
            Player = player;
        }

        public PlayerContractsVo Contract { get; private set; }
        public IPlayerMarketValuesEntity Player { get; private set; }
    }
}
