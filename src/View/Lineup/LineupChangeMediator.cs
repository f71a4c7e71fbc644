/*
 * Mediates the lineup editing screen: when the view is shown it loads the team and match
 * influences from storage and passes them to the view with the match and formation from the view
 * parameters. Changing a player, formation type or tactic opens a selection view and adds a
 * one-shot listener for that view's result signal. Each of these also sets _disableReloadOfTeam,
 * so returning to this screen keeps the unsaved edits instead of reloading them. Saving dispatches
 * a formation request and goes back to the previous view when the response arrives. Influence
 * edits become per-position percentage modifiers computed from the stored influence tables.
 */
using System;
using strange.extensions.mediation.impl;
using ELVABEX.MVCS.Controller;
using ELVABEX.MVCS.Model;

namespace ELVABEX.MVCS.View.Lineup
{
    [Mediates(typeof(LineupChangeView))]
    public class LineupChangeMediator : Mediator
    {
        [Inject] public ChangeViewSignal ChangeViewSignal{get;set;}
        [Inject] public IDataStorage DataStorage{get;set;}
        [Inject] public GoToPreviousViewSignal GoToPreviousViewSignal{get;set;}
        [Inject] public SelectedFormationTypeSignal SelectedFormationTypeSignal{get;set;}
        [Inject] public SelectedPlayerSignal SelectedPlayerSignal{get;set;}
        [Inject] public SelectedTacticSignal SelectedTacticSignal{get;set;}
        [Inject] public SetFormationRequestSignal SetFormationRequestSignal{get;set;}
        [Inject] public SetFormationResponseSignal SetFormationResponseSignal{get;set;}
        [Inject] public LineupChangeView View{get;set;}
        /// <summary>
        /// Formation position waiting for a player from the selection view; -1 means no change is
        /// pending, so a selection that arrives without a prior GetNewPlayer is ignored.
        /// </summary>
        private int _indexToChange = -1;
        /// <summary>
        /// Set just before a selection view opens, so the next OnViewShown skips reloading team
        /// data and calling SetData, which keeps the edits in progress; OnViewShown clears it
        /// again, so only that one show is skipped.
        /// </summary>
        private bool _disableReloadOfTeam = false;
        /// <summary>
        /// Loaded only in OnViewShown and read by GetUpdatedInfluences, so influence updates need
        /// the view to have been shown with both parameters first.
        /// </summary>
        private MatchInfluencesAggregate _matchInfluences;
        private TeamAggregate _teamAggregate;

        override public void OnRegister()
        {
            View.Init(DataStorage.Get<ConfigMatchEntity>().EngagementDefault, DataStorage.Get<FormationTypesAggregate>(), DataStorage.Get<ClubEntity>());

            View.ShownSignal.AddListener(OnViewShown);
            View.OnSaveClick.AddListener(OnSaveClicked);
            View.InfluenceSignal.AddListener(OnInfluenceChanged);
            View.FormationTypeClicked.AddListener(GetNewLineupType);
            View.TacticClicked.AddListener(GetNewTactic);
            View.GetNewPlayer.AddListener(GetNewPlayer);

            // If the view was already shown before these listeners were attached, its shown signal
            // has passed, so the setup is run directly.
            if (View.IsShown) 
            {
                OnViewShown();
            }
        }

        override public void OnRemove()
        {
            View.TacticClicked.RemoveListener(GetNewTactic);
            View.ShownSignal.RemoveListener(OnViewShown);
            View.OnSaveClick.RemoveListener(OnSaveClicked);
            View.InfluenceSignal.RemoveListener(OnInfluenceChanged);
            View.GetNewPlayer.RemoveListener(GetNewPlayer);
            View.FormationTypeClicked.RemoveListener(GetNewLineupType);
            // The selection and save listeners exist only while a result is awaited; removing them
            // here also covers the mediator being removed before that result arrives.
            SelectedPlayerSignal.RemoveListener(OnPlayerSelected);
            SetFormationResponseSignal.RemoveListener(OnFormationSaveReceived);
            SelectedFormationTypeSignal.RemoveListener(OnFormationTypeSelected);
            SelectedTacticSignal.RemoveListener(OnTacticSelected);
        }

        /************************* User interface handling *************************/
        private void OnViewShown()
        {
            // Without both parameters, as built by CreateViewParams, there is nothing to display,
            // and the reload flag is left unchanged.
            if (!(View.ViewParams.ContainsKey("match") && View.ViewParams.ContainsKey("formation")))
            {
                return;
            }
            if (_disableReloadOfTeam == false)
            {
                _teamAggregate = DataStorage.Get<TeamAggregate>();
                _matchInfluences = DataStorage.Get<MatchInfluencesAggregate>();

                View.SetData((MatchEntity)View.ViewParams["match"], (FormationEntity)View.ViewParams["formation"], _teamAggregate);
            }
            _disableReloadOfTeam = false;
        }

        private void OnFormationSaveReceived(FormationEntity formation)
        {
            SetFormationResponseSignal.RemoveListener(OnFormationSaveReceived);

            GoToPreviousViewSignal.Dispatch();
        }

        private void OnSaveClicked(SetFormationVo formationVo, bool saveToPreset)
        {
            if (saveToPreset)
            {
                MatchEntity matchEntity = (MatchEntity)View.ViewParams["match"];
                // Any earlier preset ids are replaced by the single slot that belongs to the
                // match's type.
                formationVo.PresetIds = new int[1] { FormationPresetEntity.GetSlotIdForMatchType(matchEntity.MatchType) };
            }
            // The listener is added before dispatching so a response raised during Dispatch is not
            // missed; the handler removes itself, so only the first response navigates back.
            SetFormationResponseSignal.AddListener(OnFormationSaveReceived);
            SetFormationRequestSignal.Dispatch(formationVo);
        }

        public static ViewParams CreateViewParams(Type callingType, MatchEntity match, FormationEntity formation)
        {
            // These keys are the ones OnViewShown, OnSaveClicked and GetNewPlayer read back from
            // View.ViewParams.
            return new ViewParams(callingType) { { "match", match }, { "formation", formation } };
        }

        private void GetNewPlayer(int index, FormationTypeEntity.PositionType positionType, SetFormationVo formationVo, IPlayerCardEntity player)
        {
            SelectedPlayerSignal.AddListener(OnPlayerSelected); // listen for signal from PlayerSelectionView when player is selected, then call setter

            _indexToChange = index;
            _disableReloadOfTeam = true;

            MatchEntity matchEntity = (MatchEntity)View.ViewParams["match"];
            // The match type, position type, current formation and the player now at that position
            // are handed to the player selection view.
            ViewParams viewParams = PlayerSelectionMediator.CreateViewParams(GetType(), matchEntity.MatchType, positionType, formationVo, player);
            ChangeViewSignal.Dispatch(new ChangeViewVo(typeof(PlayerSelectionView), viewParams, null, false));
        }

        private void GetNewLineupType( uint formationTypeId )
        {
            _disableReloadOfTeam = true;
            SelectedFormationTypeSignal.AddListener(OnFormationTypeSelected); // listen for signal from FormationTypeView, when newLineupType has arrived, call setter

            ViewParams viewParams = LineupFormationTypeSelectionMediator.CreateViewParams(GetType(), formationTypeId);
            ChangeViewSignal.Dispatch(new ChangeViewVo(typeof(LineupFormationTypeSelectionView), viewParams, null, false));
        }

        private void OnFormationTypeSelected(string formationTypeId)
        {
            SelectedFormationTypeSignal.RemoveListener(OnFormationTypeSelected);

            // A null id leaves the view's formation type unchanged.
            if (formationTypeId != null)
            {
                View.OnFormationTypeSelected(formationTypeId);
            }
        }

        private void GetNewTactic(string tacticName)
        {
            _disableReloadOfTeam = true;
            SelectedTacticSignal.AddListener(OnTacticSelected);

            ViewParams viewParams = LineupTacticSelectionMediator.CreateViewParams(GetType(), tacticName);
            ChangeViewSignal.Dispatch(new ChangeViewVo(typeof(LineupTacticSelectionView), viewParams, null, false));
        }

        private void OnTacticSelected(string tactic)
        {
            SelectedTacticSignal.RemoveListener(OnTacticSelected);

            if (tactic != null)
            {
                View.OnTacticSelected(tactic);
            }
        }

        private void OnPlayerSelected(IPlayerCardEntity player)
        {
            SelectedPlayerSignal.RemoveListener(OnPlayerSelected);

            if (_indexToChange >= 0)
            {
                View.ChangePlayerOnPosition(_indexToChange, player);
                _indexToChange = -1;
            }
        }

        private void OnInfluenceChanged(SetFormationVo formationVo)
        {
            float[] influences = GetUpdatedInfluences(formationVo);

            View.SetInfluenceFactors(influences);
        }

        /// <summary>
        /// Builds one percentage for each position 1 to 9; slot 0 stays 0. Each factor starts at 1
        /// and is multiplied by the coach table if shown, and, if tactic influence is shown, by the
        /// tactic, marking and engagement tables at the same index. The product becomes a
        /// percentage change: a product of 1.2 gives (1.2 - 1) * 100 = 20, and a product of 1, as
        /// when nothing is shown, gives 0.
        /// </summary>
        private float[] GetUpdatedInfluences(SetFormationVo formationVo)
        {
            float[] lastInfluences = new float[10];
            for (int index = 1; index <= 9; index++)
            {
                float factor = 1;
                if (View.ShowCoachInfluence)
                {
                    factor *= _matchInfluences.CoachInfluence[index];
                }
                if (View.ShowTacticInfluence)
                {
                    factor *= _matchInfluences.TacticInfluence(formationVo.Tactic)[index];
                    // Any marking other than "man", including null, uses the zone table.
                    if (formationVo.Marking == "man")
                    {
                        factor *= _matchInfluences.ManMarkingInfluence[index];
                    }
                    else
                    {
                        factor *= _matchInfluences.ZoneMarkingInfluence[index];
                    }
                    uint lEngagementValue;
                    // Engagement steps 1, 25, 50, 75 and 100 map to table rows 0 to 4, so 75 reads
                    // row 3; any other value falls back to row 0, the same as 1.
                    if (formationVo.Engagement == 1) lEngagementValue = 0;
                    else if (formationVo.Engagement == 25) lEngagementValue = 1;
                    else if (formationVo.Engagement == 50) lEngagementValue = 2;
                    else if (formationVo.Engagement == 75) lEngagementValue = 3;
                    else if (formationVo.Engagement == 100) lEngagementValue = 4;
                    else lEngagementValue = 0;
                    factor *= _matchInfluences.EngagementInfluence[lEngagementValue];
                }
                factor = (factor - 1) * 100;
                lastInfluences[index] = factor;
            }
            return lastInfluences;
        }
    }
}
