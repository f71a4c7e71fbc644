/*
 * A request carrying a transfer market player and the bid amount. The response code is inherited
 * from SetElemetVo.
 */
namespace ELVABEX.MVCS.Model
{
    public class TransferPlayerBidVo : SetElemetVo
    {
        public TransferPlayerBidVo(ITransferMarketEntity transferPlayer, int bid)
        {
            TransferPlayer = transferPlayer;
            Bid = bid;
        }

        public int Bid { get; private set; }
        public ITransferMarketEntity TransferPlayer { get; private set; }
    }
}
