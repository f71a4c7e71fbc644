/*
 * Tells the server that the injected club user event has been collected, sending the club's shard
 * and row parts and the event's row part. The event id keys the exclusive start and end, so the
 * same event cannot be sent twice at once while other events can. When the response arrives,
 * ResponseSignal is dispatched whatever the result.
 */
namespace ELVABEX.MVCS.Controller
{
    using System.Collections.Generic;
    using ELVABEX.MVCS.Model;
    using ELVABEX.MVCS.Service;
    using strange.extensions.command.impl;
    using UnityEngine;

    public class CollectUserEventCommand : RemoteCommand
    {
        [Inject]
        public IDataStorage DataStorage { get; set; }

        [Inject]
        public SetUserEventCollectedResponseSignal ResponseSignal { get; set; }

        [Inject]
        public ClubUserEventEntity UserEvent { get; set; }

        public override void Execute()
        {
            if (!StartExclusive(this, this.UserEvent.Id)) return;

            // The club is read from DataStorage, so a ClubEntity has to be stored before this
            // command runs.
            string ccode = this.DataStorage.Get<ClubEntity>().Id;
            this.Service.ProcessData("userEvents", "collect", new Dictionary<string, object>()
            {
                { "clubDb", Entity.ExtractShardId(ccode) },
                { "clubId", Entity.ExtractRowId(ccode) },
                { "clubUserEventId" , Entity.ExtractRowId(this.UserEvent.Id) }
            }, this.OnResponse);
        }

        protected void OnResponse(EntitiesResponseVo responseVo)
        {
            ResultEntity result = null;
            // The first "result" entity is only logged; the signal below fires even when no result
            // entity came back.
            foreach (Entity entity in responseVo.Entities)
            {
                if (entity.Type == "result")
                {
                    result = new ResultEntity(entity);
                    Debug.Log("User event collected result: " + result.Value);
                    break;
                }
            }

            this.ResponseSignal.Dispatch();
            EndExclusive(this, this.UserEvent.Id);
        }

    } // class
} // namespace
