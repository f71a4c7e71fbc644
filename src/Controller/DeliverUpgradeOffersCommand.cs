/*
 * Fetches building upgrade offers and dispatches them as one list grouped by building category, in
 * the order arena, training, youth, then all other categories. Within each group the server order
 * is kept. Execute shows the loading indicator and takes an exclusive lock; OnResponse stops the
 * indicator and releases the lock.
 */
using System.Collections.Generic;

using ELVABEX.MVCS.Model;
using ELVABEX.MVCS.Service;

namespace ELVABEX.MVCS.Controller {
    public class DeliverUpgradeOffersCommand : RemoteCommand {
        [Inject]
        public UpgradeOffersResponseSignal ResponseSignal { get; set; }

        [Inject]
        public ViewController ViewController { get; set; }

        //***

        public const string RequestContext = "buildingUpgradeOffers";

        //***

        //***

        public override void Execute() {
            if (StartExclusive("getData_buildingUpgradeOffers")) {
                ViewController.ShowLoading(RequestContext);

                Service.GetData(RequestContext, null, OnResponse);
            }
        }

        public void OnResponse(EntitiesResponseVo vo) {
            var trainingList = new List<UpgradeOfferEntity>();
            var arenaList = new List<UpgradeOfferEntity>();
            var youthList = new List<UpgradeOfferEntity>();
            var citySquareList = new List<UpgradeOfferEntity>();
            if (vo.Entities.Count > 0) {
                foreach (var entity in vo.Entities) {
                    // Entities of any other type are skipped and land in no group.
                    if (entity.Type == "upgrade_offer") {
                        var upgradeOffer = new UpgradeOfferEntity(entity);

                        switch (upgradeOffer.BuildingCategory) {
                            case "arena":
                                arenaList.Add(upgradeOffer);
                                break;
                            case "training":
                                trainingList.Add(upgradeOffer);
                                break;
                            case "youth":
                                youthList.Add(upgradeOffer);
                                break;
                            // Any category other than arena, training or youth, including a null
                            // one, lands in the last group.
                            default:
                                citySquareList.Add(upgradeOffer);
                                break;
                        }
                    }
                }
            }

            // For example, receiving youth A, arena B, park C and training D in that order gives
            // B, D, A, C.
            var offerEntities = new List<UpgradeOfferEntity>();
            offerEntities.AddRange(arenaList);
            offerEntities.AddRange(trainingList);
            offerEntities.AddRange(youthList);
            offerEntities.AddRange(citySquareList);

            ViewController.StopLoading(RequestContext);

            ResponseSignal.Dispatch(offerEntities);

            EndExclusive("getData_buildingUpgradeOffers");
        }
    }
}
