/*
 * Books a premium offer through the server alone by calling the book action on the element named
 * by the offer's type and row id. Execute holds an exclusive slot and a loading indicator.
 * OnResponse clears both after showing any client-facing exception as a popup.
 */
using ELVABEX.MVCS.Model;
using ELVABEX.MVCS.Service;

namespace ELVABEX.MVCS.Controller
{
	public class BookPremiumOfferCommand : RemoteCommand
	{
		[Inject]
		public PremiumOfferEntity PremiumOffer { get; set; }

		[Inject]
		public ViewController ViewController { get; set; }

		[Inject]
		public GameLoca Loca { get; set; }

		[Inject]
		public ShowPopupSignal ShowPopupSignal { get; set; }

		private const string RequestAction = "book";
		
		private const string LoadingId = "bookPremiumOffer";
        
		public override void Execute()
		{
			if (!StartExclusive(this, CreateRequestId()))
			{
				return;
			}

			ViewController.ShowLoading(LoadingId);
			// Null is passed as data because the whole target is encoded in the type and row id
			// taken from PremiumOffer.Id.
			Service.SetElement(Entity.ExtractType(PremiumOffer.Id), Entity.ExtractRowId(PremiumOffer.Id), RequestAction, null, OnResponse);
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
			// This runs for error and normal responses alike, so the slot taken in Execute is
			// released whenever the server answers.
			EndExclusive(this, CreateRequestId());
		}
		
		private static string CreateRequestId()
		{
			return "setElement_v_shop_premium_offer_book";
		}
	}
}
