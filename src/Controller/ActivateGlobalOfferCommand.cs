/*
 * Activates the injected global offer on the server and reports the returned value through a
 * response signal. Execute and OnResponse use the same exclusive id, so the run opened before
 * sending is the one closed after the reply.
 */
using System;
using ELVABEX.MVCS.Model;
using ELVABEX.MVCS.Service;

namespace ELVABEX.MVCS.Controller
{
	public class ActivateGlobalOfferCommand : RemoteCommand
	{
		const string RequestAction = "activate";
		const string LoadingId = "activateGlobalOffer";

		[Inject]
		public GlobalOfferEntity GlobalOffer { get; set; }

		[Inject]
		public ActivateGlobalOfferResponseSignal ActivateGlobalOfferResponseSignal { get; set; }

		[Inject]
		public ViewController ViewController { get; set; }


		public ActivateGlobalOfferCommand()
		{}

		public override void Execute()
		{
			if (StartExclusive(this, CreateRequestId()))
			{
				ViewController.ShowLoading(LoadingId);
				Service.SetElement(Entity.ExtractType(GlobalOffer.Id), Entity.ExtractRowId(GlobalOffer.Id),
					RequestAction, null, OnResponse);
			}
		}

		void OnResponse(EntitiesResponseVo responseVo)
		{
			// Stays 0 when the response has no entities or the first one lacks a value key, so 0
			// is dispatched in that case.
			uint value = 0;
			if (responseVo.Entities.Count > 0 && responseVo.Entities[0].ContainsKey("value")) 
			{
				value = Convert.ToUInt32(responseVo.Entities[0]["value"]);
			}
			ViewController.StopLoading(LoadingId);
			ActivateGlobalOfferResponseSignal.Dispatch(value);

			EndExclusive(this, CreateRequestId());
		}

		/// <summary>
		/// Built from the offer id and action in the form setElement_&lt;id&gt;_activate; it must
		/// give the same string in Execute and OnResponse.
		/// </summary>
		string CreateRequestId()
		{
			return "setElement_" + GlobalOffer.Id + "_" + RequestAction;
		}
	}
}
