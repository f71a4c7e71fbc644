/*
 * Sends a player's TrikotNumber through the "trikot_number" action, locked per player and number
 * pair. OnResponse stores the response code on the Vo, dispatches it and frees the lock.
 */
using ELVABEX.MVCS.Model;
using ELVABEX.MVCS.Service;
using System.Collections.Generic;

namespace ELVABEX.MVCS.Controller
{
	public class SetPlayerTrikotNumberCommand : RemoteCommand
	{
		//=========================================================================

		public SetPlayerTrikotNumberCommand()
		{
		}

		//-------------------------------------------------------------------------

		[Inject] public SetPlayerTrikotNumberResponseSignal ResponseSignal { get; set; }
		[Inject] public ViewController ViewController { get; set; }
		[Inject] public SetPlayerTrikotNumVo Vo { get; set; }

		//-------------------------------------------------------------------------

		public override void Execute()
		{
			// Number 7 for player "p" gives "setTrikotNumber_7/p". The same number for the same
			// player stops here while pending; a different number does not.
			if (!StartExclusive(this, CreateHash(Vo.Player.Id, Vo.TrikotNumber)))
			{
				return;
			}

			// The loading id is written as a literal here and in OnResponse, and the two must stay
			// equal for the indicator to close.
			ViewController.ShowLoading("setPlayerTrikotNumber");
			Service.SetElement(
				"player",
				Entity.ExtractRowId(Vo.Player.Id),
				"trikot_number",
				new Dictionary<string, object> { { "trikot_number", Vo.TrikotNumber } },
				OnResponse
			);
		}

		//-------------------------------------------------------------------------
		protected void OnResponse(EntitiesResponseVo responseVo)
		{
			ViewController.StopLoading("setPlayerTrikotNumber");

			// Listeners read the outcome from the response code stored on the Vo.
			Vo.SetResponse(responseVo.ServiceResponseCode);
			ResponseSignal.Dispatch(Vo);

			EndExclusive(this, CreateHash(Vo.Player.Id, Vo.TrikotNumber));
		}

		//-------------------------------------------------------------------------

		private static string CreateHash(string playerId, int newNum)
		{
			return string.Format("setTrikotNumber_{0}/{1}", newNum, playerId);
		}

	}
}
