/*
 * Connects Unity IAP to the game server. Initialize builds product definitions and either starts
 * UnityPurchasing or adds products to an existing store controller. Store callbacks are relayed
 * through the four public signals. A purchase started by PurchaseProduct arrives in
 * ProcessPurchase, where its Google receipt is re-encoded and sent through Service.ProcessData.
 * The purchase stays pending until the server's status entity is read, and then FinishTransaction
 * confirms it. IsInitialized, PurchaseProduct, FinishTransaction and GetProductById all read the
 * controller stored in OnInitialized, so the last two need initialization first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;

using strange.extensions.injector.api;
using strange.extensions.signal.impl;
using ELVABEX.MVCS.Model;
using ELVABEX.MVCS.Service;

namespace ELVABEX.MVCS.Controller 
{
    public class InAppBillingManager : IStoreListener 
    {   
        private const string RequestContext = "SaiBookProduct";
        
        public Signal<InitializationFailureReason> OnInitializeFailedSignal = new Signal<InitializationFailureReason> ();
                
        public Signal<Product[]> OnInitializeSucceededSignal = new Signal<Product[]> ();  
        
        public Signal<Product, PurchaseFailureReason> OnPurchaseFailedSignal = new Signal<Product, PurchaseFailureReason> ();  
        
        public Signal<Product> OnPurchaseSucceededSignal = new Signal<Product> (); 

        [Inject]
        public IGameService Service { get; set; }  

        /// <summary>
        /// Filled asynchronously after initialization; while it is empty, purchases send
        /// SystemInfo.deviceUniqueIdentifier as deviceId instead.
        /// </summary>
        private string _advertisindId;

        /// <summary>
        /// Null until the store calls OnInitialized; IsInitialized tests it, and FetchProducts uses
        /// it to choose between fetching more products and full initialization.
        /// </summary>
        private IStoreController _storeController;

        public void OnInitializeFailed(InitializationFailureReason error)
        {
            OnInitializeFailedSignal.Dispatch(error);
        }

        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            _storeController = controller;
            // The identifier request runs alongside the success signal, so a purchase processed
            // before its callback fires uses the device identifier fallback.
            Application.RequestAdvertisingIdentifierAsync(OnAdvertisingIdReceived);

            OnInitializeSucceededSignal.Dispatch(_storeController.products.all);   
        }

        public PurchaseProcessingResult ProcessPurchase (PurchaseEventArgs args)
        {
            // A purchase without a receipt cannot be sent for checking, so it is signalled as
            // failed and returned Complete.
            if (args.purchasedProduct.hasReceipt) 
            {
                // The receipt is parsed twice: the outer JSON carries a Payload string, which is
                // itself JSON holding the purchase json and its signature.
                GoogleReceiptVo googleReceipt = JsonUtility.FromJson<GoogleReceiptVo>(args.purchasedProduct.receipt);
                GoogleReceiptPayloadVo googleReceiptPayload = JsonUtility.FromJson<GoogleReceiptPayloadVo>(googleReceipt.Payload);

                // Trimming drops surrounding whitespace, and each '+' becomes its percent-encoded
                // form %2B before Base64 encoding.
                byte[] bytes = System.Text.Encoding.UTF8.GetBytes (googleReceiptPayload.json.Trim().Replace("+", "%2B"));
                string receipt = Convert.ToBase64String(bytes);

                // Price is rounded to two decimals, e.g. 4.994 becomes 4.99. The callback looks
                // for the first v_sai_status_code entity: code 200 signals success, any other code
                // signals SignatureInvalid, and in both cases the transaction is confirmed.
                Service.ProcessData(RequestContext, string.Empty, new Dictionary<string, object>() { 
                    {"receipt", receipt}, 
                    {"deviceId", String.IsNullOrEmpty(_advertisindId) ? SystemInfo.deviceUniqueIdentifier : _advertisindId}, 
                    {"signature", googleReceiptPayload.signature}, 
                    {"price", System.Math.Round (args.purchasedProduct.metadata.localizedPrice, 2)}, 
                    {"currency", args.purchasedProduct.metadata.isoCurrencyCode}, 
                    {"productId", args.purchasedProduct.definition.id}}, (responseVo) => {
                        foreach(var entity in responseVo.Entities) {
                            if (entity.Type == "v_sai_status_code") {
                                var statusCode = new SaiStatusCode(entity);

                                if (statusCode.Code == 200)  {
                                    OnPurchaseSucceededSignal.Dispatch (args.purchasedProduct);
                                } else {        
                                    OnPurchaseFailedSignal.Dispatch (args.purchasedProduct, PurchaseFailureReason.SignatureInvalid);   
                                }

                                FinishTransaction(args.purchasedProduct);

                                return;
                            }
                        }

                        // Reached only when no status entity came back; the failure is signalled
                        // but ConfirmPendingPurchase is not called here.
                        OnPurchaseFailedSignal.Dispatch (args.purchasedProduct, PurchaseFailureReason.DuplicateTransaction);   
                    });

                // Return a flag indicating whether this product has completely been received, or if the application needs 
                // to be reminded of this purchase at next app launch. Use PurchaseProcessingResult.Pending when still 
                // saving purchased products to the cloud, and when that save is delayed. 
                return PurchaseProcessingResult.Pending;
            } 
            else 
            {
                OnPurchaseFailedSignal.Dispatch (args.purchasedProduct, PurchaseFailureReason.DuplicateTransaction);   

                return PurchaseProcessingResult.Complete;
            }
        }

        public void OnPurchaseFailed (Product product, PurchaseFailureReason failureReason)
        {   
            OnPurchaseFailedSignal.Dispatch (product, failureReason);
        }

        /// <summary>
        /// Only the identifier is kept; the tracking flag and error message are not used.
        /// </summary>
        private void OnAdvertisingIdReceived(string advertisingid, bool trackingenabled, string errormsg) 
        {
            _advertisindId = advertisingid;
        }

        /// <summary>
        /// Each shop entry adds its PackageId and, when set, its RefPackageId as consumables; the
        /// HashSet collapses definitions that compare equal. A null or empty list signals
        /// NoProductsAvailable instead of starting the store.
        /// </summary>
        public void Initialize(List<SaiShopProductEntity> shopProducts) 
        {
            if (shopProducts == null || shopProducts.Count == 0) 
            {
                OnInitializeFailedSignal.Dispatch (InitializationFailureReason.NoProductsAvailable);

                return;
            }

            HashSet<ProductDefinition> products = new HashSet<ProductDefinition>();

            foreach(var en in shopProducts) 
            {
                products.Add(new ProductDefinition(en.PackageId, ProductType.Consumable));

                if (!String.IsNullOrEmpty(en.RefPackageId))
                    products.Add(new ProductDefinition(en.RefPackageId, ProductType.Consumable));
            }

            FetchProducts(products);
        }   

        /// <summary>
        /// Subscription variant: a null or empty list returns without any signal, unlike the
        /// shop-product overload.
        /// </summary>
        public void Initialize(List<string> productIds) 
        {
            if (productIds == null || productIds.Count == 0) 
                return;

            HashSet<ProductDefinition> products = new HashSet<ProductDefinition>();

            foreach(var productId in productIds) 
            {
                products.Add(new ProductDefinition(productId, ProductType.Subscription));

            }

            FetchProducts(products);
        }

        /// <summary>
        /// With a controller present, FetchAdditionalProducts adds the set, re-dispatching all
        /// products on success and reusing OnInitializeFailed on failure; otherwise the store is
        /// initialized with only this set, answering via OnInitialized or OnInitializeFailed.
        /// </summary>
        private void FetchProducts(HashSet<ProductDefinition> products) 
        {
            if (IsInitialized()) 
            {
                _storeController.FetchAdditionalProducts(products, delegate() 
                {
                    OnInitializeSucceededSignal.Dispatch (_storeController.products.all);
                },   
                OnInitializeFailed);
            } 
            else 
            {
                var builder = ConfigurationBuilder.Instance (StandardPurchasingModule.Instance ());
                builder.AddProducts (products);
                
                UnityPurchasing.Initialize (this, builder);
            }
        }

        /// <summary>
        /// Does nothing, with no signal, when uninitialized, when the id is unknown or when the
        /// product is not purchasable; results otherwise arrive in ProcessPurchase or
        /// OnPurchaseFailed.
        /// </summary>
        public void PurchaseProduct(string productId) 
        {
            if (IsInitialized())
            {
                Product product = _storeController.products.WithID(productId);

                if (product != null && product.availableToPurchase)
                {
                    _storeController.InitiatePurchase(product);
                }
            }
        }

        public void FinishTransaction(Product purchasedProduct)
        {
            _storeController.ConfirmPendingPurchase(purchasedProduct);
        }

        public bool IsInitialized() 
        {
            return _storeController != null;
        }

        public Product GetProductById(string productId) 
        {
            return _storeController.products.WithID(productId);
        }
    }
}
