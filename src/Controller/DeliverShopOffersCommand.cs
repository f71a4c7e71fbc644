/*
 * Fetches the shop offers, wraps each received entity in the model class that matches its Type and
 * dispatches them as one mixed list in the order received. Execute shows the loading indicator and
 * takes an exclusive lock; OnResponse stops the indicator and releases the lock with the same key.
 */
using System.Collections.Generic;

using ELVABEX.MVCS.Model;
using ELVABEX.MVCS.Service;

namespace ELVABEX.MVCS.Controller {
    public class DeliverShopOffersCommand : RemoteCommand {
        [Inject]
        public ShopOffersResponseSignal ResponseSignal { get; set; }

        [Inject]
        public ViewController ViewController { get; set; }

        //***

        private const string RequestContext = "getShopOffers";

        //***

        //***

        public override void Execute() {
            if (StartExclusive("getData_getShopOffers")) {
                ViewController.ShowLoading(RequestContext);

                Service.GetData(RequestContext, null, OnResponse);
            }
        }

        public void OnResponse(Service.EntitiesResponseVo vo) {
            var entities = new List<Entity>();

            if (vo.Entities.Count > 0) {
                foreach (var entity in vo.Entities) {
                    // Entities of any other type are dropped silently, and an empty response still
                    // dispatches an empty list, so listeners still get an answer.
                    switch (entity.Type) {
                        case "boosterpack_offers":
                            entities.Add(new BoosterpackOfferEntity(entity));
                            break;
                        case "card_offer":
                            entities.Add(new CardOfferEntity(entity));
                            break;
                        case "global_shop_offer":
                            entities.Add(new GlobalOfferEntity(entity));
                            break;
                        case "v_user_offer":
                            entities.Add(new UserOfferEntity(entity));
                            break;
                    }
                }
            }

            ViewController.StopLoading(RequestContext);

            ResponseSignal.Dispatch(entities);

            // The key must match the one passed to StartExclusive in Execute.
            EndExclusive("getData_getShopOffers");
        }
    }
}
