/*
 * Delivers a player entity, preferring the copy in DataStorage over a remote fetch. A cached
 * player is dispatched at once and the guard released in Execute. Otherwise OnResponse builds the
 * entity from the service result, dispatches it, and releases the guard.
 */
using JetBrains.Annotations;
using strange.extensions.command.impl;

namespace ELVABEX.MVCS.Controller
{
    public class DeliverPlayerEntityCommand : RemoteCommand
    {
        [Inject]
        public PlayerEntityChangedSignal ChangedSignal { get; set; }

        [Inject]
        public Model.IDataStorage DataStorage { get; set; }

        [Inject]
        public Model.PlayerEntityRequestVo RequestVo { get; set; }

        public override void Execute()
        {
            if(StartExclusive(this, RequestVo.Id))
            {
                // A cache hit skips the network entirely.
                var entity = DataStorage.Get<Model.PlayerEntity>(RequestVo.Id);
                if(entity == null)
                {
                    // Nothing fetched here is added to DataStorage, so a later request for the
                    // same id fetches again.
                    Service.GetElement(Model.Entity.ExtractType(RequestVo.Id),
                        Model.Entity.ExtractRowId(RequestVo.Id),
                        Model.Entity.ExtractShardId(RequestVo.Id),
                        OnResponse);
                }
                else
                {
                    ChangedSignal.Dispatch(new Model.PlayerEntityVo(entity));
                    EndExclusive(this, RequestVo.Id);
                }
            }
        }

        [PublicAPI]
        protected void OnResponse(Service.EntitiesResponseVo vo)
        {
            Model.PlayerEntity entity = null;
            if (vo.Entities.Count > 0)
            {
                // Only the first entity is read. It must be of type "player".
                Precondition.Check(vo.Entities[0].Type == "player");

                entity = new Model.PlayerEntity(vo.Entities[0]);
            }
            ChangedSignal.Dispatch(new Model.PlayerEntityVo(entity));
            EndExclusive(this, RequestVo.Id);
        }
    }
}
