/*
 * Loads booster pack offers with a getBoosterOffers data request and dispatches the resulting list
 * on BoosterPackOffersResponseSignal. The exclusive slot and the loading indicator are both keyed
 * by the same context string.
 */
using System.Collections.Generic;
using ELVABEX.MVCS.Model;
using ELVABEX.MVCS.Service;

namespace ELVABEX.MVCS.Controller
{
	public class DeliverBoosterpackOffersCommand : RemoteCommand
	{
		private const string RequestContext = "getBoosterOffers";
        
		[Inject]
		public BoosterPackOffersResponseSignal ResponseSignal { get; set; }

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
			List<BoosterpackOfferEntity> list = new List<BoosterpackOfferEntity>();
            
			if (vo.Entities.Count > 0)
			{
				foreach (Entity entity in vo.Entities)
				{
					switch (entity.Type)
					{
						case "boosterpack_offers":
							// Inserting at index 0 reverses the server's order, so entities A, B,
							// C yield the list C, B, A. Entities of other types are skipped, and
							// an empty response dispatches an empty list.
							list.Insert(0, new BoosterpackOfferEntity(entity));
							break;
					}
				}
			}
            
			ViewController.StopLoading(RequestContext);
			ResponseSignal.Dispatch(list);
			EndExclusive(this, "getData_" + RequestContext);
		}
	}
}
