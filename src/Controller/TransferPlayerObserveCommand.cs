/*
 * Sets a watchlist entry for one transfer player. Execute sends the club's row id and Ccode plus
 * the player's row id under Vo.WatchMode. OnResponse stops loading, stores the response code on
 * the Vo and dispatches it. The exclusivity key combines mode and player, so different modes for
 * the same player use separate keys.
 */
using System;
using System.Collections.Generic;
using strange.extensions.command.api;
using strange.extensions.command.impl;
using ELVABEX.MVCS.Model;
using ELVABEX.MVCS.Service;
using ELVABEX.MVCS.View;

namespace ELVABEX.MVCS.Controller
{
    public class TransferPlayerObserveCommand : RemoteCommand
    {
		private const string LoadingId = "transferPlayerObserver";

		public TransferPlayerObserveCommand () 
        {
        }

		[Inject]
		public TransferPlayerObserveResponseSignal TransferPlayerObserveResponseSignal { get; set; }

		[Inject]
		public ViewController ViewController { get; set; }

		[Inject]
		public TransferPlayerObserveVo Vo { get; set; }

		[Inject]
		public IDataStorage DataStorage { get; set; }

		public override void Execute()
		{
			if (!StartExclusive (this, CreateHash (Vo.TransferPlayer.Id, Vo.WatchMode)))
				return;

			ViewController.ShowLoading(TransferPlayerObserveCommand.LoadingId);

			// The club entity comes from local storage and must be present, since its Id and Ccode
			// are read directly.
			var clubEntity = DataStorage.Get<ClubEntity>();

			// The element id is 0 and the watch mode is passed as the element name; the player is
			// identified only in the data dictionary.
			Service.SetElement("transfer_watchlist", 0, Vo.WatchMode, new Dictionary<string, object>() {
                {"club_id", Entity.ExtractRowId(clubEntity.Id)},
                {"club_db", clubEntity.Ccode},
                {"transferplayer_id", Entity.ExtractRowId(Vo.TransferPlayer.Id)},
                {"type", "watch"}}, OnResponse);
		}

		protected void OnResponse(EntitiesResponseVo responseVo)
		{
			ViewController.StopLoading(TransferPlayerObserveCommand.LoadingId);					
			
			Vo.SetResponse(responseVo.ServiceResponseCode);
			this.TransferPlayerObserveResponseSignal.Dispatch(Vo);

			EndExclusive (this, CreateHash (Vo.TransferPlayer.Id, Vo.WatchMode));
		}

		/// <summary>
		/// Mode comes before player: mode M and player P give "observe_player_M_P".
		/// </summary>
		private static string CreateHash(string playerId, string mode)
		{
			return String.Format ("observe_player_{0}_{1}", mode, playerId);
		}
    }
}
