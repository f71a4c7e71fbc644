/*
 * Delivers one stats-player entity by id, either from DataStorage or from the remote service, and
 * reports it through ChangedSignal. StartExclusive guards each request id, and each path that
 * completes calls EndExclusive so later requests for that id can run.
 */
using System;
using ELVABEX.MVCS.Model;
using ELVABEX.MVCS.Service;

namespace ELVABEX.MVCS.Controller
{
	public class DeliverStatsPlayerEntityCommand : RemoteCommand
	{

		[Inject]
		public StatsPlayerEntityChangedSignal ChangedSignal { get; set; }
		
		[Inject]
		public IDataStorage DataStorage { get; set; }

		[Inject]
		public StatsPlayerEntityRequestVo RequestVo { get; set; }


		public override void Execute()
		{
			// When StartExclusive refuses the id, nothing is fetched or dispatched.
			if (!StartExclusive(this, this.RequestVo.Id))
				return;

			StatsPlayerEntity entity = this.DataStorage.Get<StatsPlayerEntity>(this.RequestVo.Id);
			if (entity == null) {
				// The id is split into type, row id and shard id to address the remote element,
				// and OnResponse finishes the command later.
				this.Service.GetElement(Entity.ExtractType(this.RequestVo.Id), Entity.ExtractRowId(this.RequestVo.Id), Entity.ExtractShardId(this.RequestVo.Id), this.OnResponse);
			}
			else {
				this.ChangedSignal.Dispatch(new StatsPlayerEntityChangedVo(entity));
				RemoteCommand.EndExclusive(this, this.RequestVo.Id);
			}
		}

		protected void OnResponse(EntitiesResponseVo responseVo)
		{
			// An empty response releases the id without dispatching, so listeners hear nothing for
			// an id the server did not return.
			if (responseVo.Entities.Count == 0) {
				RemoteCommand.EndExclusive(this, this.RequestVo.Id);
				return;
			}
			// Only the first returned entity is used, and it must be of type "stats_player".
			Precondition.Check(responseVo.Entities[0].Type == "stats_player");
			this.ChangedSignal.Dispatch(new StatsPlayerEntityChangedVo(new StatsPlayerEntity(responseVo.Entities[0])));

			RemoteCommand.EndExclusive(this, this.RequestVo.Id);
		}

	}
}
