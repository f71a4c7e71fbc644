/*
 * Builds a request whose key and id are both "transferwatchlist". It carries a
 * DispatchEveryEntityOnReceive flag, which is false when the argument is left out.
 */
namespace ELVABEX.MVCS.Model
{
    public class TransferWatchlistRequestVo : RequestVo
    {
        public bool DispatchEveryEntityOnReceive { get; private set; }

        public TransferWatchlistRequestVo(bool dispatchEveryEntityOnReceive = false) : base("transferwatchlist", "transferwatchlist")
        {
            DispatchEveryEntityOnReceive = dispatchEveryEntityOnReceive;
        }
    }
}
