/*
 * Loads a live table for one club and dispatches it as a LivetableAggregate. Execute guards each
 * request under the key ClubId + ClubDb + CallType, concatenated. Only "league" and "masters" call
 * types reach the "liveTable" service. Other types release the key without dispatching anything.
 * OnResponse collects every league sub-entry of the returned "v_live_table" entities. It
 * dispatches only when the number collected fits the call type.
 */
using System.Collections.Generic;
using FluorineFx;
using ELVABEX.MVCS.Service;
using UnityEngine;

namespace ELVABEX.MVCS.Controller
{
	public class DeliverLivetableAggregateCommand : RemoteCommand
	{
		[Inject]
		public LivetableAggregateResponseSignal AggregateResponseSignal { get; set; }
		
		[Inject] 
		public Model.LivetableAggregateRequestVo Vo { get; set; }

		public override void Execute()
		{
			if(!StartExclusive(this, Vo.ClubId + Vo.ClubDb + Vo.CallType)) return;

			if(Vo.CallType == "league" || Vo.CallType == "masters")
			{
				RequestLeagueAggregate();
			}
			else
			{
				// An unsupported call type still releases the guard, so the same request can be
				// issued again.
				EndExclusive( this, Vo.ClubId + Vo.ClubDb + Vo.CallType);
			}
		}

		private void RequestLeagueAggregate()
		{
			Service.GetData("liveTable", 
				new Dictionary<string, object>() 
				{   { "club_id",Vo.ClubId }, 
					{"club_db",Vo.ClubDb},
					{"type", Vo.CallType}
				}, 
				(responseVo) => OnResponse(responseVo));
		}

		public void OnResponse (EntitiesResponseVo vo)
		{
			if (vo.Entities.Count > 0) 
			{
				var count = 0;
				Model.Entity e = vo.Entities[0];
				// The array is sized by the Count of the first returned entity, not by the number
				// of league entries found.
				Model.LeagueEntity[] leagues = new Model.LeagueEntity[e.Count];
				foreach( Model.Entity entity in vo.Entities)
				{
					if( entity.Type == "v_live_table")
					{
						foreach( string key in entity.Keys)
						{
							// Any key containing "league" counts, so every league-like sub-entry
							// is added in key order.
							if(key.Contains("league") )
							{
								var lEntity = new Model.LeagueEntity(entity[key] as ASObject);
								leagues[count++] = lEntity;
							}
						}
					}
				}
				// A "league" table must hold exactly ClubsPerLeague entries. A "masters" table
				// accepts up to 4. Any other combination only logs an error and dispatches
				// nothing.
				if (count == Model.LivetableAggregate.ClubsPerLeague && Vo.CallType == "league")
				{
					Model.LivetableAggregate aggregate = new Model.LivetableAggregate(leagues, "league");
				    AggregateResponseSignal.Dispatch(new Model.LivetableAggregateVo(aggregate));
				}
			    else if ( count <= 4 && Vo.CallType == "masters")
                {
					Model.LivetableAggregate aggregate = new Model.LivetableAggregate(leagues, "masters");
				    AggregateResponseSignal.Dispatch(new Model.LivetableAggregateVo(aggregate));
                }
                else
                {
					Debug.LogError("DeliverLivetableAggregateCommand.InconsistentLeague");
                }
			}
			// Runs on both the empty and the non-empty path, so the key is released even when
			// nothing is dispatched.
			EndExclusive( this, Vo.ClubId + Vo.ClubDb + Vo.CallType);
		}
	}
}
