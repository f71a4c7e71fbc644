/*
 * Requests the user club's transfer watchlist and dispatches it on ResponseSignal, optionally
 * announcing each watched player first through TransferPlayerEntityChangedSignal. The exclusive
 * lock uses the constant request context rather than a per-request id and is released in
 * OnResponse. No loading indicator is shown.
 */
using System.Collections.Generic;

using ELVABEX.MVCS.Model;
using ELVABEX.MVCS.Service;

namespace ELVABEX.MVCS.Controller {
    public class DeliverTransferWatchlistCommand : RemoteCommand {
        private const string RequestContext = "transfersWatchlist";

        [Inject]
        public IDataStorage DataStorage { get; set; }

        [Inject]
        public TransferWatchlistResponseSignal ResponseSignal { get; set; }

        [Inject]
        public TransferPlayerEntityChangedSignal TransferPlayerEntityChangedSignal { get; set; }

        [Inject]
        public TransferWatchlistRequestVo RequestVo { get; set; }

        //***

        //***

        public override void Execute() {
            if (!StartExclusive(RequestContext))
                return;

            // The user's own club must already be in DataStorage; its row id and Ccode are sent as
            // club_id and club_db.
            var userClub = DataStorage.Get<ClubEntity>();

            var parameters = new Dictionary<string, object>();
            parameters.Add("club_id", Entity.ExtractRowId(userClub.Id));
            parameters.Add("club_db", userClub.Ccode);
            parameters.Add("action", "watchlistWithConfig");

            Service.GetData(RequestContext, parameters, OnResponse);
        }

        public void OnResponse(EntitiesResponseVo vo) {
            TransferWatchlistEntity transferWatchlist = null;

            if (vo.Entities.Count > 0) {
                // A watchlist is built only from a first entity of type result; otherwise null is
                // dispatched, as it is for an empty response.
                if (vo.Entities[0].Type == "result") {
                    transferWatchlist = new TransferWatchlistEntity(vo.Entities[0]);
                }

                // The per-player signals go out before the watchlist itself is dispatched.
                if (transferWatchlist != null && RequestVo.DispatchEveryEntityOnReceive) {
                    foreach (TransferPlayerEntity transferPlayer in transferWatchlist.WatchListAsAggregate) {
                        TransferPlayerEntityChangedSignal.Dispatch(new TransferPlayerEntityChangedVo(transferPlayer, false));
                    }
                }
            }

            ResponseSignal.Dispatch(new TransferWatchlistChangedVo(transferWatchlist, false));

            EndExclusive(RequestContext);
        }
    }
}
