/*
 * Loads the star packages the server offers, registers them with the in-app store and dispatches
 * them with store prices filled in. OnResponse reads the package list from the first entity into
 * _shopProducts, which the later callbacks share, then subscribes to the store's success and
 * failure signals before calling Initialize. Whichever callback fires unsubscribes both handlers
 * and calls Finish, which stops the loading indicator, dispatches _shopProducts and releases the
 * exclusive lock. On failure an error popup is shown first, and the list goes out without store
 * prices.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using ELVABEX.MVCS.Service;

using UnityEngine.Purchasing;

namespace ELVABEX.MVCS.Controller {
    public class DeliverStarsOffersCommand : RemoteCommand {
        [Inject]
        public Model.GameLoca Loca { get; set; }

        [Inject]
        public StarsOffersResponseSignal ResponseSignal { get; set; }

        [Inject]
        public ShowPopupSignal ShowPopupSignal { get; set; }
        
        [Inject]
        public InAppBillingManager StoreManager { get; set; }

        [Inject]
        public ViewController ViewController { get; set; }

        //***

        private const string RequestContext = "saiPackages";

        //***

        private List<Model.SaiShopProductEntity> _shopProducts;

        //***

        public override void Execute() {
            if (StartExclusive(CreateRequestId())) {
                ViewController.ShowLoading(RequestContext);

                Service.GetData(RequestContext, null, OnResponse);
            }
        }

        public void OnResponse(EntitiesResponseVo vo) {
            _shopProducts = new List<Model.SaiShopProductEntity>();

            if (vo.Entities.Count > 0) {
                var entity = vo.Entities[0];

                // Only the first entity is read. It must be of type v_mobile_shop_products and
                // carry a normal key whose value is an array of ASObject packages; otherwise the
                // list stays empty.
                if (entity.Type == "v_mobile_shop_products" &&
                    entity.ContainsKey("normal")) {
                    var packageList = (object[])entity["normal"];
                    foreach (var package in packageList) {
                        var packageEntity = new Model.SaiShopProductEntity((FluorineFx.ASObject)package);

                        _shopProducts.Add(packageEntity);
                    }
                }
            }

            // Listeners are added before Initialize, so a result raised from within that call
            // still reaches them.
            StoreManager.OnInitializeSucceededSignal.AddListener(OnProductsReceived);
            StoreManager.OnInitializeFailedSignal.AddListener(OnProductsNotReceived);
            StoreManager.Initialize(_shopProducts);
        }

        private void OnProductsNotReceived(InitializationFailureReason error) {
            StoreManager.OnInitializeSucceededSignal.RemoveListener(OnProductsReceived);
            StoreManager.OnInitializeFailedSignal.RemoveListener(OnProductsNotReceived);

            var vo = new ShowPopupVo();
            vo.Header = Loca.GetText("label_error_caps");
            vo.Message = error.ToString();

            ShowPopupSignal.Dispatch(vo);

            Finish();
        }

        private void OnProductsReceived(Product[] products) {
            StoreManager.OnInitializeSucceededSignal.RemoveListener(OnProductsReceived);
            StoreManager.OnInitializeFailedSignal.RemoveListener(OnProductsNotReceived);

            Array.Sort(products, delegate (Product productA, Product productB) {
                return productA.metadata.localizedPrice.CompareTo(productB.metadata.localizedPrice);
            });

            // For each package, a product whose id equals PackageId supplies the current price,
            // currency code and price string, and a product whose id equals RefPackageId supplies
            // the old price string.
            for (int shopIndex = 0; shopIndex < _shopProducts.Count; shopIndex++) {
                var shopProduct = _shopProducts[shopIndex];

                foreach (var product in products) {
                    if (product.definition.id == shopProduct.PackageId) {
                        shopProduct.LocalizedPrice = product.metadata.localizedPriceString;
                        shopProduct.Price = (float)product.metadata.localizedPrice;
                        shopProduct.CurrencyCode = product.metadata.isoCurrencyCode;
                    } else if (product.definition.id == shopProduct.RefPackageId) {
                        shopProduct.OldLocalizedPrice = product.metadata.localizedPriceString;
                    }
                }

                if (shopProduct.IsUserOffer) {
                    foreach (var product in products) {
                        if (product.definition.id == shopProduct.RefPackageId) {
                            // The discount is given in whole tens, rounded down. A reference price
                            // of 10.00 and a price of 7.50 give (10 - 7.5) / 10 * 10 = 2.5, which
                            // floors to 2 and becomes 20 after multiplying by 10.
                            shopProduct.PriceReductionPercentage = Mathf.FloorToInt(((float)product.metadata.localizedPrice - shopProduct.Price) / (float)product.metadata.localizedPrice * 10.0f) * 10.0f;

                            break;
                        }
                    }
                }
            }

            Finish();
        }

        private void Finish() {
            ViewController.StopLoading(RequestContext);

            ResponseSignal.Dispatch(_shopProducts);

            EndExclusive(CreateRequestId());
        }

        private static string CreateRequestId() {
            return "getData_" + RequestContext;
        }
    }
}
