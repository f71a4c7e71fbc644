/*
 * Delivers the account-club aggregate. It uses the copy in DataStorage when one is present;
 * otherwise it loads "account_club" elements for the requested account and stores the aggregate it
 * builds. Both paths dispatch an AccountClubAggregateVo on ResponseSignal and end the exclusive
 * run keyed by the request id.
 */
namespace ELVABEX.MVCS.Controller
{
    using System.Collections.Generic;
    using ELVABEX.MVCS.Model;
    using ELVABEX.MVCS.Service;
    using strange.extensions.command.impl;

    public class DeliverAccountClubAggregateCommand : RemoteCommand
    {
        [Inject]
        public IDataStorage DataStorage { get; set; }

        [Inject]
        public AccountClubAggregateRequestVo RequestVo { get; set; }

        [Inject]
        public AccountClubAggregateResponseSignal ResponseSignal { get; set; }

        public DeliverAccountClubAggregateCommand(){}

        public override void Execute()
        {
            if (!StartExclusive(this, this.RequestVo.Id)) return;

            // The stored aggregate is looked up by type alone, not by RequestVo.Id.
            var vo = this.DataStorage.Get<AccountClubAggregate>();
            if (vo == null)
            {
                this.Service.GetElements("account_club", Entity.ExtractShardId(this.RequestVo.Id), new Dictionary<string, object>
                {
                    { "account_id", Entity.ExtractRowId(this.RequestVo.Id) }
                }, this.OnResponse);
            }
            else
            {
                this.ResponseSignal.Dispatch(new AccountClubAggregateVo(vo));
                EndExclusive(this, this.RequestVo.Id);
            }
        }

        public void OnResponse(EntitiesResponseVo vo)
        {
            AccountClubAggregate aggregate = null;
            // An empty response stores nothing and dispatches a Vo wrapping null, so the next call
            // asks the server again.
            if (vo.Entities.Count > 0)
            {
                List<AccountClubEntity> items = new List<AccountClubEntity>();
                foreach (Entity entity in vo.Entities)
                {
                    // Entities of other types are skipped; if none match, an aggregate with an
                    // empty array is still built and stored.
                    if (entity.Type != "account_club") continue;
                    items.Add(new AccountClubEntity(entity));
                }

                aggregate = new AccountClubAggregate(items.ToArray());
                this.DataStorage.Add(aggregate);
            }

            this.ResponseSignal.Dispatch(new AccountClubAggregateVo(aggregate));
            EndExclusive(this, this.RequestVo.Id);
        }

    } // class
} // namespace
