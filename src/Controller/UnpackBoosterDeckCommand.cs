/*
 * Asks the server to unpack one booster deck, or all decks when BoosterDeckId is empty. It gathers
 * the cards from every v_unpacked_booster entity and passes them, with the injected BoosterPacks,
 * to the unpack animation signal. A loading indicator and an exclusivity key derived from the deck
 * id wrap the request.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using strange.extensions.command.api;
using strange.extensions.command.impl;
using ELVABEX.MVCS.Model;
using ELVABEX.MVCS.Service;
using ELVABEX.MVCS.View;
using FluorineFx;

namespace ELVABEX.MVCS.Controller 
{
    [FiredBy(typeof(UnpackBoosterDeckRequestSignal), false)]
    public class UnpackBoosterDeckCommand : RemoteCommand
    {				
		private const string RequestContext = "unpackBooster";

		public UnpackBoosterDeckCommand() 
        {
        }
		
		[Inject]
		public string BoosterDeckId { get; set; }

		[Inject]
		public View.Elements.BoosterPack[] BoosterPacks { get; set; }

		[Inject]
		public ShowUnpackAnimationSignal ShowUnpackAnimationSignal { get; set; }
				
		[Inject]
		public ViewController ViewController { get; set; }

		public override void Execute()
		{			
			if (!StartExclusive(this, CreateRequestId(BoosterDeckId)))
				return;
			
			this.ViewController.ShowLoading("unpackBoosterDeck");
			// An empty id selects unpackAll with no data; otherwise unpack receives the deck's
			// numeric row id.
			this.Service.ProcessData(RequestContext, String.IsNullOrEmpty(BoosterDeckId) ? "unpackAll" : "unpack", 
				String.IsNullOrEmpty(BoosterDeckId) ? null : new Dictionary<string, object>() { {"id", Entity.ExtractRowId(BoosterDeckId)}}, OnResponse);
		}

		protected void OnResponse(EntitiesResponseVo responseVo)
		{
			List<ASObject> result = new List<ASObject>();

			if (responseVo.Entities.Count > 0)
			{
				foreach (var en in responseVo.Entities)
				{
					if (en.Type == "v_unpacked_booster")
					{
						// Each cards value is cast to object[] and each element to ASObject, so
						// any other shape throws here.
						var c = (object[])en["cards"];
						foreach (ASObject o in c)
							result.Add(o);
					}
				}
			}

			// Dispatched even when no cards were found, with an empty array.
			this.ShowUnpackAnimationSignal.Dispatch(result.ToArray(), BoosterPacks);
			this.ViewController.StopLoading("unpackBoosterDeck");

			EndExclusive (this, CreateRequestId (BoosterDeckId));
		}

		private string CreateRequestId(string deckId)
		{
			// An empty id gives "processData_unpackBooster_all"; a deck whose row id is 5 gives
			// "processData_unpackBooster_5".
			return string.Format ("processData_{0}_{1}", UnpackBoosterDeckCommand.RequestContext, string.IsNullOrEmpty (deckId) ? "all" : Entity.ExtractRowId (deckId).ToString ());
		}
    }
}
