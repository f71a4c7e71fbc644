/*
 * Plays a card on a player through the player element's "play_card" action. It reports the outcome
 * by storing the response code on the request Vo and dispatching that Vo. The lock is per player,
 * so each player can have only one card request in flight, whatever the card.
 */
using ELVABEX.MVCS.Model;
using ELVABEX.MVCS.Service;
using System.Collections.Generic;

namespace ELVABEX.MVCS.Controller
{
	public class SetPlayerCardCommand : RemoteCommand
	{
		//-------------------------------------------------------------------------

		private const string LoadingId = "setPlayerCard";
	
		//=========================================================================

		public SetPlayerCardCommand()
		{
		}

		//-------------------------------------------------------------------------

		[Inject] public SetPlayerCardResponseSignal ResponseSignal { get; set; }
		[Inject] public ViewController ViewController { get; set; }
		[Inject] public SetPlayerCardVo Vo { get; set; }

		//-------------------------------------------------------------------------

		public override void Execute()
		{
			// Player "p" gives the key "SetPlayerCardCommand/SetPlayerCard_p".
			if (!StartExclusive(this, CreateHash(Vo.Player.Id)))
			{
				return;
			}

			ViewController.ShowLoading(LoadingId);
			// An empty card id is sent as 0 instead of being parsed.
			Service.SetElement(
				"player",
				Entity.ExtractRowId(Vo.Player.Id),
				"play_card",
				new Dictionary<string, object>
				{
					{ "cardId", string.IsNullOrEmpty(Vo.Card.Id) ? 0 : Entity.ExtractRowId(Vo.Card.Id) }
				},
				OnResponse
			);
		}

		//-------------------------------------------------------------------------

		protected void OnResponse(EntitiesResponseVo responseVo)
		{
			ViewController.StopLoading(LoadingId);

			// Only the response code goes back to listeners; no entities in the reply are read.
			Vo.SetResponse(responseVo.ServiceResponseCode);
			ResponseSignal.Dispatch(Vo);

			EndExclusive(this, CreateHash(Vo.Player.Id));
		}

		//-------------------------------------------------------------------------

		private static string CreateHash(string playerId)
		{
			return string.Format("SetPlayerCard_{0}", playerId);
		}

	}
}
