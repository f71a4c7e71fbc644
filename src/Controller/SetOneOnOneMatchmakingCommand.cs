/*
 * Sends one-on-one matchmaking requests whose kind is chosen by RequestVo.Type and reports success
 * as a bool on OneOnOneMatchmakingResponseSignal. Execute takes an exclusive slot keyed by
 * RequestVo.Id, shows a loading indicator and sends a create, invite or cancel request. OnResponse
 * shows a popup for a client-facing exception, dispatches whether the service code was Ok, and
 * releases the slot.
 */
using System;
using System.Collections.Generic;
using ELVABEX.MVCS.Model;
using ELVABEX.MVCS.Service;

namespace ELVABEX.MVCS.Controller
{
    public class SetOneOnOneMatchmakingCommand : RemoteCommand
	{
		[Inject]
		public OneOnOneMatchmakingResponseSignal ResponseSignal { get; set; }

		[Inject]
		public OneOnOneMatchmakingRequestVO RequestVo { get; set; }

		[Inject]
		public ViewController ViewController { get; set; }
        
		[Inject]
		public GameLoca Loca { get; set; }
		
		[Inject]
		public ShowPopupSignal ShowPopupSignal { get; set; }
		
		private const string LoadingId = "setOneOnOneMatchmaking";
		
		public override void Execute()
		{
			if (!StartExclusive(this, RequestVo.Id))
			{
				return;
			}
			
			ViewController.ShowLoading(LoadingId);
			// Create and invite send the same six match settings. Invite also names the target
			// club, adds a prepay flag and goes to the united1on1 endpoint instead. The comparison
			// is ordinal and case-sensitive.
			if (RequestVo.Type.Equals("create", StringComparison.Ordinal) || RequestVo.Type.Equals("invite", StringComparison.Ordinal))
			{
				var requestUrl = "united1on1Matchmaking";
				
				Dictionary<string, object> entity = new Dictionary<string, object>
				{
					{"united1on1ChainId", RequestVo.UnitedOneOnOneChainId },
					{"penalty", RequestVo.Penalty },
					{"strengthType", RequestVo.StrengthType},
					{"paymentType", RequestVo.PaymentType},
					{"handicap", RequestVo.Handicap},
					{"overtime", RequestVo.Overtime}
				};

				if (RequestVo.Type == "invite")
				{
					requestUrl = "united1on1";
					
					entity["clubDb"] = RequestVo.ClubDb;
					entity["clubId"] = RequestVo.ClubId;
					entity["prepay"] = RequestVo.Prepay;
				}
				
				Service.ProcessData(requestUrl, RequestVo.Type, entity, OnResponse);
			}
			else if (RequestVo.Type.Equals("cancel", StringComparison.Ordinal))
			{
				Dictionary<string, object> entity = new Dictionary<string, object>();
				
				var requestUrl = "united1on1Matchmaking";
				
				// InviteCancel chooses both the endpoint and the key name from the same
				// United1on1Id value. An invite is cancelled on united1on1 by united1on1Id, and a
				// matchmaking entry on united1on1Matchmaking by united1on1MatchmakingId.
				if (RequestVo.InviteCancel)
				{
					entity["united1on1Id"] = RequestVo.United1on1Id;
					requestUrl = "united1on1";
				}
				else
				{
					entity["united1on1MatchmakingId"] = RequestVo.United1on1Id;
				}
				
				Service.ProcessData(requestUrl, "cancel", entity, OnResponse);
			}
			else
			{
				// Any other type, including differently cased values such as "Create", sends
				// nothing and dispatches no response. It only undoes the loading indicator and the
				// slot.
				ViewController.StopLoading(LoadingId);
				EndExclusive(this, RequestVo.Id);
			}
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

			// The result comes from the service code alone, not from whether an exception popup
			// was shown above.
			var serviceResponseOk = responseVo.ServiceResponseCode == ServiceResponseCode.Ok;
		    
			ViewController.StopLoading(LoadingId);
			ResponseSignal.Dispatch(serviceResponseOk);
			
			EndExclusive(this, RequestVo.Id);
		}
	}
}
