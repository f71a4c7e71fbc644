/*
 * Delivers the formation for RequestVo.Id. It comes from DataStorage when cached, or otherwise
 * through GetElement with the id's type, row and shard parts under a loading indicator. A cached
 * formation is sent on ChangedSignal only, while a fetched one goes first to ResponseSignal and
 * then to ChangedSignal. The request id keys the exclusive run, and every path ends it.
 */
namespace ELVABEX.MVCS.Controller
{
    using ELVABEX.MVCS.Model;
    using ELVABEX.MVCS.Service;
    using ELVABEX.MVCS.View;
    using strange.extensions.command.impl;

    public class DeliverFormationEntityCommand : RemoteCommand
    {
        private const string LoadingId = "deliverFormationEntity";

        [Inject]
        public FormationEntityChangedSignal ChangedSignal { get; set; }

        [Inject]
        public IDataStorage DataStorage { get; set; }

        [Inject]
        public FormationEntityRequestVo RequestVo { get; set; }

        [Inject]
        public FormationEntityResponseSignal ResponseSignal { get; set; }

        [Inject]
        public ViewController ViewController { get; set; }

        public override void Execute()
        {
            if (!StartExclusive(this, this.RequestVo.Id)) return;

            FormationEntity formationEntity = this.DataStorage.Get<FormationEntity>(this.RequestVo.Id);
            if (formationEntity == null)
            {
                this.ViewController.ShowLoading(LoadingId);
                Service.GetElement(
                    Entity.ExtractType(this.RequestVo.Id),
                    Entity.ExtractRowId(this.RequestVo.Id),
                    Entity.ExtractShardId(this.RequestVo.Id),
                    this.OnResponse);
            }
            else
            {
                // The cached path shows no loading indicator, so none has to be stopped here.
                this.ChangedSignal.Dispatch(new FormationEntityChangedVo(formationEntity));
                EndExclusive(this, this.RequestVo.Id);
            }
        }

        protected void OnResponse(EntitiesResponseVo responseVo)
        {
            // An empty response sends no signal at all; it only stops the indicator and releases
            // the key.
            if (responseVo.Entities.Count > 0)
            {
                // Precondition.Check requires the first entity to be of type "formation_base"; any
                // later entities are ignored.
                Precondition.Check(responseVo.Entities[0].Type == "formation_base");
                FormationEntity formation = new FormationEntity(responseVo.Entities[0]);
                // A formation with a different id is thrown away, and the early return stops the
                // spinner and releases the lock.
                if (formation.Id != this.RequestVo.Id)
                {
                    UnityEngine.Debug.Log("Wrong Formation Id! Requested: " + this.RequestVo.Id + "; Received: " + formation.Id);
                    this.ViewController.StopLoading(LoadingId);
                    EndExclusive(this, this.RequestVo.Id);
                    return;
                }

                // ResponseSignal fires before ChangedSignal, so listeners of the direct response
                // see the fetched formation first.
                this.ResponseSignal.Dispatch(new FormationEntityChangedVo(formation));
                this.ChangedSignal.Dispatch(new FormationEntityChangedVo(formation));
            }

            this.ViewController.StopLoading(LoadingId);
            EndExclusive(this, this.RequestVo.Id);
        }

    } // class
} // namespace
