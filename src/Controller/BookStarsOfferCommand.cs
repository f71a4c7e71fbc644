/*
 * Buys a stars package from the store through InAppBillingManager and reports the outcome in a
 * popup. Execute returns early if billing is not initialized or the exclusive slot cannot be
 * taken. Otherwise it shows a loading indicator, subscribes to the purchase success and failure
 * signals, and starts the purchase of the product's package id. Each handler first removes both
 * listeners so later purchase signals no longer reach this command, then shows its popup, stops
 * the loading indicator and releases the slot.
 */
using System.Collections.Generic;
using ELVABEX.MVCS.Model;
using ELVABEX.MVCS.Service;
using UnityEngine.Purchasing;

namespace ELVABEX.MVCS.Controller
{
	public class BookStarsOfferCommand : RemoteCommand
	{
		private const string RequestContext = "SaiBookProduct";

		[Inject]
		public InAppBillingManager InAppBillingManager { get; set; }

		[Inject]
		public GameLoca Loca { get; set; }

		[Inject]
		public SaiShopProductEntity ShopProduct { get; set; }

		[Inject]
		public ShowPopupSignal ShowPopupSignal { get; set; }

		[Inject]
		public ViewController ViewController { get; set; }

		public override void Execute()
		{
			if (!InAppBillingManager.IsInitialized())
			{
				return;
			}

			if (!StartExclusive(this, CreateRequestId()))
			{
				return;
			}

			ViewController.ShowLoading("bookStarsOffer");

			InAppBillingManager.OnPurchaseSucceededSignal.AddListener(OnPurchaseComplete);
			InAppBillingManager.OnPurchaseFailedSignal.AddListener(OnPurchaseFailed);
			InAppBillingManager.PurchaseProduct(ShopProduct.PackageId);
		}

		private void OnPurchaseFailed(Product arg1, PurchaseFailureReason failureReason)
		{
			InAppBillingManager.OnPurchaseSucceededSignal.RemoveListener(OnPurchaseComplete);
			InAppBillingManager.OnPurchaseFailedSignal.RemoveListener(OnPurchaseFailed);

			// A signature failure shows the purchase-check message and a user cancellation shows
			// nothing. Any other reason shows the generic shop error.
			if (failureReason == PurchaseFailureReason.SignatureInvalid)
			{
				ShowPopupSignal.Dispatch(new ShowPopupVo{ Header = Loca.GetText("label_error_caps"), IsWarning = true, Message = Loca.GetText("text_purchase_check_failed"), ImageUrl = "staff_mentor_sad_1"});
			}
			else if (failureReason != PurchaseFailureReason.UserCancelled)
			{
				ShowPopupSignal.Dispatch(new ShowPopupVo{ Header = Loca.GetText("label_error_caps"), IsWarning = true, Message = Loca.GetText("text_shoperror"), ImageUrl = "staff_mentor_sad_1"});
			}

			ViewController.StopLoading("bookStarsOffer");
			EndExclusive(this, CreateRequestId());
		}

		public void OnPurchaseComplete(Product purchasedProduct)
		{
			InAppBillingManager.OnPurchaseSucceededSignal.RemoveListener(OnPurchaseComplete);
			InAppBillingManager.OnPurchaseFailedSignal.RemoveListener(OnPurchaseFailed);

			// The success text gets the product's Credit under the "amount" placeholder key.
			ShowPopupSignal.Dispatch(new ShowPopupVo{ Header = Loca.GetText("label_stars_bought"), IsWarning = false, Message = Loca.GetText("text_stars_bought", new Dictionary<string, object> {{"amount", ShopProduct.Credit}}), ImageUrl = "staff_mentor_friendly_1"});
			ViewController.StopLoading("bookStarsOffer");
			EndExclusive(this, CreateRequestId());
		}

		private string CreateRequestId()
		{
			// This id has no package part, so every stars product shares one exclusive slot.
			return "processData_" + RequestContext;
		}
	}
}
