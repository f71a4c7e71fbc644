/*
 * Marks a club user event as viewed on the server. On success it removes the event from the stored
 * ClubUserEventAggregate and signals that the event list changed. The exclusive slot is keyed by
 * the event's own id, and no loading indicator is shown.
 */
using System.Collections.Generic;
using ELVABEX.MVCS.Model;
using ELVABEX.MVCS.Service;

namespace ELVABEX.MVCS.Controller
{
	public class SetUserEventViewedCommand : RemoteCommand
	{
		[Inject]
		public ClubUserEventListChangedSignal ClubUserEventListChangedSignal { get; set; }

		[Inject]
		public IDataStorage DataStorage { get; set; }

		[Inject]
		public bool DontShow { get; set; }

		[Inject]
		public ClubUserEventEntity UserEvent { get; set; }

		public override void Execute()
		{
			if (!StartExclusive(this, UserEvent.Id))
			{
				return;
			}

			// The club's composite id is split into shard id and row id for the request, which
			// expects a ClubEntity to be present in DataStorage.
			var clubId = DataStorage.Get<ClubEntity>().Id;
			
			Dictionary<string, object> entity = new Dictionary<string, object>
			{
				{ "clubDb", Entity.ExtractShardId(clubId) },
				{ "clubId", Entity.ExtractRowId(clubId) },
				{ "dontshow", DontShow},
				{ "param", UserEvent.Param},
				{ "clubUserEventId", Entity.ExtractRowId(UserEvent.Id) }
			};
			
			Service.ProcessData("userEvents", "viewed", entity, OnResponse);
		}

		protected void OnResponse(EntitiesResponseVo responseVo)
		{
			// On any code other than Ok, the event stays in the aggregate and no signal fires, but
			// the slot is still released.
			if (responseVo.ServiceResponseCode == ServiceResponseCode.Ok)
			{
				DataStorage.Get<ClubUserEventAggregate>().RemoveUserEvent(UserEvent);
				ClubUserEventListChangedSignal.Dispatch();
			}

			EndExclusive(this, UserEvent.Id);
		}
	}
}
