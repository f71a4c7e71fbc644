/*
 * Buys a global shop offer by splitting its composite id into entity type and row id and calling
 * the buy action on that element with no extra data. A constant exclusive id guards the request
 * from Execute until OnResponse. OnResponse shows a popup for a client-facing exception, then
 * stops the loading indicator and releases the slot.
 */
using ELVABEX.MVCS.Model;
using ELVABEX.MVCS.Service;

namespace ELVABEX.MVCS.Controller
{
	public class BookGlobalOfferCommand : RemoteCommand
	{
		[Inject]
		public GlobalOfferEntity GlobalOffer { get; set; }

		[Inject]
		public GameLoca Loca { get; set; }

		[Inject]
		public ShowPopupSignal ShowPopupSignal { get; set; }

		private const string RequestAction = "buy";
		
		[Inject]
		public ViewController ViewController { get; set; }

		private const string LoadingId = "bookGlobalOffer";
        
		public override void Execute()
		{
			if (!StartExclusive(this, CreateRequestId()))
			{
				return;
			}

			ViewController.ShowLoading(LoadingId);
			Service.SetElement(Entity.ExtractType(GlobalOffer.Id), Entity.ExtractRowId(GlobalOffer.Id), RequestAction, null, OnResponse);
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

				// A non-empty header from the server is used; otherwise the header falls back to
				// the localized generic error caption.
				ShowPopupSignal.Dispatch(new ShowPopupVo{ Header = !string.IsNullOrEmpty(error.ErrorHeader) ? error.ErrorHeader : Loca.GetText("label_error_caps"), IsWarning = false, Message = text});
			}

			ViewController.StopLoading(LoadingId);
			EndExclusive(this, CreateRequestId());
		}
		
		private static string CreateRequestId()
		{
			return "processData_global_shop_offer_buy";
		}
	}
}
