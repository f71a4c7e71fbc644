/*
 * Loads a single match entity by id and dispatches it, or null, on ResponseSignal. The id is split
 * into type, row and shard parts for the remote lookup. OnResponse releases the guard keyed on the
 * same id.
 */
using JetBrains.Annotations;
using strange.extensions.command.impl;

namespace ELVABEX.MVCS.Controller
{
    public class DeliverMatchEntityCommand : RemoteCommand
    {
        [Inject]
        public Model.MatchEntityRequestVo RequestVo { get; set; }

        [Inject]
        public MatchEntityResponseSignal ResponseSignal { get; set; }

        public override void Execute()
        {
            if(StartExclusive(this, RequestVo.Id))
            {
                // The type, row and shard all come from the one composite id, so no other request
                // data is needed.
                Service.GetElement(Model.Entity.ExtractType(RequestVo.Id),
                    Model.Entity.ExtractRowId(RequestVo.Id),
                    Model.Entity.ExtractShardId(RequestVo.Id),
                    OnResponse);
            }
        }

        [PublicAPI]
        protected void OnResponse(Service.EntitiesResponseVo vo)
        {
            Model.MatchEntity entity = null;
            if (vo.Entities.Count > 0)
            {
                // Only the first entity is read. It must be of type "match".
                Precondition.Check(vo.Entities[0].Type == "match");

                entity = new Model.MatchEntity(vo.Entities[0]);
            }
            ResponseSignal.Dispatch(entity);
            EndExclusive(this, RequestVo.Id);
        }
    }
}
