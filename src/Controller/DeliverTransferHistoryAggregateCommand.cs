/*
 * Delivers the transfer history of a club, answering from DataStorage when an aggregate is stored
 * under the request id and otherwise fetching it from the server. Both paths dispatch a
 * TransferHistoryAggregateChangedVo and release the exclusive lock taken with RequestVo.Id. Only
 * the server path shows and stops the loading indicator.
 */
using System.Collections.Generic;

using ELVABEX.MVCS.Model;
using ELVABEX.MVCS.Service;

namespace ELVABEX.MVCS.Controller {
    public class DeliverTransferHistoryAggregateCommand : RemoteCommand {
        [Inject]
        public IDataStorage DataStorage { get; set; }

        [Inject]
        public TransferHistoryAggregateResponseSignal ResponseSignal { get; set; }

        [Inject]
        public TransferHistoryAggregateRequestVo RequestVo { get; set; }

        [Inject]
        public ViewController ViewController { get; set; }

        //***

        private const string LoadingId = "deliverTransferHistoryAggreggate";

        //***

        //***

        public override void Execute() {
            if (!StartExclusive(RequestVo.Id))
                return;

            TransferHistoryAggregate transferHistoryAggregate = DataStorage.Get<TransferHistoryAggregate>(RequestVo.Id);

            if (transferHistoryAggregate == null) {
                ViewController.ShowLoading(LoadingId);

                // ClubId carries both a shard id and a row id: the shard id is passed as the
                // second argument and the row id becomes the club_id filter, with 0, 25, "stamp"
                // and "desc" passed through to the service.
                Service.GetElements("transfer_history", Entity.ExtractShardId(RequestVo.ClubId), new Dictionary<string, object>() { { "club_id", Entity.ExtractRowId(RequestVo.ClubId) } }, OnResponse, 0, 25, "stamp", "desc");
            } else {
                ResponseSignal.Dispatch(new TransferHistoryAggregateChangedVo(transferHistoryAggregate));

                EndExclusive(RequestVo.Id);
            }
        }

        public void OnResponse(EntitiesResponseVo responseVo) {
            TransferHistoryAggregate transferHistoryAggregate;

            if (responseVo.Entities.Count > 0) {
                var transferHistoryList = new List<TransferHistoryEntity>();

                foreach (Entity entity in responseVo.Entities) {
                    if (entity.Type != "transfer_history")
                        continue;

                    var transferHistory = new TransferHistoryEntity(entity);
                    transferHistoryList.Add(transferHistory);
                }

                transferHistoryAggregate = new TransferHistoryAggregate(RequestVo.ClubId, transferHistoryList.ToArray());
                // The aggregate is stored in DataStorage, where Execute looks aggregates up by
                // RequestVo.Id.
                DataStorage.AddOrUpdate(transferHistoryAggregate);

            } else {
                transferHistoryAggregate = new TransferHistoryAggregate(RequestVo.ClubId);

                // With no entities, an empty aggregate is dispatched and any stored entry for this
                // id is removed, so the next Execute finds nothing cached and fetches again.
                DataStorage.RemoveById(RequestVo.Id);
            }

            ViewController.StopLoading(LoadingId);

            ResponseSignal.Dispatch(new TransferHistoryAggregateChangedVo(transferHistoryAggregate));

            EndExclusive(RequestVo.Id);
        }
    }
}
