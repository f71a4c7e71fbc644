/*
 * Buys a user offer by sending its handler id to the buyUserOffer process action, then updates the
 * offer's sold-out state from the result. Execute holds an exclusive slot and a loading indicator
 * until OnResponse. OnResponse either shows a client-facing exception as a popup or reads a result
 * entity and broadcasts the changed offer.
 */
using System.Collections.Generic;
using ELVABEX.MVCS.Model;
using ELVABEX.MVCS.Service;

namespace ELVABEX.MVCS.Controller
{
	public class BookUserOfferCommand : RemoteCommand
	{
		[Inject]
		public GameLoca Loca { get; set; }

		[Inject]
		public ShopOfferChangedSignal ShopOfferChangedSignal { get; set; }

		[Inject]
		public ShowPopupSignal ShowPopupSignal { get; set; }

		[Inject]
		public UserOfferEntity UserOffer { get; set; }

		private const string RequestAction = "buyUserOffer";
		
		[Inject]
		public ViewController ViewController { get; set; }

		public override void Execute()
		{
			if (!StartExclusive(this, CreateRequestId()))
			{
				return;
			}

			Dictionary<string, object> entity = new Dictionary<string, object>
			{
				{ "handlerId", UserOffer.HandlerId}
			};

			ViewController.ShowLoading("bookUserOffer");
			Service.ProcessData(RequestAction, string.Empty, entity, OnResponse);
		}

		public void OnResponse(EntitiesResponseVo responseVo)
		{
			// An empty response changes nothing and dispatches no signal; only the loading
			// indicator and the slot are released.
			if (responseVo.Entities.Count > 0)
			{
				if (responseVo.Entities[0].Type == "exception_showclient")
				{
					ShowClientException error = new ShowClientException(responseVo.Entities[0]);
					
					string text = Loca.GetText(error.Code);
					if (text == error.Code && !string.IsNullOrEmpty(error.ErrorMessageFull))
					{
						text = error.ErrorMessageFull;
					}

					ShowPopupSignal.Dispatch(new ShowPopupVo{ Header = !string.IsNullOrEmpty(error.ErrorHeader) ? error.ErrorHeader : Loca.GetText("label_error_caps"), IsWarning = false, Message = text});
				}
				else
				{
					ResultEntity result = new ResultEntity(responseVo.Entities[0]);
					
					// The result value is inverted: true leaves the offer available and false
					// marks it sold out. ShopOfferChangedSignal then carries the same UserOffer
					// instance that was just updated.
					UserOffer.SoldOut = !result.Value;
					ShopOfferChangedSignal.Dispatch(UserOffer);
				}
			}

			ViewController.StopLoading("bookUserOffer");
			EndExclusive(this, CreateRequestId());
		}
		
		private static string CreateRequestId()
		{
			return "processData_v_user_offer_" + RequestAction;
		}
	}
}
