/*
 * Mediator that connects the player detail view to club, team and player signals, and to the
 * request/response signal pairs for editing a player. On registration it subscribes to the view's
 * signals and, if the view is already shown, runs OnViewParamsChanged. That method hides the view,
 * requests the club and team aggregate for the club taken from the view params or View.ClubId, and
 * listens for the replies. OnTeamAggregateReceived fills the team, selects the player and tab
 * named in the params, and makes the view visible again. Each user edit dispatches a request and
 * listens once for the reply; a reply other than Ok redraws the player from the reply.
 */
using ELVABEX.MVCS.Controller;
using ELVABEX.MVCS.Model;
using ELVABEX.MVCS.Service;
using strange.extensions.mediation.impl;

namespace ELVABEX.MVCS.View
{
    [Mediates(typeof(PlayerDetailView))]
    public class PlayerDetailsViewMediator : EventMediator
    {
        /// <summary>
        /// Keys into View.ViewParams: the CreateViewParams overloads write them and the handlers
        /// read them, so both sides depend on these exact strings; the sort keys are literals
        /// shared by UpdateTeam and the first CreateViewParams overload.
        /// </summary>
        const string PlayerIdViewParam = "playerId";
        const string ClubIdViewParam = "ClubId";
        const string PlayerViewParam = "Player";
        const string TabIndexViewParam = "tabIndex";

        [Inject] public ClubEntityChangedSignal ClubChangedSignal { get; set; }
        [Inject] public ClubEntityRequestSignal ClubRequestSignal { get; set; }
        [Inject] public ClubEntityResponseSignal ClubResponseSignal { get; set; }
        [Inject] public IDataStorage DataStorage { get; set; }
        [Inject] public PlayerEntityChangedSignal PlayerEntityChangedSignal { get; set; }
        [Inject] public SellPlayerRequestSignal SellPlayerRequestSignal { get; set; }
        [Inject] public SellPlayerResponseSignal SellPlayerResponseSignal { get; set; }
        [Inject] public SetPlayerCardRequestSignal SetPlayerCardRequestSignal { get; set; }
        [Inject] public SetPlayerCardResponseSignal SetPlayerCardResponseSignal { get; set; }
        [Inject] public SetPlayerContractRequestSignal SetPlayerContractRequestSignal { get; set; }
        [Inject] public SetPlayerContractResponseSignal SetPlayerContractResponseSignal { get; set; }
        [Inject] public SetPlayerNicknameRequestSignal SetPlayerNicknameRequestSignal { get; set; }
        [Inject] public SetPlayerNicknameResponseSignal SetPlayerNicknameResponseSignal { get; set; }
        [Inject] public SetPlayerTrainingTypeRequestSignal SetPlayerTrainingTypeRequestSignal { get; set; }
        [Inject] public SetPlayerTrainingTypeResponseSignal SetPlayerTrainingTypeResponseSignal { get; set; }
        [Inject] public SetPlayerTrikotNumberRequestSignal SetPlayerTrikotNumberRequestSignal { get; set; }
        [Inject] public SetPlayerTrikotNumberResponseSignal SetPlayerTrikotNumberResponseSignal { get; set; }
        [Inject] public TeamAggregateChangedSignal TeamAggregateChangedSignal { get; set; }
        [Inject] public TeamAggregateRequestSignal TeamAggregateRequestSignal { get; set; }
        [Inject] public TeamAggregateResponseSignal TeamAggregateResponseSignal { get; set; }
        [Inject] public PlayerDetailView View { get; set; }

        /// <summary>
        /// View listeners are added here and removed in OnRemove; the model-side listeners are
        /// attached later by OnViewParamsChanged. An empty View.ClubId falls back to the club
        /// stored in DataStorage. Calling OnViewParamsChanged here lets a view that is already
        /// shown load its data without waiting for ViewParamsChangedSignal.
        /// </summary>
        public override void OnRegister()
        {
            View.ViewParamsChangedSignal.AddListener(OnViewParamsChanged);
            View.CardConfirmedSignal.AddListener(OnCardConfirmed);
            View.SetPlayerContractSignal.AddListener(OnContractConfirmed);
            View.SellPlayerSignal.AddListener(OnSellPlayer);
            View.SetPlayerTrainingTypeSignal.AddListener(OnSetPlayerTrainingType);
            View.SetPlayerTrikotNumberSignal.AddListener(OnSetPlayerTrikotNumber);
            View.SetPlayerNicknameSignal.AddListener(OnSetPlayerNickname);

            View.RegisterDragListeners();
            View.RegisterCardSelectorClicks();

            if (string.IsNullOrEmpty(View.ClubId))
                View.ClubId = DataStorage.Get<ClubEntity>().Id;

            if (View.IsShown)
                OnViewParamsChanged();
        }

        /// <summary>
        /// Besides the view listeners, this detaches the model listeners that OnViewParamsChanged
        /// leaves attached, so no handler runs against the view after removal.
        /// </summary>
        public override void OnRemove()
        {
            View.ViewParamsChangedSignal.RemoveListener(OnViewParamsChanged);
            View.CardConfirmedSignal.RemoveListener(OnCardConfirmed);
            View.SetPlayerContractSignal.RemoveListener(OnContractConfirmed);
            View.SellPlayerSignal.RemoveListener(OnSellPlayer);
            View.SetPlayerTrainingTypeSignal.RemoveListener(OnSetPlayerTrainingType);
            View.SetPlayerTrikotNumberSignal.RemoveListener(OnSetPlayerTrikotNumber);
            View.SetPlayerNicknameSignal.RemoveListener(OnSetPlayerNickname);

            View.UnregisterDragListeners();
            View.UnregisterCardSelectorClicks();

            ClubChangedSignal.RemoveListener(OnClubChanged);
            ClubResponseSignal.RemoveListener(OnClubReceived);
            PlayerEntityChangedSignal.RemoveListener(OnPlayerChanged);
            TeamAggregateChangedSignal.RemoveListener(OnTeamAggregateChanged);
            TeamAggregateResponseSignal.RemoveListener(OnTeamAggregateReceived);
        }

        /// <summary>
        /// Runs once per params change and starts both requests; the view stays invisible until the
        /// team aggregate for the requested club arrives.
        /// </summary>
        void OnViewParamsChanged()
        {
            // Without a ClubId param this sets View.ClubId, which is then used as the requested
            // club id.
            if (!View.ViewParams.ContainsKey(ClubIdViewParam))
                View.ClubId = DataStorage.Get<ClubEntity>().Id;

            // Hidden here and shown again at the end of OnTeamAggregateReceived, so the old team
            // is not visible while new data loads.
            View.CanvasGroup.alpha = 0;

            // Read once so the club request, the team request and the own-club check below all use
            // the same id.
            string clubId = RequestedClubId();

            ClubChangedSignal.AddListener(OnClubChanged);
            ClubResponseSignal.AddListener(OnClubReceived);
            ClubRequestSignal.Dispatch(new ClubEntityRequestVo(clubId));

            // Pushed team changes are followed only while the requested club is the club stored in
            // DataStorage; for any other club that listener is removed.
            if (clubId == DataStorage.Get<ClubEntity>().Id)
                TeamAggregateChangedSignal.AddListener(OnTeamAggregateChanged);
            else
                TeamAggregateChangedSignal.RemoveListener(OnTeamAggregateChanged);
            // Stays attached until a reply for the requested club arrives; OnTeamAggregateReceived
            // then removes it.
            TeamAggregateResponseSignal.AddListener(OnTeamAggregateReceived);
            TeamAggregateRequestSignal.Dispatch(new TeamAggregateRequestVo(clubId));

            PlayerEntityChangedSignal.AddListener(OnPlayerChanged);
        }

        /// <summary>
        /// The ClubId param wins over View.ClubId; e.g. params {ClubId:"B"} with View.ClubId "A"
        /// returns "B". The param value is cast to string, so it must be stored as one.
        /// </summary>
        string RequestedClubId()
        {
            return View.ViewParams.ContainsKey(ClubIdViewParam)
                       ? (string) View.ViewParams[ClubIdViewParam]
                       : View.ClubId;
        }

        /// <summary>
        /// Unlike OnClubReceived, pushed club changes are passed to the view without checking the
        /// club id.
        /// </summary>
        void OnClubChanged(ClubEntityVo vo)
        {
            View.UpdateClub(vo.Club);
        }

        void OnClubReceived(ClubEntityVo vo)
        {
            // Replies without a club or for another club are ignored and the listener stays, so
            // stale replies from earlier requests cannot overwrite the view.
            if (vo.Club == null || RequestedClubId() != vo.Club.Id)
                return;

            // Detached after the first matching reply; later club updates reach the view only
            // through OnClubChanged.
            ClubResponseSignal.RemoveListener(OnClubReceived);

            View.UpdateClub(vo.Club);
        }

        /// <summary>
        /// No club id check here, because this listener is attached only when the requested club is
        /// the stored own club; an aggregate that is not a TeamAggregate is ignored.
        /// </summary>
        void OnTeamAggregateChanged(TeamAggregateVo vo)
        {
            var aggregate = vo.Aggregate as TeamAggregate;

            if (aggregate == null)
                return;

            UpdateTeam(aggregate);
        }

        /// <summary>
        /// Updates for every player are forwarded; `as` yields null when the entity is not an
        /// IPlayerMarketValuesEntity.
        /// </summary>
        void OnPlayerChanged(PlayerEntityVo vo)
        {
            View.UpdatePlayer(vo.Player as IPlayerMarketValuesEntity);
        }

        void OnTeamAggregateReceived(TeamAggregateVo vo)
        {
            var aggregate = vo.Aggregate as TeamAggregate;

            // Same filter as OnClubReceived: null or foreign-club aggregates leave the listener
            // attached for the matching reply.
            if (aggregate == null || RequestedClubId() != aggregate.ClubId)
                return;

            TeamAggregateResponseSignal.RemoveListener(OnTeamAggregateReceived);

            // The team is filled before a player is selected. A non-null Player param takes
            // precedence over a playerId param.
            UpdateTeam(aggregate);

            // Select a player
            if (View.ViewParams.ContainsKey(PlayerViewParam) && View.ViewParams[PlayerViewParam] != null)
                View.SetPlayer(View.ViewParams[PlayerViewParam] as IPlayerMarketValuesEntity, false);
            else if (View.ViewParams.ContainsKey(PlayerIdViewParam))
            {
                // The id is unboxed as uint, so it must be stored as a boxed uint, as the second
                // CreateViewParams overload does; an int would throw InvalidCastException. An
                // unknown id leaves the selection unchanged.
                BasePlayerEntity player = aggregate.GetPlayerByRowId((uint) View.ViewParams[PlayerIdViewParam]);
                if (player != null)
                    View.SetPlayer(player as IPlayerMarketValuesEntity, false);
            }

            // Select a tab
            if (View.ViewParams.ContainsKey(TabIndexViewParam))
                View.SelectTab((int) View.ViewParams[TabIndexViewParam]);

            // If the view was hidden meanwhile, alpha stays 0 until the next params change.
            if (View.IsShown)
                View.CanvasGroup.alpha = 1;
        }

        /// <summary>
        /// AddOnce detaches the handler after the first reply. The card is applied to View.Player
        /// as it is at the moment of the request.
        /// </summary>
        void OnCardConfirmed(CardEntity card)
        {
            SetPlayerCardResponseSignal.AddOnce(OnCardConfirmedResponse);
            SetPlayerCardRequestSignal.Dispatch(new SetPlayerCardVo(card, View.Player));
        }

        /// <summary>
        /// On failure the view is redrawn from the player in the reply, bringing it back in line
        /// with the returned state; on success nothing is redrawn here.
        /// </summary>
        void OnCardConfirmedResponse(SetPlayerCardVo vo)
        {
            if (vo.ServiceResponseCode != ServiceResponseCode.Ok)
                View.UpdatePlayer(vo.Player);
        }

        /// <summary>
        /// Same request/response pattern as the card change, with the contract chosen in the view.
        /// </summary>
        void OnContractConfirmed(PlayerContractsVo contract)
        {
            SetPlayerContractResponseSignal.AddOnce(OnContractConfirmedResponse);
            SetPlayerContractRequestSignal.Dispatch(new SetPlayerContractVo(contract, View.Player));
        }

        void OnContractConfirmedResponse(SetPlayerContractVo vo)
        {
            if (vo.ServiceResponseCode != ServiceResponseCode.Ok)
                View.UpdatePlayer(vo.Player);
        }

        /// <summary>
        /// Unlike the other edits, the player comes from the view signal, not from View.Player.
        /// </summary>
        void OnSellPlayer(IPlayerMarketValuesEntity player)
        {
            SellPlayerResponseSignal.AddOnce(OnSellPlayerResponse);
            SellPlayerRequestSignal.Dispatch(new SellPlayerVo(player));
        }

        void OnSellPlayerResponse(SellPlayerVo vo)
        {
            if (vo.ServiceResponseCode != ServiceResponseCode.Ok)
                View.UpdatePlayer(vo.Player);

            // Whatever the result, the own club's team is requested again by the stored club id,
            // not by RequestedClubId.
            TeamAggregateRequestSignal.Dispatch(new TeamAggregateRequestVo(DataStorage.Get<ClubEntity>().Id));
        }

        /// <summary>
        /// Training type change; a failed reply redraws the player, as with the card change.
        /// </summary>
        void OnSetPlayerTrainingType(PlayerPropsVo propsVo)
        {
            SetPlayerTrainingTypeResponseSignal.AddOnce(OnSetPlayerTrainingTypeResponse);
            SetPlayerTrainingTypeRequestSignal.Dispatch(new SetPlayerTrainingTypeVo(View.Player, propsVo));
        }

        void OnSetPlayerTrainingTypeResponse(SetPlayerTrainingTypeVo vo)
        {
            if (vo.ServiceResponseCode != ServiceResponseCode.Ok)
                View.UpdatePlayer(vo.Player);
        }

        void OnSetPlayerTrikotNumber(int newNum)
        {
            SetPlayerTrikotNumberResponseSignal.AddOnce(OnSetPlayerTrikotNumberResponse);
            SetPlayerTrikotNumberRequestSignal.Dispatch(new SetPlayerTrikotNumVo(View.Player, newNum));
        }

        /// <summary>
        /// On success the trikot numbers are rebuilt, since a changed number affects what the team
        /// shows as taken or free.
        /// </summary>
        void OnSetPlayerTrikotNumberResponse(SetPlayerTrikotNumVo vo)
        {
            if (vo.ServiceResponseCode != ServiceResponseCode.Ok)
                View.UpdatePlayer(vo.Player);
            else
                View.RebuildTrikotNumbers();
        }

        void OnSetPlayerNickname(CardEntity card, string nickname)
        {
            SetPlayerNicknameResponseSignal.AddOnce(OnSetPlayerPlayerNicknameResponse);
            SetPlayerNicknameRequestSignal.Dispatch(new SetPlayerNicknameVo(View.Player, card, nickname));
        }

        /// <summary>
        /// Nickname replies are handled like trikot number replies: redraw on failure, rebuild the
        /// trikot numbers on success.
        /// </summary>
        void OnSetPlayerPlayerNicknameResponse(SetPlayerNicknameVo vo)
        {
            if (vo.ServiceResponseCode != ServiceResponseCode.Ok)
                View.UpdatePlayer(vo.Player);
            else
                View.RebuildTrikotNumbers();
        }

        /// <summary>
        /// Sort settings come from the params, with defaults of empty property, null type and
        /// descending. Index and count are read before View.UpdateTeam replaces the rows.
        /// </summary>
        void UpdateTeam(TeamAggregate aggregate)
        {
            string sortOrderProp = View.ViewParams.ContainsKey("SortPropName")
                                       ? View.ViewParams["SortPropName"] as string
                                       : string.Empty;
            var sortOrderType = View.ViewParams.ContainsKey("SortPropType")
                                    ? View.ViewParams["SortPropType"] as System.Type
                                    : null;
            // The value is unboxed as bool and throws if it is stored as any other type.
            bool descending = View.ViewParams.ContainsKey("SortDescending") ? (bool) View.ViewParams["SortDescending"] : true;
            int currIndex = View.PlayerSelectedIndex;
            int currCount = View.PlayerCount;

            View.UpdateTeam(aggregate, sortOrderType, sortOrderProp, descending);
            // When the player count changed, the same index is reselected; e.g. 20 players with
            // index 5 selected, then one is sold, so the 19-player team selects index 5 again.
            if (currCount != aggregate.NumPlayers)
                View.SelectPlayerAtIndex(currIndex, false, false);
            View.RebuildTrikotNumbers();
        }

        /// <summary>
        /// For callers that already hold the player: the club id is read from the player (a null
        /// player throws), and the sort settings are passed on for UpdateTeam to use.
        /// </summary>
        public static ViewParams CreateViewParams(System.Type callingType, IPlayerMarketValuesEntity player, string sortOrderProp, System.Type sortOrderType, bool sortOrderDescending)
        {
            return new ViewParams(callingType)
            {
                {PlayerViewParam, player},
                {ClubIdViewParam, player.ClubId},
                {"SortPropName", sortOrderProp},
                {"SortPropType", sortOrderType},
                {"SortDescending", sortOrderDescending}
            };
        }

        /// <summary>
        /// For callers with only ids: playerId is boxed as uint and tabIndex as int, which matches
        /// the unboxing casts in OnTeamAggregateReceived.
        /// </summary>
        public static ViewParams CreateViewParams(System.Type callingType, string clubId, uint playerId, int tabIndex)
        {
            return new ViewParams(callingType)
            {
                {ClubIdViewParam, clubId},
                {PlayerIdViewParam, playerId},
                {TabIndexViewParam, tabIndex}
            };
        }
    }
}
