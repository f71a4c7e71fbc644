/*
 * Runs the lineup screen. It resolves a match and a formation from view params through chained
 * asynchronous requests, then builds the view and the halftime card slot. Params may carry a match
 * directly, a "match" or "formation_base" load context with an id, or only a club id, in which
 * case the next upcoming match is fetched. Whichever of match or formation arrives first triggers
 * the request for the other, and InitView runs once both exist. When the match has no saved
 * formation for the club, formation presets are used instead. Response listeners are added right
 * before each request and removed in their handler, so each response is handled once.
 */
using System.Linq;
using ELVABEX.MVCS.Controller;
using ELVABEX.MVCS.Model;
using ELVABEX.MVCS.View.Lineup;
using strange.extensions.mediation.impl;

namespace ELVABEX.MVCS.View
{
    [Mediates(typeof(LineupView))]
    public class LineupViewMediator : Mediator
    {
        /// <summary>
        /// Formation currently shown, either loaded from storage or built from a preset. It is null
        /// until resolved and is reset whenever the view params change.
        /// </summary>
        FormationEntity _formation;
        FormationTypesAggregate _formationTypes;
        /// <summary>
        /// Match being lined up. It is null until resolved. The card handlers and OnChange read it,
        /// so they depend on it having loaded.
        /// </summary>
        MatchEntity _match;
        /// <summary>
        /// Team from storage, replaced by each TeamAggregateChangedSignal and passed to every
        /// BuildView call.
        /// </summary>
        TeamAggregate _teamAggregate;

        // Signals
        [Inject] public ChangeViewSignal ChangeViewSignal { get; set; }

        [Inject] public CloseCardDeckSignal CloseCardDeckSignal { get; set; }

        [Inject] public IDataStorage DataStorage { get; set; }

        [Inject] public FormationEntityChangedSignal FormationEntityChangedSignal { get; set; }

        [Inject] public FormationEntityRequestSignal FormationEntityRequestSignal { get; set; }

        [Inject] public FormationEntityResponseSignal FormationEntityResponseSignal { get; set; }

        [Inject] public FormationPresetAggregateChangedSignal FormationPresetAggregateChangedSignal { get; set; }

        [Inject] public FormationPresetAggregateRequestSignal FormationPresetAggregateRequestSignal { get; set; }

        [Inject] public GameTime Gametime { get; set; }

        [Inject] public MatchEntityRequestSignal MatchEntityRequestSignal { get; set; }

        [Inject] public MatchEntityResponseSignal MatchEntityResponseSignal { get; set; }

        [Inject] public MatchesUpcomingChangedSignal MatchesUpcomingChangedSignal { get; set; }

        [Inject] public MatchesUpcomingRequestSignal MatchesUpcomingRequestSignal { get; set; }

        [Inject] public OpenCardDeckSignal OpenCardDeckSignal { get; set; }

        [Inject] public SelectedCardSignal SelectedCardSignal { get; set; }

        [Inject] public SetHalftimeCardRequestSignal SetHalftimeCardRequestSignal { get; set; }

        [Inject] public SetHalftimeCardResponseSignal SetHalftimeCardResponseSignal { get; set; }

        [Inject] public TeamAggregateChangedSignal TeamAggregateChangedSignal { get; set; }

        // View
        [Inject] public LineupView View { get; set; }

        public override void OnRegister()
        {
            // Both aggregates are read once here. The formation types are never refreshed
            // afterwards.
            _teamAggregate = DataStorage.Get<TeamAggregate>();
            _formationTypes = DataStorage.Get<FormationTypesAggregate>();

            View.ViewParamsChangedSignal.AddListener(OnViewParamsChanged);

            View.CardSlot.OnChoose.AddListener(OnCardSlotClicked);
            View.CardSlot.OnRemove.AddListener(OnCardSlotRemove);

            View.OnChangeClicked.AddListener(OnChange);

            TeamAggregateChangedSignal.AddListener(OnTeamAggregateChanged);

            // Unlike the per-request FormationEntityResponseSignal, this change signal stays
            // subscribed for the mediator's whole lifetime, and both lead to OnFormationReceived.
            FormationEntityChangedSignal.AddListener(OnFormationReceived);

            // A view that is already shown has already raised its params change, so the load is
            // started by hand.
            if (View.IsShown)
            {
                OnViewParamsChanged();
            }
        }

        public override void OnRemove()
        {
            View.ViewParamsChangedSignal.RemoveListener(OnViewParamsChanged);

            View.CardSlot.OnChoose.RemoveListener(OnCardSlotClicked);
            View.CardSlot.OnRemove.RemoveListener(OnCardSlotRemove);

            View.OnChangeClicked.RemoveListener(OnChange);

            FormationEntityChangedSignal.RemoveListener(OnFormationReceived);
            // All request-scoped listeners are removed here too, in case a response is still
            // outstanding when the mediator goes away.
            FormationEntityResponseSignal.RemoveListener(OnFormationReceived);
            FormationPresetAggregateChangedSignal.RemoveListener(OnFormationPresetsReceived);
            MatchEntityResponseSignal.RemoveListener(OnMatchReceived);
            MatchesUpcomingChangedSignal.RemoveListener(OnUpcomingMatchesReceived);
            TeamAggregateChangedSignal.RemoveListener(OnTeamAggregateChanged);

            SelectedCardSignal.RemoveListener(OnCardSelected);

            SetHalftimeCardResponseSignal.RemoveListener(OnSetHalftimeCardResponse);
        }

        private void OnCardSlotClicked()
        {
            // The selection listener is added per click and removed on the first selection, so one
            // deck opening handles one choice.
            SelectedCardSignal.AddListener(OnCardSelected);
            OpenCardDeckSignal.Dispatch(new OpenCardDeckVo("action", "halftime"));
        }

        private void OnCardSlotRemove()
        {
            View.CardSlot.ShowLoading(true);
            SetHalftimeCardResponseSignal.AddOnce(OnSetHalftimeCardResponse);
            // Removing the card sends a null card id for the current match. This needs _match to
            // be loaded already.
            SetHalftimeCardRequestSignal.Dispatch(new SetHalftimeCardVo(null, _match.Id));
        }

        private void OnCardSelected(CardEntity card)
        {
            // The listener is removed and the deck closed before the null check, so both happen
            // whether or not a card came back.
            SelectedCardSignal.RemoveListener(OnCardSelected);
            CloseCardDeckSignal.Dispatch();
            if (card == null)
            {
                return;
            }
            View.CardSlot.ShowLoading(true);
            SetHalftimeCardResponseSignal.AddOnce(OnSetHalftimeCardResponse);
            SetHalftimeCardRequestSignal.Dispatch(new SetHalftimeCardVo(card.Id, _match.Id));
        }

        /// <summary>
        /// Only the returned formation's card id is used to refresh the slot. A null formation
        /// leaves the slot as it is.
        /// </summary>
        private void OnSetHalftimeCardResponse(MatchEntity match, FormationEntity formation)
        {
            if (formation == null)
            {
                return;
            }
            SetCard(Entity.ExtractRowId(formation.CardId));
        }

        /// <summary>
        /// Clears the view, hides it with alpha 0 and drops the old match and formation before
        /// resolving anew. A "match" key takes precedence. If that key exists but its value is null
        /// or not a MatchEntity, control falls through to the upcoming-matches request, as does an
        /// unrecognised loadContext.
        /// </summary>
        private void OnViewParamsChanged()
        {
            View.Clear();
            View.CanvasGroup.alpha = 0;
            _formation = null;
            _match = null;

            if (View.ViewParams.ContainsKey("match"))
            {
                _match = View.ViewParams["match"] as MatchEntity;
                if (_match != null)
                {
                    View.Init(_match, Gametime);
                    DoFormationCall();
                    return;
                }
            }
            else if (View.ViewParams.ContainsKey("loadContext"))
            {
                ClubEntity ownClub = DataStorage.Get<ClubEntity>();
                string context = (string) View.ViewParams["loadContext"];
                // The match id is built from the prefix "match", the own club's Ccode and
                // loadContextId, which must be a boxed uint. The formation then follows in
                // OnMatchReceived.
                if (context == "match")
                {
                    MatchEntityResponseSignal.AddListener(OnMatchReceived);
                    MatchEntityRequestSignal.Dispatch(
                        new MatchEntityRequestVo(
                            Entity.CombineId("match", ownClub.Ccode, (uint) View.ViewParams["loadContextId"])));
                    return;
                }

                // The formation is requested first here, and the match follows from the
                // formation's MatchId in OnFormationReceived.
                if (context == "formation_base")
                {
                    FormationEntityResponseSignal.AddListener(OnFormationReceived);
                    FormationEntityRequestSignal.Dispatch(
                        new FormationEntityRequestVo(
                            Entity.CombineId("formation_base", ownClub.Ccode,
                                (uint) View.ViewParams["loadContextId"])));
                    return;
                }
            }
            // This is the fallback for params without a usable match or context. It requires
            // "clubId" as a string.
            MatchesUpcomingChangedSignal.AddListener(OnUpcomingMatchesReceived);
            MatchesUpcomingRequestSignal.Dispatch(new MatchesUpcomingRequestVo((string) View.ViewParams["clubId"]));
        }

        /// <summary>
        /// Picks the club's side: Formation1Id when Club1Id equals the params clubId, otherwise
        /// Formation2Id. Any other club id is therefore treated as club 2. A row id of 0 means no
        /// saved formation, so presets are requested instead.
        /// </summary>
        private void DoFormationCall()
        {
            if (_match.Club1Id == (string) View.ViewParams["clubId"])
            {
                uint formationId1 = Entity.ExtractRowId(_match.Formation1Id);
                if (formationId1 != 0)
                {
                    var formationReq = new FormationEntityRequestVo(_match.Formation1Id);
                    FormationEntityResponseSignal.AddListener(OnFormationReceived);
                    FormationEntityRequestSignal.Dispatch(formationReq);
                }
                else
                {
                    var req = new FormationPresetRequestVo((string) View.ViewParams["clubId"]);
                    FormationPresetAggregateChangedSignal.AddListener(OnFormationPresetsReceived);
                    FormationPresetAggregateRequestSignal.Dispatch(req);
                }
            }
            else
            {
                uint formationId2 = Entity.ExtractRowId(_match.Formation2Id);
                if (formationId2 != 0)
                {
                    var formationReq = new FormationEntityRequestVo(_match.Formation2Id);
                    FormationEntityResponseSignal.AddListener(OnFormationReceived);
                    FormationEntityRequestSignal.Dispatch(formationReq);
                }
                else
                {
                    var req = new FormationPresetRequestVo((string) View.ViewParams["clubId"]);
                    FormationPresetAggregateChangedSignal.AddListener(OnFormationPresetsReceived);
                    FormationPresetAggregateRequestSignal.Dispatch(req);
                }
            }
        }

        private void OnMatchReceived(MatchEntity match)
        {
            // The listener is removed first. A null match ends the chain and leaves the view
            // cleared and hidden.
            MatchEntityResponseSignal.RemoveListener(OnMatchReceived);
            _match = match;
            if (_match == null)
            {
                return;
            }
            View.Init(_match, Gametime);
            // A formation already present, as on the formation_base path, lets the view build
            // right away. Otherwise the formation is requested.
            if (_formation == null)
            {
                DoFormationCall();
            }
            else
            {
                InitView();
            }
        }

        /// <summary>
        /// Reached from both the one-off response and the permanent change signal. With a match
        /// loaded, any formation change rebuilds the view. Without one, the formation's MatchId
        /// drives the match request.
        /// </summary>
        private void OnFormationReceived(FormationEntityChangedVo vo)
        {
            FormationEntityResponseSignal.RemoveListener(OnFormationReceived);
            _formation = (FormationEntity) vo.Entity;

            if (_match != null)
            {
                InitView();
            }
            else
            {
                MatchEntityResponseSignal.AddListener(OnMatchReceived);
                MatchEntityRequestSignal.Dispatch(new MatchEntityRequestVo(_formation.MatchId));
            }
        }

        /// <summary>
        /// Takes the first non-bye match that is neither played nor running. If none qualifies, the
        /// last non-bye match seen is used. For example, [bye, played A, running B] ends with B,
        /// while [played A, unplayed C] returns C at once.
        /// </summary>
        private void OnUpcomingMatchesReceived(MatchesUpcomingChangedVo vo)
        {
            MatchesUpcomingChangedSignal.RemoveListener(OnUpcomingMatchesReceived);
            if (vo == null || vo.Aggregate == null)
            {
                return;
            }

            var match = (MatchesUpcomingAggregate) vo.Aggregate;
            MatchEntity nextMatch = null;
            for (int i = 0; i < match.Matches.Count; i++)
            {
                if (match.Matches[i].IsBye)
                {
                    continue;
                }
                nextMatch = match.Matches[i];
                if (nextMatch.IsPlayed || nextMatch.IsRunning(Gametime))
                {
                    continue;
                }
                OnMatchReceived(nextMatch);
                return;
            }
            if (nextMatch != null)
            {
                OnMatchReceived(nextMatch);
            }
        }

        private void InitView()
        {
            // The view is marked as a saved formation (true), whereas the preset paths pass false.
            SetCard(Entity.ExtractRowId(_formation.CardId));
            View.SetPresetType(true, _match.MatchType);
            View.BuildView(_match, _formation, _teamAggregate, _formationTypes.GetFormationTypeByRowId(_formation.FormationTypeId));
        }

        /// <summary>
        /// Without a cards aggregate in storage, the slot is left untouched. Otherwise the slot is
        /// initialised with whatever card the row id looks up.
        /// </summary>
        private void SetCard(uint cardId)
        {
            var cardsAggregate = DataStorage.Get<CardsAggregate>();
            if (cardsAggregate == null)
            {
                return;
            }
            CardEntity card = cardsAggregate.GetCardByRowId(cardId);
            View.InitCardSlot(card);
        }

        private void OnFormationPresetsReceived(FormationPresetAggregateVo vo)
        {
            FormationPresetAggregateChangedSignal.RemoveListener(OnFormationPresetsReceived);

            FormationPresetAggregate presets = vo.FormationPresets;

            // A preset list that is null, empty or longer than six is ignored, which leaves the
            // view cleared.
            if (presets == null || presets.FormationPresets.Length == 0 || presets.FormationPresets.Length > 6L)
            {
                return;
            }

            bool presetFound = false;
            int presetIndexStandard = 0;
            for (int i = 0; i < presets.FormationPresets.Length; i++)
            {
                FormationPresetEntity currentPreset = presets.FormationPresets[i];
                // The !presetFound guard builds only the first preset that suits the match type.
                // The loop keeps running so the "standard" label can still be located.
                if (currentPreset.RightPresetForMatchtype(_match.MatchType) && !presetFound)
                {
                    FormationTypeEntity formationType = _formationTypes.GetFormationTypeByRowId(currentPreset.FormationTypeId);
                    FormationEntity formation = FormationEntity.GetFormationEntityFromPreset(currentPreset);
                    _formation = formation;
                    SetCard(0);
                    View.SetPresetType(false, _match.MatchType);
                    View.BuildView(_match, formation, _teamAggregate, formationType);
                    presetFound = true;
                }
                // The index of the last preset labelled "standard" is kept. With no such label,
                // the fallback below uses index 0.
                if (currentPreset.Label == "standard")
                {
                    presetIndexStandard = i;
                }
            }
            if (presetFound)
            {
                return;
            }

            FormationTypeEntity defaultType = _formationTypes.GetFormationTypeByRowId(presets.FormationPresets[presetIndexStandard].FormationTypeId);
            FormationEntity defaultFormation = FormationEntity.GetFormationEntityFromPreset(presets.FormationPresets[presetIndexStandard]);
            _formation = defaultFormation;
            View.SetPresetType(false, _match.MatchType);
            View.BuildView(_match, defaultFormation, _teamAggregate, defaultType);
        }

        private void OnTeamAggregateChanged(TeamAggregateVo vo)
        {
            if (vo == null)
            {
                return;
            }
            _teamAggregate = vo.Team;
            // Uses _match and _formation, so a team change arriving before both have loaded only
            // stores the team.
            if (_match == null || _formation == null)
            {
                return;
            }
            View.UpdateTeam(_formation, _teamAggregate, _match.MatchType);
        }

        #region Context signals

        /// <summary>
        /// Clicks are ignored until both match and formation are loaded. The change screen then
        /// receives exactly these two objects.
        /// </summary>
        public void OnChange()
        {
            if (_match == null || _formation == null)
            {
                return;
            }

            ChangeViewSignal.Dispatch(
                new ChangeViewVo(
                    typeof (LineupChangeView),
                    LineupChangeMediator.CreateViewParams(
                        GetType(),
                        _match,
                        _formation),
                    (string) View.ViewParams["clubId"],
                    false));
        }

        #endregion

        #region View Construction

        /// <summary>
        ///     Creates the view params from existing formation and match object.
        /// </summary>
        /// <returns>The view params.</returns>
        /// <param name="callingType">Calling type.</param>
        /// <param name="clubId">Club identifier.</param>
        /// <param name="match">Match.</param>
        public static ViewParams CreateViewParams(System.Type callingType, string clubId, IMatchEntity match)
        {
            return new ViewParams(callingType)
            {
                {"clubId", clubId},
                {"match", match}
            };
        }

        /// <summary>
        ///     Creates the view params to load lineups from context.
        /// </summary>
        /// <returns>The view params.</returns>
        /// <param name="callingType">Calling type.</param>
        /// <param name="clubId">Club identifier.</param>
        /// <param name="loadContext">Load context.</param>
        /// <param name="contextId">Context identifier.</param>
        public static ViewParams CreateViewParams(System.Type callingType, string clubId, string loadContext, uint contextId)
        {
            // contextId is stored as a uint because OnViewParamsChanged unboxes "loadContextId" as
            // uint. Any other integer type would fail that cast.
            return new ViewParams(callingType)
            {
                {"clubId", clubId},
                {"loadContext",loadContext},
                {"loadContextId",contextId}
            };
        }

        /// <summary>
        ///     Creates the view params to build a new formation.
        /// </summary>
        /// <returns>The view params.</returns>
        /// <param name="callingType">Calling type.</param>
        /// <param name="clubId">Club identifier.</param>
        public static ViewParams CreateViewParams(System.Type callingType, string clubId)
        {
            // With only a club id, OnViewParamsChanged takes the upcoming-matches path to find the
            // next match.
            return new ViewParams(callingType)
            {
                {"clubId", clubId}
            };
        }
        #endregion
    }
}
