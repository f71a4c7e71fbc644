/*
 * Sets a player's contract duration through the player element's "contract" action, locked per
 * player. OnResponse shows an error popup when the first entity is a client-facing exception. It
 * then hides the loading indicator, stores the response code on the Vo, dispatches the Vo and
 * frees the lock.
 */
using ELVABEX.MVCS.Model;
using ELVABEX.MVCS.Service;
using System;
using System.Collections.Generic;

namespace ELVABEX.MVCS.Controller
{
	public class SetPlayerContractCommand : RemoteCommand
	{
		//-------------------------------------------------------------------------

		private const string LoadingId = "setPlayerContract";
	
		//=========================================================================

		public SetPlayerContractCommand()
		{
		}

		//-------------------------------------------------------------------------

		[Inject] public GameLoca Loca { get; set; }
		[Inject] public SetPlayerContractResponseSignal ResponseSignal { get; set; }
		[Inject] public ShowPopupSignal ShowPopupSignal { get; set; }
		[Inject] public ViewController ViewController { get; set; }
		[Inject] public SetPlayerContractVo Vo { get; set; }

		//-------------------------------------------------------------------------

		public override void Execute()
		{
		    // Player "p" gives the key "SetPlayerContractCommand/SetContract_p".
		    if (!StartExclusive(this, CreateHash(Vo.Player.Id)))
			{
				return;
			}

			ViewController.ShowLoading(LoadingId);
			Service.SetElement(
				"player",
				Entity.ExtractRowId(Vo.Player.Id),
				"contract",
				new Dictionary<string, object>
				{
					{"v_contract_duration", Vo.Contract.Duration }
				},
				OnResponse
			);
		}

		//-------------------------------------------------------------------------

		protected void OnResponse(EntitiesResponseVo responseVo)
		{
			// Only the first entity is checked. The popup is shown in addition to the normal
			// dispatch below, not instead of it.
			if ((responseVo.Entities.Count > 0 ) && (responseVo.Entities[0].Type == "exception_showclient"))
			{
				ShowClientException exception       = new ShowClientException(responseVo.Entities[0]);
				var                 message          = Loca.GetText(exception.Code);
				// When the code has no translation, GetText returns the code itself; the server's
				// full message is then used if it is present.
				if((message == exception.Code) && (!string.IsNullOrEmpty(exception.ErrorMessageFull)))
					message = exception.ErrorMessageFull;
				ShowPopupSignal.Dispatch(new ShowPopupVo()
				{
					Header    = !string.IsNullOrEmpty(exception.ErrorHeader) ? exception.ErrorHeader : Loca.GetText("label_error_caps"),
					IsWarning = false,
					Message   = message
				});
			}

			ViewController.StopLoading(LoadingId);

			// Listeners get the Vo even after a popup, so they have to check the stored response
			// code themselves.
			Vo.SetResponse(responseVo.ServiceResponseCode);
			ResponseSignal.Dispatch(Vo);

			EndExclusive(this, CreateHash(Vo.Player.Id));
		}

		//-------------------------------------------------------------------------

		private static string CreateHash(string playerId)
		{
			return string.Format("SetContract_{0}", playerId);
		}

	}
}
