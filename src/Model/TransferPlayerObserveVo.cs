/*
 * A request to add a transfer market player to observation or remove one. A single watch flag
 * drives IsAdded, IsDeleted and the WatchMode text, which is "set" or "delete". Building it
 * without the flag means add.
 */
namespace ELVABEX.MVCS.Model
{
    public class TransferPlayerObserveVo : SetElemetVo
    {
        private readonly bool _watchMode;

        public TransferPlayerObserveVo(ITransferMarketEntity transferPlayer, bool watch = true)
        {
            // The flag is readonly, so a request that removes a player needs a new object rather
            // than a change to this one.
            _watchMode = watch;
            TransferPlayer = transferPlayer;
        }

        public string WatchMode
        {
            get { return GetWatchModeAsString(); }
        }

        public bool IsDeleted
        {
            get { return !_watchMode; }
        }

        public bool IsAdded
        {
            get { return _watchMode; }
        }

        private string GetWatchModeAsString()
        {
            return _watchMode ? "set" : "delete";
        }

        public ITransferMarketEntity TransferPlayer { get; private set; }
    }
}
