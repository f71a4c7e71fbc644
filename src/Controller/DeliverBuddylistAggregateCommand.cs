/*
 * Loads the current account's buddy list with the filters buddyType = "buddy" and the account's
 * row id. A loading indicator under "deliverBuddyList" stays up until the response arrives. Every
 * returned entity becomes a BuddylistEntity keyed by its position. The aggregate, or null for an
 * empty response, is dispatched wrapped in a BuddylistAggregateVo.
 */
namespace ELVABEX.MVCS.Controller
{
    using System.Collections.Generic;
    using ELVABEX.MVCS.Model;
    using ELVABEX.MVCS.Service;
    using ELVABEX.MVCS.View;
    using strange.extensions.command.impl;

    public class DeliverBuddylistAggregateCommand : RemoteCommand
    {
        private const string LoadingId = "deliverBuddyList";

        [Inject]
        public BuddylistAggregateResponseSignal AggregateResponseSignal { get; set; }

        [Inject]
        public IDataStorage DataStorage { get; set; }

        [Inject]
        public ViewController ViewController { get; set; }

        public DeliverBuddylistAggregateCommand(){}

        public override void Execute()
        {
            // LoadingId doubles as the exclusive key, so only one buddy list request runs at a
            // time.
            if (!StartExclusive(this, LoadingId))
            {
                return;
            }

            this.ViewController.ShowLoading(LoadingId);

            // The logged-in account must already be in DataStorage; the row part of its id becomes
            // the accountId filter.
            var accountEntity = this.DataStorage.Get<AccountEntity>();
            uint accountId = Entity.ExtractRowId(accountEntity.Id);

            var filters = new Dictionary<string, object>()
            {
                { "buddyType", "buddy" },
                { "accountId", accountId}
            };

            this.Service.GetData("buddylist", filters, OnResponse);
        }

        private void OnResponse(EntitiesResponseVo vo)
        {
            BuddylistAggregate aggregate = null;

            if (vo.Entities.Count > 0)
            {
                int count = 0;
                // Keys run 0, 1, 2 and so on in response order; for example, three entities give
                // keys 0 to 2. Entity types are not checked.
                Dictionary<int, BuddylistEntity> buddylist = new Dictionary<int, BuddylistEntity>();

                foreach (Entity entity in vo.Entities)
                {
                    BuddylistEntity item = new BuddylistEntity(entity);
                    buddylist.Add(count, item);
                    ++count;
                }

                aggregate = new BuddylistAggregate(buddylist);
            }

            this.ViewController.StopLoading(LoadingId);
            AggregateResponseSignal.Dispatch(new BuddylistAggregateVo(aggregate));
            EndExclusive(this, LoadingId);
        }
    } // class
} // namespace
