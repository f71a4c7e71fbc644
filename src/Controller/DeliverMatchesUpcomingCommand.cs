/*
 * Fetches a club's recent and upcoming matches and keeps the liveticker in step with them. Execute
 * guards on Vo.Id and asks the "matches" service for 2 past and 3 upcoming matches, checking for
 * running ones. OnResponse keeps the matches in which the club plays. It adds each unplayed one to
 * LivetickerController and removes each played one. It then dispatches a MatchesUpcomingAggregate,
 * or null, with the club id.
 */
using System.Collections.Generic;

namespace ELVABEX.MVCS.Controller
{
    public class DeliverMatchesUpcomingCommand : RemoteCommand
    {
        // ===========================================================
        // Injections
        // ===========================================================

        [Inject]
        public MatchesUpcomingChangedSignal ChangedSignal { get; set; }

        [Inject]
        public LivetickerController LivetickerController { get; set; }

        [Inject]
        public Model.MatchesUpcomingRequestVo Vo { get; set; }

        // Methods
        public override void Execute()
        {
            // The guard uses Vo.Id, while the query is built from Vo.ClubId.
            if (StartExclusive(this, Vo.Id))
            {
                Service.GetData("matches",
                    new Dictionary<string, object>
                        {
                            {"club_id", Model.Entity.ExtractRowId(Vo.ClubId)},
                            {"checkForRunningMatches", true},
                            {"loadPastMatches", 2},
                            {"loadUpcomingMatches", 3},
                        },
                    OnResponse);
            }
        }

        public void OnResponse(Service.EntitiesResponseVo vo)
        {
            Model.MatchesUpcomingAggregate aggregate = null;
            if (vo.Entities.Count > 0)
            {
                var matches = new List<Model.MatchEntity>();

                foreach (Model.Entity entity in vo.Entities)
                {
                    if (entity.Type == "match")
                    {
                        var match = new Model.MatchEntity(entity);
                        // Only matches involving the requested club reach the list or the
                        // liveticker. All others are not touched.
                        if (match.Club1Id == Vo.ClubId || match.Club2Id == Vo.ClubId)
                        {
                            matches.Add(match);
                            // A match that has finished since the last load is removed here, so
                            // the liveticker holds only unplayed matches from this club's list.
                            if( !match.IsPlayed)
                            { 
                                LivetickerController.AddMatch(match);
                            }
                            else
                            {
                                LivetickerController.RemoveMatch(match);
                            }
                        }
                    }
                }

                aggregate = new Model.MatchesUpcomingAggregate(Vo.ClubId, matches);
            }
            // The club id travels alongside the aggregate, so listeners still know which club a
            // null result belongs to.
            ChangedSignal.Dispatch(new Model.MatchesUpcomingChangedVo(aggregate,Vo.ClubId));
            EndExclusive(this, Vo.Id);
        }
    }
}
