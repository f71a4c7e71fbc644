/*
 * Fetches a league entity for the id in the request and dispatches it on ResponseSignal, paired
 * with that id. If no league is in DataStorage, it dispatches a null league at once, outside the
 * exclusive guard. An id equal to the stored club's Id is answered from storage. Any other id
 * triggers a remote "league" query, and OnResponse finishes it.
 */
using JetBrains.Annotations;
using strange.extensions.command.impl;

namespace ELVABEX.MVCS.Controller
{
    public class DeliverLeagueEntityCommand : RemoteCommand
    {
        [Inject]
        public Model.IDataStorage DataStorage { get; set; }

        [Inject]
        public Model.LeagueEntityRequestVo RequestVo { get; set; }

        [Inject]
        public LeagueEntityResponseSignal ResponseSignal { get; set; }

        public override void Execute()
        {
            // The stored league also supplies the season for the remote query, so without it there
            // is nothing to ask with.
            if (DataStorage.Get<Model.LeagueEntity>() == null)
            {
                ResponseSignal.Dispatch(new Model.LeagueEntityVo(RequestVo.Id, null));
                return;
            }
            if(StartExclusive(this, RequestVo.Id))
            {
				// The requested id is compared with the stored club's Id, so the id names a club,
				// not a league.
				if(RequestVo.Id == DataStorage.Get<Model.ClubEntity>().Id)
				{
					ResponseSignal.Dispatch(new Model.LeagueEntityVo(RequestVo.Id, DataStorage.Get<Model.LeagueEntity>()));
					EndExclusive(this, RequestVo.Id);
				}
				else
				{
					// The query goes to the shard encoded in the requested id. It filters by that
					// id's row part and by the stored league's season.
					Service.GetElements("league",
						Model.Entity.ExtractShardId(RequestVo.Id),
						new System.Collections.Generic.Dictionary<string, object>
						{
							{"season", DataStorage.Get<Model.LeagueEntity>().Season},
							{"club_id", Model.Entity.ExtractRowId(RequestVo.Id)},
						},
						OnResponse);
				}
            }
        }

        [PublicAPI]
        protected void OnResponse(Service.EntitiesResponseVo responseVo)
        {
            Model.LeagueEntity leagueEntity = null;
            if (responseVo.Entities.Count > 0)
            {
                // Only the first returned entity is used. Any further ones are ignored.
                Precondition.Check(responseVo.Entities[0].Type == "league");

                leagueEntity = new Model.LeagueEntity(responseVo.Entities[0]);
            }
            ResponseSignal.Dispatch(new Model.LeagueEntityVo(RequestVo.Id, leagueEntity));
            EndExclusive(this, RequestVo.Id);
        }
    }
}
