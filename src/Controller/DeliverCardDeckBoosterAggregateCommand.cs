/*
 * Fetches the card deck boosters through GetData with the "cardDeckBooster" context and keeps only
 * entities of type "v_card_deck_booster". It sends the count on AmountChangedSignal before the
 * list on ResponseSignal. The list is never null: an empty response gives an empty list and a
 * count of 0.
 */
namespace ELVABEX.MVCS.Controller
{
    using System.Collections.Generic;
    using ELVABEX.MVCS.Model;
    using ELVABEX.MVCS.Service;
    using strange.extensions.command.impl;

    public class DeliverCardDeckBoosterAggregateCommand : RemoteCommand
    {
        private const string RequestContext = "cardDeckBooster";

        [Inject]
        public CardDeckBoosterAmountChangedSignal AmountChangedSignal { get; set; }

        [Inject]
        public CardDeckBoosterAggregateResponseSignal ResponseSignal { get; set; }

        public override void Execute()
        {
            // CreateRequestId returns a fixed string, so Execute and OnResponse share one
            // exclusive key and only one booster request runs at a time.
            if (StartExclusive(this, CreateRequestId()))
            {
                this.Service.GetData(RequestContext, null, this.OnResponse);
            }
        }

        #region Private Members

        protected void OnResponse(EntitiesResponseVo responseVo)
        {
            var cardDeckBoosters = new List<CardDeckBoosterEntity>();
            if (responseVo.Entities.Count > 0)
            {
                foreach (Entity entity in responseVo.Entities)
                {
                    if (entity.Type != "v_card_deck_booster") continue;
                    cardDeckBoosters.Add(new CardDeckBoosterEntity(entity));
                }
            }

            this.AmountChangedSignal.Dispatch(cardDeckBoosters.Count);
            this.ResponseSignal.Dispatch(cardDeckBoosters);
            RemoteCommand.EndExclusive(this, CreateRequestId());
        }

        private static string CreateRequestId()
        {
            return "getDatacardDeckBooster";
        }

        #endregion Private Members

    } // class
} // namespace
