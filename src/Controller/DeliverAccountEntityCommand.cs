/*
 * Delivers one account entity for RequestVo.Id. It comes from DataStorage when cached, or
 * otherwise from the service through GetElement with the type, row and shard parts of the id.
 * Listeners get it wrapped in an AccountEntityVo, which holds null when the server returned no
 * entities. A fetched entity is not added to DataStorage here.
 */
namespace ELVABEX.MVCS.Controller
{
    using ELVABEX.MVCS.Model;
    using ELVABEX.MVCS.Service;
    using strange.extensions.command.impl;

    public class DeliverAccountEntityCommand : RemoteCommand
    {
        [Inject]
        public IDataStorage DataStorage { get; set; }

        [Inject]
        public AccountEntityRequestVo RequestVo { get; set; }

        [Inject]
        public AccountEntityResponseSignal ResponseSignal { get; set; }

        public DeliverAccountEntityCommand(){}

        public override void Execute()
        {
            if (!StartExclusive(this, this.RequestVo.Id)) return;

            var vo = this.DataStorage.Get<AccountEntity>(this.RequestVo.Id);
            if (vo == null)
            {
                this.Service.GetElement(Entity.ExtractType(this.RequestVo.Id), Entity.ExtractRowId(this.RequestVo.Id), Entity.ExtractShardId(this.RequestVo.Id), this.OnResponse );
            }
            else
            {
                this.ResponseSignal.Dispatch(new AccountEntityVo(vo));
                EndExclusive(this, this.RequestVo.Id);
            }

        }

        protected void OnResponse(EntitiesResponseVo responseVo)
        {
            AccountEntity con = null;
            // Only the first entity is read, and Precondition.Check requires it to be of type
            // "account".
            if (responseVo.Entities.Count > 0)
            {
                Precondition.Check(responseVo.Entities[0].Type == "account");
                con = new AccountEntity(responseVo.Entities[0]);
            }

            this.ResponseSignal.Dispatch(new AccountEntityVo(con));
            EndExclusive(this, this.RequestVo.Id);
        }

    } // class
} // namespace
