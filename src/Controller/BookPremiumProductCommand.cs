/*
 * Books a premium offer either for free through the server or as a paid store purchase through
 * InAppBillingManager. Execute does nothing until billing is initialized, then takes an exclusive
 * slot keyed by the offer's package id. Free offers go to SetElement with the book action and end
 * in OnResponse. Paid offers subscribe to the purchase success and failure signals and end in
 * Finish, which unsubscribes both handlers before stopping the loading indicator and releasing the
 * slot.
 */
using ELVABEX.MVCS.Model;
using ELVABEX.MVCS.Service;
using UnityEngine.Purchasing;

namespace ELVABEX.MVCS.Controller
{
	public class BookPremiumProductCommand : RemoteCommand
	{
		private const string RequestContext = "SaiBookProduct";

		[Inject]
		public InAppBillingManager InAppBillingManager { get; set; }

		[Inject]
		public GameLoca Loca { get; set; }

		[Inject]
		public PremiumOfferEntity PremiumOffer { get; set; }

		[Inject]
		public ShowPopupSignal ShowPopupSignal { get; set; }

		[Inject]
		public ViewController ViewController { get; set; }

		private const string LoadingId = "bookPremiumProduct";
        
		public override void Execute()
		{
			// This check comes before StartExclusive, so an uninitialized store leaves no slot
			// held and no loading indicator shown, even for free offers.
			if (!InAppBillingManager.IsInitialized())
			{
				return;
			}

			if (!StartExclusive(this, CreateRequestId()))
			{
				return;
			}

			ViewController.ShowLoading(LoadingId);

			if (PremiumOffer.IsFree)
			{
				Service.SetElement(Entity.ExtractType(PremiumOffer.Id), Entity.ExtractRowId(PremiumOffer.Id), "book", null, OnResponse);
			}
			else
			{
				// The listeners are attached before PurchaseProduct so that a result signalled
				// during the call still reaches this command.
				InAppBillingManager.OnPurchaseSucceededSignal.AddListener(OnPurchaseComplete);
				InAppBillingManager.OnPurchaseFailedSignal.AddListener(OnPurchaseFailed);
				InAppBillingManager.PurchaseProduct(PremiumOffer.SaiPackageId);
			}
		}

		public void OnResponse(EntitiesResponseVo responseVo)
		{
			if (responseVo.Entities.Count > 0 && responseVo.Entities[0].Type == "exception_showclient")
			{
				ShowClientException error = new ShowClientException(responseVo.Entities[0]);

				string text = Loca.GetText(error.Code);
				if (text == error.Code && !string.IsNullOrEmpty(error.ErrorMessageFull))
				{
					text = error.ErrorMessageFull;
				}

				ShowPopupSignal.Dispatch(new ShowPopupVo{ Header = !string.IsNullOrEmpty(error.ErrorHeader) ? error.ErrorHeader : Loca.GetText("label_error_caps"), IsWarning = false, Message = text});
			}

			ViewController.StopLoading(LoadingId);
			EndExclusive(this, CreateRequestId());
		}
		
		private void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
		{
			// A signature failure gets its own message and a user cancellation finishes silently.
			// Every other reason shows the generic shop error.
			if (failureReason == PurchaseFailureReason.SignatureInvalid)
			{
				ShowPopupSignal.Dispatch(new ShowPopupVo{ Header = Loca.GetText("label_error_caps"), IsWarning = true, Message = Loca.GetText("text_purchase_check_failed"), ImageUrl = "staff_mentor_sad_1"});
			}
			else if (failureReason != PurchaseFailureReason.UserCancelled)
			{
				ShowPopupSignal.Dispatch(new ShowPopupVo{ Header = Loca.GetText("label_error_caps"), IsWarning = true, Message = Loca.GetText("text_shoperror"), ImageUrl = "staff_mentor_sad_1"});
			}

			Finish();
		}

		/// <summary>
		/// On success nothing is shown here; it only removes the listeners and releases the slot.
		/// </summary>
		public void OnPurchaseComplete(Product purchasedProduct)
		{
			Finish();
		}

		private void Finish()
		{
			InAppBillingManager.OnPurchaseSucceededSignal.RemoveListener(OnPurchaseComplete);
			InAppBillingManager.OnPurchaseFailedSignal.RemoveListener(OnPurchaseFailed);

			ViewController.StopLoading(LoadingId);
			EndExclusive(this, CreateRequestId());
		}

		private string CreateRequestId()
		{
			// Including the package id gives each package its own exclusive slot; a package id
			// "p1" gives "processData_p1_SaiBookProduct".
			return "processData_" + PremiumOffer.SaiPackageId + "_" + RequestContext;
		}
	}
}
