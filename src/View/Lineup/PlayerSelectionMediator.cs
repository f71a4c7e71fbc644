/*
 * Runs the screen where the user picks a player for one lineup slot. On registration it fills the
 * view with the stored club and team and the match type from view params. When the view is shown,
 * it preselects either the player passed in or a player from the position group that the slot
 * belongs to. Choosing a player dispatches the selection and navigates back. Leaving through back
 * navigation instead re-dispatches the player that was passed in. View params must come from
 * CreateViewParams, because every handler casts the four keys directly.
 */
using System;
using ELVABEX.MVCS.Controller;
using ELVABEX.MVCS.Model;
using strange.extensions.mediation.impl;

namespace ELVABEX.MVCS.View.Lineup
{
    [Mediates(typeof(PlayerSelectionView))]
    public class PlayerSelectionMediator : Mediator
    {
        [Inject] public IDataStorage DataStorage { get; set; }

        [Inject] public GoToPreviousViewSignal GoToPreviousViewSignal { get; set; }
        [Inject] public PlayerEntityChangedSignal PlayerEntityChangedSignal { get; set; }
        [Inject] public SelectedPlayerSignal SelectedPlayerSignal { get; set; }
        [Inject] public TeamAggregateChangedSignal TeamAggregateChangedSignal { get; set; }

        [Inject] public PlayerSelectionView View { get; set; }

        public override void OnRegister()
        {
            View.ShownSignal.AddListener(OnViewShown);
            View.OnPlayerSelectSignal.AddListener(OnPlayerSelected);

            // The match type is unboxed straight from the params, so "MatchType" must hold a
            // MatchType value or this cast throws.
            View.UpdateTeam(DataStorage.Get<ClubEntity>(), DataStorage.Get<TeamAggregate>(), (MatchType) View.ViewParams["MatchType"]);
            // If the view was already visible before registration, ShownSignal has already fired,
            // so the show handler is run by hand here.
            if (View.IsShown)
            {
                OnViewShown();
            }
            PlayerEntityChangedSignal.AddListener(OnPlayerChanged);
            TeamAggregateChangedSignal.AddListener(OnTeamAggregateChanged);
        }

        public override void OnRemove()
        {
            View.ShownSignal.RemoveListener(OnViewShown);
            View.OnPlayerSelectSignal.RemoveListener(OnPlayerSelected);
            PlayerEntityChangedSignal.RemoveListener(OnPlayerChanged);
            TeamAggregateChangedSignal.RemoveListener(OnTeamAggregateChanged);
            // OnAbort is only armed inside OnViewShown. Removing it here covers a mediator that is
            // removed while a back navigation is still pending.
            GoToPreviousViewSignal.RemoveListener(OnAbort);
        }

        private void OnViewShown()
        {
            View.UpdateFormationVo(View.ViewParams["FormationVo"] as SetFormationVo);

            // A passed-in player takes precedence. Only an empty slot falls back to choosing by
            // the position group.
            if (View.ViewParams["Player"] != null)
            {
                View.SelectPlayer(View.ViewParams["Player"] as IPlayerCardEntity, false);
            }
            else
            {
                FormationTypeEntity.PositionType pos = (FormationTypeEntity.PositionType) View.ViewParams["PositionType"];
                // Formation slot types collapse into player position groups. For example, DefWng
                // and DefMid both select Def, MidOff selects Mid, and WngOff selects Wng. Any
                // value not listed falls to Kep.
                switch (pos)
                {
                    case FormationTypeEntity.PositionType.Def:
                    case FormationTypeEntity.PositionType.DefWng:
                    case FormationTypeEntity.PositionType.DefMid:
                        View.SelectPlayerByPosition(BasePlayerEntity.PositionType.Def);
                        break;
                    case FormationTypeEntity.PositionType.Mid:
                    case FormationTypeEntity.PositionType.MidWng:
                    case FormationTypeEntity.PositionType.MidOff:
                        View.SelectPlayerByPosition(BasePlayerEntity.PositionType.Mid);
                        break;
                    case FormationTypeEntity.PositionType.Off:
                        View.SelectPlayerByPosition(BasePlayerEntity.PositionType.Off);
                        break;
                    case FormationTypeEntity.PositionType.Wng:
                    case FormationTypeEntity.PositionType.WngOff:
                        View.SelectPlayerByPosition(BasePlayerEntity.PositionType.Wng);
                        break;
                    default:
                        View.SelectPlayerByPosition(BasePlayerEntity.PositionType.Kep);
                        break;
                }
            }
            // AddOnce arms the abort handler for each showing, and the first back navigation
            // consumes it.
            GoToPreviousViewSignal.AddOnce(OnAbort);
        }

        private void OnPlayerChanged(PlayerEntityVo vo)
        {
            View.UpdatePlayer(vo.Player as IPlayerMarketValuesEntity);
        }

        private void OnTeamAggregateChanged(TeamAggregateVo vo)
        {
            View.UpdateTeam(DataStorage.Get<ClubEntity>(), vo.Team, (MatchType) View.ViewParams["MatchType"]);
        }

        private void OnPlayerSelected(IPlayerCardEntity player)
        {
            SelectedPlayerSignal.Dispatch(player);
            // The abort handler is removed before navigating back, so it does not fire and
            // overwrite the selection just dispatched with the original player.
            GoToPreviousViewSignal.RemoveListener(OnAbort);
            GoToPreviousViewSignal.Dispatch();
        }

        private void OnAbort()
        {
            // A back navigation without a pick re-dispatches the original "Player" param, which is
            // null when the slot was opened empty.
            SelectedPlayerSignal.Dispatch(View.ViewParams["Player"] as IPlayerCardEntity);
        }

        /// <summary>
        /// The player defaults to null, which makes OnViewShown preselect by positionType instead.
        /// </summary>
        public static ViewParams CreateViewParams(Type callingType, MatchType matchType, FormationTypeEntity.PositionType positionType, SetFormationVo formationVo,
            IPlayerCardEntity player = null)
        {
            return new ViewParams(callingType)
            {
                {"MatchType", matchType},
                {"PositionType", positionType},
                {"FormationVo", formationVo},
                {"Player", player}
            };
        }
    }
}
