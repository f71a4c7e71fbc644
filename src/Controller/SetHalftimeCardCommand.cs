/*
 * Plays or clears a halftime card for a match and returns the updated match and formation. Execute
 * locks on the card and match pair and sends both row ids. OnResponse keeps the last "match"
 * entity and the last "formation_base" entity it finds. It then hides the loading indicator,
 * dispatches both values and frees the lock; either value may be null.
 */
using System.Collections.Generic;
using ELVABEX.MVCS.Model;
using ELVABEX.MVCS.Service;

namespace ELVABEX.MVCS.Controller
{
    public class SetHalftimeCardCommand : RemoteCommand
    {
        // --------------------------------------------------------------------
        private const string RequestContext = "setHalftimeCard";

        //==========================================================

        public SetHalftimeCardCommand()
        {
        }

        // --------------------------------------------------------------------

        [Inject]
        public SetHalftimeCardResponseSignal SetHalftimeCardResponseSignal { get; set; }

        [Inject]
        public ViewController ViewController { get; set; }

        [Inject]
        public SetHalftimeCardVo Vo { get; set; }

        // --------------------------------------------------------------------

        public override void Execute()
        {
            // Card "k" and match "m" give the key "k/m". A null card id formats as empty, giving
            // "/m".
            if (!StartExclusive(this, CreateHash(Vo.CardId, Vo.MatchId)))
            {
                return;
            }

            ViewController.ShowLoading(RequestContext);

            // A null or empty card id is sent as 0 instead of being parsed. MatchId is always
            // parsed, so it has to be set.
            Service.ProcessData(
                RequestContext,
                string.Empty,
                new Dictionary<string, object>
                {
                    {"cardId", string.IsNullOrEmpty(Vo.CardId)? 0 : Entity.ExtractRowId(Vo.CardId)},
                    {"matchId", Entity.ExtractRowId(Vo.MatchId)}
                },
                OnResponse
            );

        }

        // --------------------------------------------------------------------

        protected void OnResponse(EntitiesResponseVo responseVo)
        {
            MatchEntity matchEntity = null;
            FormationEntity formationEntity = null;

            // Entities of other types are ignored, and a later entity of the same type replaces an
            // earlier one.
            foreach (var entity in responseVo.Entities)
            {
                switch (entity.Type)
                {
                    case "match":
                        matchEntity = new MatchEntity(entity);
                        break;
                    case "formation_base":
                        formationEntity = new FormationEntity(entity);
                        break;
                }
            }

            ViewController.StopLoading(RequestContext);
            // Listeners are notified before the lock is freed, so a request they start for the
            // same card and match stops at StartExclusive.
            SetHalftimeCardResponseSignal.Dispatch(matchEntity, formationEntity);
            
            EndExclusive(this, CreateHash(Vo.CardId, Vo.MatchId));
        }

        // --------------------------------------------------------------------

        private static string CreateHash(string cardId, string matchId)
        {
            return string.Format("{0}/{1}", cardId, matchId);
        }
    }
}
