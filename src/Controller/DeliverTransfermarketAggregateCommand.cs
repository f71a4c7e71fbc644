/*
 * Delivers the transfer market listing for a filter. It uses an aggregate found in DataStorage
 * under the id built from Vo.Id, or otherwise queries the transfers data with the filter's
 * dictionary. Both paths dispatch a TransfermarketAggregateVo and release the exclusive lock keyed
 * by Vo.Id, and the loading indicator appears only on the server path.
 */
using System.Collections.Generic;

using ELVABEX.MVCS.Model;
using ELVABEX.MVCS.Service;

namespace ELVABEX.MVCS.Controller {
    public class DeliverTransfermarketAggregateCommand : RemoteCommand {
        [Inject]
        public IDataStorage DataStorage { get; set; }

        [Inject]
        public TransfermarketAggregateResponseSignal ResponseSignal { get; set; }

        [Inject]
        public TransfermarketAggregateRequestVo Vo { get; set; }

        [Inject]
        public ViewController ViewController { get; set; }

        //***

        private const string LoadingId = "deliverTransferMarketAggregate";

        //***

        //***

        public override void Execute() {
            if (!StartExclusive(Vo.Id))
                return;

            // The lock uses Vo.Id directly, while the cache lookup uses the id that BuildId
            // derives from it.
            string id = TransfermarketAggregate.BuildId(Vo.Id);
            TransfermarketAggregate transfermarketAggregate = DataStorage.Get<TransfermarketAggregate>(id);

            if (transfermarketAggregate == null) {
                ViewController.ShowLoading(LoadingId);

                Service.GetData("transfers", Vo.FilterVo.GetFilterDict(), OnResponse);
            } else {
                ResponseSignal.Dispatch(new TransfermarketAggregateVo(transfermarketAggregate, false));

                EndExclusive(Vo.Id);
            }
        }

        public void OnResponse(EntitiesResponseVo responseVo) {
            TransfermarketAggregate transfermarketAggregate;

            if (responseVo.Entities.Count > 0) {
                var transferPlayerList = new List<TransferPlayerEntity>();

                foreach (Entity entity in responseVo.Entities) {
                    // Entities other than transferplayer are skipped, so the aggregate may hold
                    // fewer players than the number of entities received.
                    if (entity.Type != "transferplayer")
                        continue;

                    var playerEntity = new TransferPlayerEntity(entity);
                    transferPlayerList.Add(playerEntity);
                }

                transfermarketAggregate = new TransfermarketAggregate(Vo.FilterVo, transferPlayerList.ToArray());
            } else {
                // An empty response still yields an aggregate that carries the filter but no
                // players. This method does not write the aggregate to DataStorage.
                transfermarketAggregate = new TransfermarketAggregate(Vo.FilterVo);
            }

            ViewController.StopLoading(LoadingId);

            ResponseSignal.Dispatch(new TransfermarketAggregateVo(transfermarketAggregate, false));

            EndExclusive(Vo.Id);
        }
    }
}
