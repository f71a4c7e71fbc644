/*
 * Loads one liveticker match with both teams and dispatches a LivetickerMatchAggregate, or null.
 * Execute guards on MatchId, shows a loading indicator and requests the "v_liveticker_match"
 * element. OnResponse walks the nested "home", "away" and "match" sections of the first entity. It
 * sorts their sub-entries into the match, two club slots, two formation slots and two player
 * lists. Index 0 is always home and index 1 is away. The loading indicator is stopped and the
 * guard released on every response path.
 */
using JetBrains.Annotations;

namespace ELVABEX.MVCS.Controller
{
    public class DeliverLivetickerMatchCommand : RemoteCommand
    {
        // ===========================================================
        // Fields
        // ===========================================================
        private const string LoadingId = "deliverLivetickerMatch";

        // ===========================================================
        // Injections
        // ===========================================================
        [Inject]
        public LivetickerMatchResponseSignal LivetickerMatchResponseSignal { get; set; }

        /// <summary>
        /// The injected string is used both as the exclusive key and, through ExtractRowId, as the
        /// row to fetch.
        /// </summary>
        [Inject]
        public string MatchId { get; set; }

        [Inject]
        public ViewController ViewController { get; set; }

        // ===========================================================
        // Methods
        // ===========================================================
        public override void Execute()
        {
            if(StartExclusive(this, MatchId))
            {
                // Shown under LoadingId and stopped in OnResponse with the same id, so the pair
                // must stay matched.
                ViewController.ShowLoading(LoadingId);

                // Passes string.Empty where the other commands pass a shard id.
                Service.GetElement("v_liveticker_match",
                    Model.Entity.ExtractRowId(MatchId),
                    string.Empty,
                    OnResponse);
            }
        }

        [PublicAPI]
        protected void OnResponse(Service.EntitiesResponseVo responseVo)
        {
            // Stays null when the response is empty or its first entity is not
            // "v_liveticker_match". Null is then what gets dispatched.
            Model.LivetickerMatchAggregate aggregate = null;
            if(responseVo.Entities.Count > 0)
            {
                Model.MatchEntity matchEntity = null;

                // Slot 0 holds the home side and slot 1 the away side, chosen by isHome below.
                var clubs = new Model.IClubEntity[2];
                var formations = new Model.FormationEntity[2];
                var team1Players = new System.Collections.Generic.List<Model.BasePlayerEntity>();
                var team2Players = new System.Collections.Generic.List<Model.BasePlayerEntity>();

                // Set only by the "home" and "away" sections. Sub-entries under "match" use the
                // value left by the section visited before it, or false if none was.
                var isHome = false;

                if(responseVo.Entities[0].Type == "v_liveticker_match")
                {
                    // Enumerates the first entity's key/value pairs. Each value is cast to a
                    // dictionary and wrapped as its own Entity.
                    foreach(var responseEntity in responseVo.Entities[0])
                    {
                        Model.Entity entity = null;
                        switch(responseEntity.Key)
                        {
                            case "away":
                                isHome = false;
                                entity = new Model.Entity("away", (System.Collections.Generic.Dictionary<string, object>)responseEntity.Value);
                                break;

                            case "home":
                                isHome = true;
                                entity = new Model.Entity("home", (System.Collections.Generic.Dictionary<string, object>)responseEntity.Value);
                                break;

                            case "match":
                                entity = new Model.Entity("match", (System.Collections.Generic.Dictionary<string, object>)responseEntity.Value);
                                break;
                        }

                        foreach(var key in entity.Keys)
                        {
                            // Checked before the club and formation tests, so a key containing
                            // "match" is always read as the match. If several such keys appear,
                            // the last one wins.
                            if(key.Contains("match"))
                            {
                                matchEntity = new Model.MatchEntity(entity[key] as FluorineFx.ASObject);
                            }
                            else if(key.Contains("club_"))
                            {
                                // "licenced_club" also contains "club_", so it must be tested
                                // inside that branch to pick LicencedClubEntity over ClubEntity.
                                if(key.Contains("licenced_club"))
                                {
                                    clubs[isHome ? 0 : 1] = new Model.LicencedClubEntity(entity[key] as FluorineFx.ASObject);
                                }
                                else
                                {
                                    clubs[isHome ? 0 : 1] = new Model.ClubEntity(entity[key] as FluorineFx.ASObject);
                                }
                            }
                            else if(key.Contains("formation_"))
                            {
                                // A later formation for the same side overwrites the earlier one.
                                formations[isHome ? 0 : 1] = new Model.FormationEntity(entity[key] as FluorineFx.ASObject);
                            }
                            else if(key == "players")
                            {
                                // Players arrive as a nested dictionary. When the cast fails, that
                                // side's player list is left as it is.
                                var playerEntries = entity[key] as System.Collections.Generic.Dictionary<string, object>;
                                if(playerEntries != null)
                                {
                                    var players = new Model.Entity("players", playerEntries);
                                    foreach(var playerKey in players.Keys)
                                    {
                                        if(isHome)
                                        {
                                            // The same licenced-versus-plain split as for clubs,
                                            // applied per player key.
                                            if(playerKey.Contains("licenced_player"))
                                            {
                                                team1Players.Add(new Model.LicencedPlayerEntity(players[playerKey] as FluorineFx.ASObject));
                                            }
                                            else
                                            {
                                                team1Players.Add(new Model.PlayerEntity(players[playerKey] as FluorineFx.ASObject));
                                            }
                                        }
                                        else
                                        {
                                            if(playerKey.Contains("licenced_player"))
                                            {
                                                team2Players.Add(new Model.LicencedPlayerEntity(players[playerKey] as FluorineFx.ASObject));
                                            }
                                            else
                                            {
                                                team2Players.Add(new Model.PlayerEntity(players[playerKey] as FluorineFx.ASObject));
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // When a club slot stayed empty, the team's id falls back to the match's
                    // Club1Id or Club2Id. This assumes home and away line up with club 1 and club
                    // 2.
                    aggregate = new Model.LivetickerMatchAggregate(matchEntity,
                        clubs,
                        formations,
                        new[] {
                                  new Model.TeamAggregate(clubs[0] != null ? clubs[0].Id : matchEntity.Club1Id, team1Players.ToArray()),
                                  new Model.TeamAggregate(clubs[1] != null ? clubs[1].Id : matchEntity.Club2Id, team2Players.ToArray())
                              });
                }
            }

            // Stopped before dispatch, so listeners already see the indicator gone.
            ViewController.StopLoading(LoadingId);

            // Listeners receive either a full aggregate or null. They must handle both.
            LivetickerMatchResponseSignal.Dispatch(aggregate);
            EndExclusive(this, MatchId);
        }
    }
}
