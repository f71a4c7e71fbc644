/*
 * Loads a club's matches for one season, optionally with youth matches, and dispatches them as a
 * MatchesAggregate, or null. Execute guards on a key built by CreateHash and calls the "matches"
 * service. OnResponse keeps the "match" and "youthmatch" entities in which the club plays. It
 * stops the indicator, dispatches, and releases the same key.
 */
using System.Collections.Generic;

namespace ELVABEX.MVCS.Controller
{
    public class DeliverMatchesAggregateCommand : RemoteCommand
    {
        private const string LoadingId = "deliverMatches";

        [Inject]
        public MatchesAggregateResponseSignal AggregateResponseSignal { get; set; }

        [Inject]
        public ViewController ViewController { get; set; }

        [Inject]
        public Model.MatchesAggregateRequestVo RequestVo { get; set; }

        public override void Execute()
        {
            // The key covers club, season and the youth flag, so requests that differ only in
            // AddYouth run separately.
            if (!StartExclusive(this, CreateHash(RequestVo.ClubId, RequestVo.Season, RequestVo.AddYouth))) return;

            ViewController.ShowLoading(LoadingId);
            // Results are requested in descending order. The list keeps that order because
            // OnResponse only filters.
            Service.GetData("matches",
                new Dictionary<string, object>
                    {
                        {"club_id", Model.Entity.ExtractRowId(RequestVo.ClubId)},
                        {"order","DESC"},
                        {"season",RequestVo.Season},
                        {"addYouthMatchesToSeason",RequestVo.AddYouth}
                    },
                OnResponse
                );
        }

        public void OnResponse(Service.EntitiesResponseVo vo)
        {
            Model.MatchesAggregate aggregate = null;
            if (vo.Entities.Count > 0)
            {
                var matches = new List<Model.IMatchEntity>();
                foreach (Model.Entity entity in vo.Entities)
                {
                    if (entity.Type == "match")
                    {
                        var match = new Model.MatchEntity(entity);
                        // Compared against the full ClubId, although only its row part was sent.
                        // Matches where the club is neither side are dropped.
                        if (match.Club1Id == RequestVo.ClubId || match.Club2Id == RequestVo.ClubId)
                        {
                            matches.Add(match);
                        }
                    }
                    else if (entity.Type == "youthmatch")
                    {
                        // Youth matches go into the same list through the IMatchEntity interface.
                        var match = new Model.YouthmatchEntity(entity);
                        if (match.Club1Id == RequestVo.ClubId || match.Club2Id == RequestVo.ClubId)
                        {
                            matches.Add(match);
                        }
                    }
                }

                // Built even when filtering left the list empty. Only an empty response gives
                // null.
                aggregate = new Model.MatchesAggregate(RequestVo.ClubId, RequestVo.Season, RequestVo.AddYouth,
                    matches);
            }
            ViewController.StopLoading(LoadingId);

            AggregateResponseSignal.Dispatch(new Model.MatchesAggregateVo(aggregate));
            EndExclusive(this, CreateHash(RequestVo.ClubId, RequestVo.Season, RequestVo.AddYouth));
        }

        /// <summary>
        /// Builds the exclusive key from the three parts, for example "42", season 3 and true give
        /// "42/3/True".
        /// </summary>
        private static string CreateHash(string clubId, int season, bool addYouth)
        {
            return string.Format("{0}/{1}/{2}", clubId, season, addYouth);
        }
    }
}
