/*
 * Requests the premium account offers from the server, keeps only the entries of type
 * v_shop_premium_offer, sorts them by Days ascending and dispatches the list on ResponseSignal. A
 * loading indicator keyed by the request context is shown before the call and stopped in
 * OnResponse, and OnResponse releases the exclusive lock taken in Execute using the same key.
 */
using System.Collections.Generic;

using UnityEngine.Purchasing;

namespace ELVABEX.MVCS.Controller {
    public class DeliverPremiumOffersCommand : RemoteCommand {
        [Inject]
        public PremiumOffersResponseSignal ResponseSignal { get; set; }

        [Inject]
        public ViewController ViewController { get; set; }

        //***

        private const string RequestContext = "premiumAccountOffers";

        //***

        //***

        public override void Execute() {
            if (StartExclusive("getData_premiumAccountOffers")) {
                ViewController.ShowLoading(RequestContext);

                Service.GetData(RequestContext, null, OnResponse);
            }
        }

        public void OnResponse(Service.EntitiesResponseVo vo) {
            List<Model.PremiumOfferEntity> lProductList = new List<Model.PremiumOfferEntity>();
            if (vo.Entities.Count > 0) {
                foreach (Model.Entity entity in vo.Entities) {
                    switch (entity.Type) {
                    case "v_shop_premium_offer":
                            lProductList.Add(new Model.PremiumOfferEntity(entity));

                        break;
                    }
                }
            }

            // Orders by Days ascending, so offers of 30, 7 and 90 days come out as 7, 30, 90;
            // List.Sort is not stable, so offers with equal Days may swap places.
            lProductList.Sort((Model.PremiumOfferEntity a, Model.PremiumOfferEntity b) => {
                if (a.Days > b.Days)
                    return 1;

                if (a.Days < b.Days)
                    return -1;

                return 0;
            });

            ViewController.StopLoading(RequestContext);

            ResponseSignal.Dispatch(lProductList);

            EndExclusive("getData_premiumAccountOffers");
        }
    }
}
