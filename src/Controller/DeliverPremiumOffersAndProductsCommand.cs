/*
 * Loads premium account offers from the server, then initializes the store with their package ids
 * before handing the offers on. Execute holds an exclusive slot and a loading indicator.
 * OnResponse collects and sorts the offers into _premiumOffers and starts
 * InAppBillingManager.Initialize. Finish runs after either initialization outcome: it removes both
 * listeners, stops loading, dispatches the list and releases the slot, so the offers are delivered
 * even when store setup fails.
 */
using System.Collections.Generic;
using ELVABEX.MVCS.Model;
using ELVABEX.MVCS.Service;
using strange.extensions.signal.impl;
using UnityEngine.Purchasing;

namespace ELVABEX.MVCS.Controller
{
	public class DeliverPremiumOffersAndProductsCommand : RemoteCommand
	{
		private const string RequestContext = "premiumAccountOffers";
		
		/// <summary>
		/// OnResponse fills this list and Finish dispatches it once store initialization reports
		/// back.
		/// </summary>
		private List<PremiumOfferEntity> _premiumOffers;

		[Inject]
		public InAppBillingManager InAppBillingManager { get; set; }

		[Inject]
		public GameLoca Loca { get; set; }

		[Inject]
		public PremiumOffersResponseSignal ResponseSignal { get; set; }

		[Inject]
		public ShowPopupSignal ShowPopupSignal { get; set; }

		[Inject]
		public ViewController ViewController { get; set; }

		public override void Execute()
		{
			if (!StartExclusive(this, "getData_" + RequestContext))
			{
				return;
			}

			ViewController.ShowLoading(RequestContext);
			Service.GetData(RequestContext, null, OnResponse);
		}

		public void OnResponse(EntitiesResponseVo vo)
		{
			_premiumOffers = new List<PremiumOfferEntity>();
			if (vo.Entities.Count > 0)
			{
				foreach (Entity entity in vo.Entities)
				{
					switch (entity.Type)
					{
						case "v_shop_premium_offer":
							_premiumOffers.Add(new PremiumOfferEntity(entity));
							break;
					}
				}
			}
			
			// Offers are sorted by Days ascending, so 30, 7, 90 becomes 7, 30, 90. List.Sort is
			// not stable, so offers with equal Days may swap places.
			_premiumOffers.Sort((PremiumOfferEntity a, PremiumOfferEntity b) =>
			{
				if (a.Days > b.Days)
				{
					return 1;
				}
				
				if (a.Days < b.Days)
				{
					return -1;
				}

				return 0;
			});

			// The SKU list has one entry per offer, in the sorted order, with duplicates kept.
			List<string> skus = new List<string>();
			for (var i = 0; i < _premiumOffers.Count; i ++)
			{
				var premiumOffer = _premiumOffers[i];
				skus.Add(premiumOffer.SaiPackageId);
			}

			InAppBillingManager.OnInitializeSucceededSignal.AddListener(OnProductsReceived);
			InAppBillingManager.OnInitializeFailedSignal.AddListener(OnInitializationFailed);
			InAppBillingManager.Initialize(skus);
		}

		/// <summary>
		/// A generic error popup is shown, and Finish still dispatches the offers loaded from the
		/// server.
		/// </summary>
		private void OnInitializationFailed(InitializationFailureReason failureReason)
		{
			ShowPopupVo popup = new ShowPopupVo();
			popup.Header = Loca.GetText("label_error_caps");
			popup.Message = Loca.GetText("text_error_general");
			
			ShowPopupSignal.Dispatch(popup);
			
			Finish();
		}

		private void OnProductsReceived(Product[] products)
		{
			Finish();
		}

		private void Finish()
		{
			InAppBillingManager.OnInitializeSucceededSignal.RemoveListener(OnProductsReceived);
			InAppBillingManager.OnInitializeFailedSignal.RemoveListener(OnInitializationFailed);

			ViewController.StopLoading(RequestContext);
			ResponseSignal.Dispatch(_premiumOffers);
			EndExclusive(this, "getData_" + RequestContext);
		}
	}
}
