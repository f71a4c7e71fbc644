/*
 * Fetches one transfer player by its composite id and dispatches it on ChangedSignal, or
 * dispatches null when the server returns nothing, then releases the exclusive lock keyed by that
 * id.
 */
using ELVABEX.MVCS.Model;
using ELVABEX.MVCS.Service;

namespace ELVABEX.MVCS.Controller {
    public class DeliverTransferPlayerEntityCommand : RemoteCommand {
        [Inject]
        public TransferPlayerEntityChangedSignal ChangedSignal { get; set; }

        [Inject]
        public TransferPlayerEntityRequestVo RequestVo { get; set; }

        //***

        //***

        public override void Execute() {
            // RequestVo.Id encodes a type, a row id and a shard id, which GetElement takes as
            // separate arguments.
            if (StartExclusive(RequestVo.Id))
                Service.GetElement(Entity.ExtractType(RequestVo.Id), Entity.ExtractRowId(RequestVo.Id), Entity.ExtractShardId(RequestVo.Id), OnResponse);
        }

        protected void OnResponse(EntitiesResponseVo vo) {
            TransferPlayerEntity transferPlayer = null;
            if (vo.Entities.Count > 0) {
                // Only the first entity is used, and it is checked to be of type transferplayer.
                Precondition.Check(vo.Entities[0].Type == "transferplayer");

                transferPlayer = new TransferPlayerEntity(vo.Entities[0]);
            }

            ChangedSignal.Dispatch(new TransferPlayerEntityChangedVo(transferPlayer, false));

            EndExclusive(RequestVo.Id);
        }
    }
}
