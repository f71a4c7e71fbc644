/*
 * Buys or extends a club building upgrade offer through a SetElement call on
 * club_building_upgrades, choosing the action from the offer's status. Execute takes an exclusive
 * slot under a constant id and shows a loading indicator under LoadingId. OnResponse shows a popup
 * for a client-facing exception, then stops the loading indicator and releases the slot.
 */
using System.Collections.Generic;
using ELVABEX.MVCS.Model;
using ELVABEX.MVCS.Service;

namespace ELVABEX.MVCS.Controller
{
	public class BookBuildingUpgradeOfferCommand : RemoteCommand
	{
		[Inject]
		public GameLoca Loca { get; set; }

		[Inject]
		public ShowPopupSignal ShowPopupSignal { get; set; }

		[Inject]
		public UpgradeOfferEntity UpgradeOffer { get; set; }

		private const string RequestAction = "buy";
		private const string RequestActionExtend = "extend";
		
		[Inject]
		public ViewController ViewController { get; set; }

		private const string LoadingId = "bookBuildingUpgrade";
        
		public override void Execute()
		{
			if (!StartExclusive(this, CreateRequestId()))
			{
				return;
			}

			ViewController.ShowLoading(LoadingId);
			// Any status other than exactly "active" is a new purchase: element id 0 with the
			// building upgrade row id as its parameter. An active offer is extended instead,
			// addressed by its club building row id both as element id and as parameter.
			if (UpgradeOffer.Status != "active")
			{
				Service.SetElement("club_building_upgrades", 0, RequestAction, new Dictionary<string, object> {{"building_upgrade_id", UpgradeOffer.BuildingUpgradesRowId}}, OnResponse);
			}
			else
			{
				Service.SetElement("club_building_upgrades", UpgradeOffer.ClubBuildingRowId, RequestActionExtend, new Dictionary<string, object> {{"club_building_upgrade_id", UpgradeOffer.ClubBuildingRowId}}, OnResponse);
			}
		}

		public void OnResponse(EntitiesResponseVo responseVo)
		{
			if (responseVo.Entities.Count > 0 && responseVo.Entities[0].Type == "exception_showclient")
			{
				ShowClientException error = new ShowClientException(responseVo.Entities[0]);

				string text = Loca.GetText(error.Code);
				// The localized text is kept unless the lookup echoed the code back and the server
				// supplied a full message.
				if (text == error.Code && !string.IsNullOrEmpty(error.ErrorMessageFull))
				{
					text = error.ErrorMessageFull;
				}

				ShowPopupSignal.Dispatch(new ShowPopupVo{ Header = !string.IsNullOrEmpty(error.ErrorHeader) ? error.ErrorHeader : Loca.GetText("label_error_caps"), IsWarning = false, Message = text});
			}

			ViewController.StopLoading(LoadingId);
			EndExclusive(this, CreateRequestId());
		}
		
		private static string CreateRequestId()
		{
			return "setElement_upgrade_offer";
		}
	}
}
