/*
 * Sends an agent bid for one transfer player to the server and shows a loading indicator keyed by
 * LoadingId while it waits. OnResponse stores the response code on the Vo and dispatches it
 * through ResponseSignal. StartExclusive and EndExclusive bracket the request with a key built
 * from the player id, and Execute stops without sending when StartExclusive returns false.
 */
using System;
using System.Collections.Generic;
using strange.extensions.command.api;
using strange.extensions.command.impl;
using strange.extensions.signal.impl;
using ELVABEX.MVCS.Model;
using ELVABEX.MVCS.Service;
using ELVABEX.MVCS.View;

namespace ELVABEX.MVCS.Controller
{
    public class TransferPlayerBidCommand : RemoteCommand
    {
		private const string LoadingId = "transferPlayerBid";

		public TransferPlayerBidCommand () 
        {
        }

		[Inject]
		public TransferPlayerBidResponseSignal ResponseSignal { get; set; }

		[Inject]
		public ViewController ViewController { get; set; }

		[Inject]
		public TransferPlayerBidVo Vo { get; set; }

		public override void Execute()
		{
			if (!StartExclusive (this, CreateHash (Vo.TransferPlayer.Id)))
				return;

			ViewController.ShowLoading(TransferPlayerBidCommand.LoadingId);
			Service.SetElement("transferplayer", Entity.ExtractRowId(Vo.TransferPlayer.Id), "agent_bid", new Dictionary<string, object>() {
                {"bid", Vo.Bid}}, OnResponse);
		}

		protected void OnResponse(EntitiesResponseVo responseVo)
		{
			ViewController.StopLoading(TransferPlayerBidCommand.LoadingId);					
			
			Vo.SetResponse(responseVo.ServiceResponseCode);
			this.ResponseSignal.Dispatch(Vo);

            EndExclusive (this, CreateHash (Vo.TransferPlayer.Id));
		}

		/// <summary>
		/// For player id "42" this gives "bid_on_player_42"; Execute and OnResponse must build the
		/// same key.
		/// </summary>
		private static string CreateHash(string playerId)
		{
			return String.Format ("bid_on_player_{0}", playerId);
		}
    }
}
