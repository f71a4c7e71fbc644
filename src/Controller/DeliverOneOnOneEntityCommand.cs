/*
 * Loads a one-on-one entity by its composite id and dispatches it with the requesting club's id
 * and db. A loading indicator is shown between Execute and OnResponse. Guard, indicator and
 * dispatch all use the same request id.
 */
using JetBrains.Annotations;
using strange.extensions.command.impl;

namespace ELVABEX.MVCS.Controller
{
    public class DeliverOneOnOneEntityCommand : RemoteCommand
    {
        /// <summary>
        /// Pairs ShowLoading in Execute with StopLoading in OnResponse.
        /// </summary>
        private const string LoadingId = "deliverOneOnOne";
        [Inject]
        public Model.OneOnOneEntityRequestVo RequestVo { get; set; }

        [Inject]
        public OneOnOneEntityResponseSignal ResponseSignal { get; set; }

        [Inject]
        public ViewController ViewController { get; set; }

        public override void Execute()
        {
            if (StartExclusive(this, RequestVo.Id))
            {
                ViewController.ShowLoading(LoadingId);
                Service.GetElement(Model.Entity.ExtractType(RequestVo.Id),
                    Model.Entity.ExtractRowId(RequestVo.Id),
                    Model.Entity.ExtractShardId(RequestVo.Id),
                    OnResponse);
            }
        }

        [PublicAPI]
        protected void OnResponse(Service.EntitiesResponseVo vo)
        {
            Model.UnitedOneOnOneEntity entity = null;
            if (vo.Entities.Count > 0)
            {
                // The first entity is wrapped without a type check, unlike the other single-entity
                // commands here.
                entity = new Model.UnitedOneOnOneEntity(vo.Entities[0]);
            }
            // ClubId and ClubDb are passed through from the request, so listeners can tell which
            // club asked.
            ResponseSignal.Dispatch(entity,RequestVo.ClubId,RequestVo.ClubDb);
            ViewController.StopLoading(LoadingId);
            EndExclusive(this, RequestVo.Id);
        }
    }
}
