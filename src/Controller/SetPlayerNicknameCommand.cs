/*
 * Sends a player's nickname together with a card id through the same "play_card" action that
 * SetPlayerCardCommand uses. The lock is per card and player pair. OnResponse stores the response
 * code on the Vo, dispatches it and frees the lock.
 */
using ELVABEX.MVCS.Model;
using ELVABEX.MVCS.Service;
using System.Collections.Generic;

namespace ELVABEX.MVCS.Controller
{
	public class SetPlayerNicknameCommand : RemoteCommand
	{
		//-------------------------------------------------------------------------

		private const string LoadingId = "setPlayerNickname";
	
		//=========================================================================

		public SetPlayerNicknameCommand()
		{
		}

		//-------------------------------------------------------------------------

		[Inject] public SetPlayerNicknameResponseSignal ResponseSignal { get; set; }
		[Inject] public ViewController ViewController { get; set; }
		[Inject] public SetPlayerNicknameVo Vo { get; set; }

		//-------------------------------------------------------------------------

		public override void Execute()
		{
			// Card "c" and player "p" give "setNickname_c/p", with the card id first. Because the
			// class name is a different prefix, this lock never blocks SetPlayerCardCommand for
			// the same player.
			if (!StartExclusive(this, CreateHash(Vo.Player.Id, Vo.Card.Id)))
			{
				return;
			}

			ViewController.ShowLoading(LoadingId);
			// An empty card id is sent as 0, and the nickname is passed exactly as given.
			Service.SetElement(
				"player",
				Entity.ExtractRowId(Vo.Player.Id),
				"play_card",
				new Dictionary<string, object>
				{
					{ "cardId", string.IsNullOrEmpty(Vo.Card.Id) ? 0 : Entity.ExtractRowId(Vo.Card.Id) },
					{ "nickname", Vo.Nickname }
				},
				OnResponse
			);
		}

		//-------------------------------------------------------------------------

		protected void OnResponse(EntitiesResponseVo responseVo)
		{
			ViewController.StopLoading(LoadingId);

			Vo.SetResponse(responseVo.ServiceResponseCode);
			ResponseSignal.Dispatch(Vo);

			// The key is rebuilt from the same two ids, so it matches the key taken in Execute.
			EndExclusive(this, CreateHash(Vo.Player.Id, Vo.Card.Id));
		}

		//-------------------------------------------------------------------------

		private static string CreateHash(string playerId, string cardId)
		{
			return string.Format("setNickname_{0}/{1}", cardId, playerId);
		}

	}
}
