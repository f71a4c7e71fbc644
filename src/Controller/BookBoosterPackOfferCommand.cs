/*
 * Buys a booster pack offer by sending its row id to the server's buyBoosterPackOffer process
 * action while a loading indicator is shown. Execute claims an exclusive slot under the id from
 * CreateRequestId, and OnResponse releases it under the same id. OnResponse also turns a
 * client-facing exception into an error popup and stops the loading indicator whether or not an
 * error came back.
 */
using System.Collections.Generic;
using ELVABEX.MVCS.Model;
using ELVABEX.MVCS.Service;

namespace ELVABEX.MVCS.Controller
{
	public class BookBoosterPackOfferCommand : RemoteCommand
	{
		[Inject]
		public BoosterpackOfferEntity BoosterPackOffer { get; set; }

		[Inject]
		public GameLoca Loca { get; set; }

		[Inject]
		public ShowPopupSignal ShowPopupSignal { get; set; }

		[Inject]
		public ViewController ViewController { get; set; }

		private const string RequestAction = "buyBoosterPackOffer";

		public override void Execute()
		{
			if (!StartExclusive(this, CreateRequestId()))
			{
				return;
			}

			Dictionary<string, object> entity = new Dictionary<string, object>
			{
				{ "boosterpack_offer_id", Entity.ExtractRowId(BoosterPackOffer.Id) }
			};

			ViewController.ShowLoading("bookBoosterpackOffer");
			Service.ProcessData(RequestAction, string.Empty, entity, OnResponse);
		}

		public void OnResponse(EntitiesResponseVo responseVo)
		{
			if (responseVo.Entities.Count > 0 && responseVo.Entities[0].Type == "exception_showclient")
			{
				ShowClientException error = new ShowClientException(responseVo.Entities[0]);
				
				string text = Loca.GetText(error.Code);
				
				// If the localized lookup returns the code unchanged, the server's full message is
				// used when it has one; an untranslated code with an empty full message is shown
				// as the raw code.
				if (text == error.Code && !string.IsNullOrEmpty(error.ErrorMessageFull))
				{
					text = error.ErrorMessageFull;
				}
				
				ShowPopupSignal.Dispatch(new ShowPopupVo{ Header = !string.IsNullOrEmpty(error.ErrorHeader) ? error.ErrorHeader : Loca.GetText("label_error_caps"), IsWarning = false, Message = text, ImageUrl = "staff_mentor_sad_1"});
			}

			ViewController.StopLoading("bookBoosterpackOffer");
			EndExclusive(this, CreateRequestId());
		}

		private static string CreateRequestId()
		{
			return "processData_boosterpack_offers_" + RequestAction;
		}
	}
}
