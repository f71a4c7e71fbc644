/*
 * Sends a player's answer to a one-on-one to the "united1on1" service, using RequestVo.Type as the
 * action name. Execute locks on RequestVo.Id so the same request cannot be sent twice at once,
 * shows a loading indicator and builds the payload. OnResponse only hides the indicator and frees
 * the lock; it does not read the reply.
 */
using ELVABEX.MVCS.Model;
using ELVABEX.MVCS.Service;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ELVABEX.MVCS.Controller
{
	public class ProcessOneOnOneResponseCommand : RemoteCommand
	{
		//-------------------------------------------------------------------------

		private const string LoadingId = "processOneOnOneResponse";

		//=========================================================================
		public ProcessOneOnOneResponseCommand()
		{
		}

		//-------------------------------------------------------------------------
		[Inject]
		public ViewController ViewController { get; set; }

		[Inject]
		public OneOnOneProcessRequestVo RequestVo { get; set; }

		//-------------------------------------------------------------------------
		public override void Execute()
		{
			// The lock key is the class name plus RequestVo.Id, for example
			// "ProcessOneOnOneResponseCommand/42". A second command with the same Id stops here
			// while the first is still pending.
			if (!StartExclusive(this, RequestVo.Id))
			{
				return;
			}

			ViewController.ShowLoading(LoadingId);

			var data = new Dictionary<string, object>();
			data["united1on1Id"] = RequestVo.United1On1Id;
			// Only an ordinal match on "accept" adds the payment type and an empty chain id. Any
			// other type sends only the one-on-one id.
			if (RequestVo.Type.Equals("accept", StringComparison.Ordinal))
			{
				data["paymentType"] = RequestVo.PaymentType;
				data["united1on1ChainId"] = string.Empty;
			}

			Service.ProcessData("united1on1", RequestVo.Type, data, OnResponse);
		}

		//-------------------------------------------------------------------------
		public void OnResponse(EntitiesResponseVo responseVo)
		{
			ViewController.StopLoading(LoadingId);

			// This gives back the same Id key that Execute took, so the next request for this
			// one-on-one can run.
			EndExclusive(this, RequestVo.Id);
		}
	}
}
