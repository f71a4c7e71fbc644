/*
 * Connects the 1on1 screen to the rest of the app. OnRegister fills the view from DataStorage and
 * subscribes to the view's signals and to app-wide signals. View events become request signals
 * such as matchmaking, cup start, search, buddylist, club availability and match fetch. The
 * answers to those requests are handled by one-shot listeners that remove themselves and then push
 * data back into the view. Two fields, _match and _oneOnOne, carry the current match and 1on1
 * state between handlers, and the liveticker callbacks only act on the match stored in _match.
 */
using System;
using ELVABEX.MVCS.Model;
using ELVABEX.MVCS.Controller;
using strange.extensions.injector.api;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace ELVABEX.MVCS.View
{
    /// <summary>
    /// Description: Mediates the OneOnOneView class
    /// VIEW RESPONSIBILITIES:
    /// - Publish interaction events (without knowing how the event are used)
    /// - Listen to local events and update view accordingly
    /// - Calls local methods of view
    ///
    /// MEDIATOR RESPONSIBILITIES:
    /// - Mediate Signals*
    /// - Map Signal data to View callbacks
    /// </summary>
    [Mediates(typeof(OneOnOneView))]
    public class OneOnOneMediator : Mediator
    {
        #region Injections

        [Inject]
        public OneOnOneView View { set; get; }

        [Inject]
        public IDataStorage DataStorage { set; get; }

        /// <summary>
        /// Carries every matchmaking request, both create/join from OnDoMatchmakingCalled and the
        /// cancel requests from the "withdraw" button.
        /// </summary>
        [Inject]
        public SetOneOnOneMatchmakingSignal MatchmakingSignal { set; get; }

        [Inject]
        public UnitedOneOnOneSignal UnitedOneOnOneSignal { set; get; }

        [Inject]
        public ClubResourcesChangedSignal ClubResourcesChangedSignal { set; get; }

        [Inject]
        public ChangeViewSignal ChangeViewSignal { set; get; }

        [Inject]
        public MatchEntityRequestSignal MatchEntityRequestSignal { set; get; }

        [Inject]
        public MatchEntityResponseSignal MatchEntityResponseSignal { set; get; }

        [Inject]
        public LivetickerController LivetickerController { set; get; }

        [Inject]
        public LivetickerKeyeventSignal LivetickerKeyeventSignal { set; get; }

        [Inject]
        public LivetickerStateSignal LivetickerStateSignal { set; get; }

        [Inject]
        public BuddylistAggregateRequestSignal BuddylistRequestSignal { set; get; }

        [Inject]
        public BuddylistAggregateResponseSignal BuddylistAggregateResponseSignal { set; get; }

        [Inject]
        public OneOnOneEntityResponseSignal OneOnOneEntityResponseSignal { set; get; }

        [Inject]
        public GetOneOnOneEntitySignal GetOneOnOneEntitySignal { set; get; }

        [Inject]
        public SearchAggregateChangedSignal SearchAggregateChangedSignal { set; get; }

        [Inject]
        public SearchRequestSignal SearchRequestSignal { set; get; }

        [Inject]
        public StartOneOnOneCupSignal StartCupSignal { set; get; }

        /// <summary>
        /// Only OnTickControl touches this, by overwriting its interval in seconds.
        /// </summary>
        [Inject]
        public TickController TickController { set; get; }

        [Inject]
        public GameTime Gametime { get; set; }
        #endregion

        /// <summary>
        /// The match currently shown. OnGetMatch sets it from storage, or OnMatchReceived sets it
        /// once a fetch answers. It stays null until then, and the liveticker handlers test for
        /// that.
        /// </summary>
        private MatchEntity _match;

        /// <summary>
        /// The latest 1on1 entity, set by OnOneOnOneReceived. The "withdraw" branch of
        /// OnButtonClicked reads its ids.
        /// </summary>
        private UnitedOneOnOneEntity _oneOnOne;

        #region Mediator

        /// <summary>
        /// Pushes the stored club, resources and 1on1 state into the view first, then subscribes to
        /// the ongoing signals. One-shot response listeners are not added here; each request method
        /// adds its own just before dispatching.
        /// </summary>
        public override void OnRegister()
        {
            var clubEntity = DataStorage.Get<ClubEntity>();
            var clubResources = DataStorage.Get<ClubResourcesEntity>();
            var oneOnOneEntity = DataStorage.Get<UnitedOneOnOneEntity>();

            View.SetClubAvatar(clubEntity.Avatar, clubEntity.GetStandardAvatar(), clubEntity.Id);
            View.SetClubResources(clubResources);

            View.OnButtonClickedSignal.AddListener(OnButtonClicked);
            View.OnCupButtonClickedSignal.AddListener(OnCupButtonClicked);
            ClubResourcesChangedSignal.AddListener(OnClubResourcesChanged);
            View.DoMatchmaking.AddListener(OnDoMatchmakingCalled);
            UnitedOneOnOneSignal.AddListener(OnOneOnOneReceived);
            LivetickerKeyeventSignal.AddListener(OnLivetickerKeyevent);
            LivetickerStateSignal.AddListener(OnLivetickerStateChanged);
            View.GetBuddylistSignal.AddListener(GetBuddylist);
            View.CheckClubAvailableSignal.AddListener(CheckClubAvailable);
            View.OnSearchTriggered.AddListener(OnSearchTriggered);
            View.OnCupChoosenSignal.AddListener(OnCupChoosen);
            View.TickControl.AddListener(OnTickControl);
            View.GetMatchSignal.AddListener(OnGetMatch);
            View.GetLivetickerResultSignal.AddListener(OnLivetickerResultUpdate);

            // A 1on1 entity may already be in storage before any UnitedOneOnOneSignal fires.
            // Replaying it sets _oneOnOne and the view status immediately.
            if (oneOnOneEntity != null) {
                OnOneOnOneReceived(oneOnOneEntity);
            }
        }

        /// <summary>
        /// Also removes the one-shot response listeners, in case a request is still waiting for its
        /// answer when the mediator goes away.
        /// </summary>
        public override void OnRemove()
        {
            ClubResourcesChangedSignal.RemoveListener(OnClubResourcesChanged);
            View.DoMatchmaking.RemoveListener(OnDoMatchmakingCalled);
            UnitedOneOnOneSignal.RemoveListener(OnOneOnOneReceived);
            LivetickerKeyeventSignal.RemoveListener(OnLivetickerKeyevent);
            LivetickerStateSignal.RemoveListener(OnLivetickerStateChanged);
            View.GetBuddylistSignal.RemoveListener(GetBuddylist);
            BuddylistAggregateResponseSignal.RemoveListener(OnBuddylistReceived);
            OneOnOneEntityResponseSignal.RemoveListener(OnClubAvailabilityReceived);
            View.OnSearchTriggered.RemoveListener(OnSearchTriggered);
            SearchAggregateChangedSignal.RemoveListener(OnSearchAggregateChanged);
            View.OnCupChoosenSignal.RemoveListener(OnCupChoosen);
            View.TickControl.RemoveListener(OnTickControl);
            View.GetMatchSignal.RemoveListener(OnGetMatch);
            MatchEntityResponseSignal.RemoveListener(OnMatchReceived);
            View.GetLivetickerResultSignal.RemoveListener(OnLivetickerResultUpdate);
        }

        #endregion Mediator

        /// <summary>
        /// Builds the parameters another mediator passes when opening this view, under the key
        /// "clubId".
        /// </summary>
        public static ViewParams CreateViewParams(System.Type callingType, string clubId)
        {
            return new ViewParams(callingType) { { "clubId", clubId } };
        }

        /// <summary>
        /// Starts a cup for the player's own club with the number of rounds picked in the view.
        /// </summary>
        private void OnCupChoosen(int rounds)
        {
            var clubEntity = DataStorage.Get<ClubEntity>();
            var clubId = clubEntity.Id;
            StartCupSignal.Dispatch(new OneOnOneStartCupVo(clubId, rounds));
        }

        /// <summary>
        /// The result listener is attached before the request goes out, so an answer that arrives
        /// during Dispatch is not lost. OnSearchAggregateChanged detaches it again. The request
        /// asks for kind "club", the typed name and 50.
        /// </summary>
        private void OnSearchTriggered(string searchName)
        {
            SearchAggregateChangedSignal.AddListener(OnSearchAggregateChanged);
            SearchRequestSignal.Dispatch(new SearchRequestVo("club", searchName, 50));
        }

        #region Private

        /// <summary>
        /// One-shot request: OnBuddylistReceived removes its own listener, so each call yields one
        /// view update.
        /// </summary>
        private void GetBuddylist()
        {
            BuddylistAggregateResponseSignal.AddListener(OnBuddylistReceived);
            BuddylistRequestSignal.Dispatch();
        }

        /// <summary>
        /// Builds the request path from a fixed prefix, a slash and the club id; for example,
        /// clubId 42 gives "v_united1on1/42". The response listener is added before dispatching and
        /// is removed in OnClubAvailabilityReceived.
        /// </summary>
        private void CheckClubAvailable(int clubId, string clubDb)
        {
            var baseUrl = string.Format("{0}{1}{2}", "v_united1on1", '/', clubId);
            var oneOnOneEntityRequestVo = new OneOnOneEntityRequestVo(baseUrl, clubDb, clubId);
            OneOnOneEntityResponseSignal.AddListener(OnClubAvailabilityReceived);
            GetOneOnOneEntitySignal.Dispatch(oneOnOneEntityRequestVo);
        }

        /// <summary>
        /// Only "matchreport" is handled. It opens the report for the match passed by the cup list,
        /// not for _match.
        /// </summary>
        private void OnCupButtonClicked(string type, MatchEntity match)
        {
            var clubEntity = DataStorage.Get<ClubEntity>();
            var clubId = clubEntity.Id;

            if (type == "matchreport") {
                ChangeViewSignal.Dispatch(new ChangeViewVo(typeof(MatchReportView),
                new ViewParams(GetType()) { { "ClubId", clubId }, { "match", match } },
                clubId, false));
            }
        }

        /// <summary>
        /// Maps a button type to a navigation or cancel action. Unknown types do nothing. The first
        /// three branches open another view for _match with this mediator's type as caller.
        /// </summary>
        private void OnButtonClicked(string type)
        {
            var clubEntity = DataStorage.Get<ClubEntity>();
            var clubId = clubEntity.Id;

            if (type == "matchreport") {
                ChangeViewSignal.Dispatch(new ChangeViewVo(typeof(MatchReportView),
                    new ViewParams(GetType()) { { "ClubId", clubId }, { "match", _match } },
                    clubId, false));
            } else if (type == "liveticker") {
                ChangeViewSignal.Dispatch(new ChangeViewVo(typeof(LivetickerView),
                    LivetickerMediator.CreateViewParams(GetType(), _match, clubId),
                    clubId, false));
            } else if (type == "lineup") {
                var viewParams = LineupViewMediator.CreateViewParams(GetType(), clubId, _match);
                ChangeViewSignal.Dispatch(new ChangeViewVo(typeof(LineupView), viewParams, clubId, false));
            } else if (type == "withdraw") {
                // One request object is reused, and each positive id causes its own cancel
                // dispatch. Matchmaking ids are sent with inviteCancel false and 1on1 ids with
                // true. For example, matchmaking id 5 and 1on1 id 9 give two dispatches, the first
                // with (5, false) and the second with (9, true).
                var inviteCancel = false;

                var matchMakingRequestVo = new OneOnOneMatchmakingRequestVO(clubEntity.Id, "cancel");

                if (_oneOnOne.UnitedOneOnOneMatchmakingId > 0) {
                    matchMakingRequestVo.SetDataCancel(_oneOnOne.UnitedOneOnOneMatchmakingId, inviteCancel);
                    MatchmakingSignal.Dispatch(matchMakingRequestVo);
                }

                if (_oneOnOne.UnitedOneOnOneMatchmakingCupId > 0) {
                    matchMakingRequestVo.SetDataCancel(_oneOnOne.UnitedOneOnOneMatchmakingCupId, inviteCancel);
                    MatchmakingSignal.Dispatch(matchMakingRequestVo);
                }

                if (_oneOnOne.UnitedOneOnOneId > 0) {
                    matchMakingRequestVo.SetDataCancel(_oneOnOne.UnitedOneOnOneId, true);
                    MatchmakingSignal.Dispatch(matchMakingRequestVo);
                }

                if (_oneOnOne.UnitedOneOnOneCupId > 0) {
                    matchMakingRequestVo.SetDataCancel(_oneOnOne.UnitedOneOnOneCupId, true);
                    MatchmakingSignal.Dispatch(matchMakingRequestVo);
                }
            }
        }

        /// <summary>
        /// Uses the cached match from DataStorage when there is one. Otherwise it fetches the match
        /// and finishes in OnMatchReceived, which does the same AddMatch/SetMatch steps.
        /// </summary>
        private void OnGetMatch(string matchId)
        {
            _match = DataStorage.Get<MatchEntity>(matchId);
            if (_match == null) {
                MatchEntityResponseSignal.AddListener(OnMatchReceived);
                MatchEntityRequestSignal.Dispatch(new MatchEntityRequestVo(matchId));
            } else {
                LivetickerController.AddMatch(_match);
                View.SetMatch(_match, Gametime.GetTime(true));
            }
        }

        /// <summary>
        /// A "create" request (case-insensitive) goes out with no opponent: club id 0, an empty db
        /// and prepay false. Any other type targets the club, db and prepay stored in the options.
        /// The chain id defaults to 0 when the caller gives none.
        /// </summary>
        private void OnDoMatchmakingCalled(OneOneOneOptionsVO optionsVo, PaymentType paymentType, int unitedOneOnOneChainId = 0)
        {
            var clubEntity = DataStorage.Get<ClubEntity>();
            var matchMakingRequestVO = new OneOnOneMatchmakingRequestVO(clubEntity.Id, optionsVo.OneOnOneType);
            if (optionsVo.OneOnOneType.Equals("create", StringComparison.OrdinalIgnoreCase)) {
                matchMakingRequestVO.SetDataRequest(optionsVo, paymentType, 0, string.Empty, false);
            } else {
                matchMakingRequestVO.SetDataRequest(optionsVo, paymentType, optionsVo.ClubId, optionsVo.ClubDb, optionsVo.Prepay);
            }

            matchMakingRequestVO.UnitedOneOnOneChainId = unitedOneOnOneChainId;
            MatchmakingSignal.Dispatch(matchMakingRequestVO);
        }

        private void OnClubResourcesChanged(ClubResourcesEntity clubResources)
        {
            View.SetClubResources(clubResources);
        }

        /// <summary>
        /// Removes itself first, so a later buddylist response only reaches the view after a new
        /// GetBuddylist call.
        /// </summary>
        private void OnBuddylistReceived(BuddylistAggregateVo vo)
        {
            BuddylistAggregateResponseSignal.RemoveListener(OnBuddylistReceived);

            var buddylist = vo.Buddylists;

            View.SetBuddylist(buddylist);
        }

        private void OnSearchAggregateChanged(SearchAggregateChangedVo vo)
        {
            SearchAggregateChangedSignal.RemoveListener(OnSearchAggregateChanged);

            // A direct cast, which throws if the aggregate has some other type.
            var searchAggregate = (SearchAggregate)vo.Aggregate;

            View.ShowSearchResults(searchAggregate);
        }

        /// <summary>
        /// The handlers below do nothing while no 1on1 match is loaded.
        /// </summary>
        private void OnLivetickerKeyevent(string matchId, LivetickerKeyevent keyEvent)
        {
            if (_match != null && matchId == _match.Id) {
                if (keyEvent.Type == KeyeventType.Goal) {
                    // Only goal key events change the displayed score; other key event types are
                    // ignored.
                    View.SetResult(_match, LivetickerController.GetCurrentResult(matchId));
                }
            }
        }

        private void OnLivetickerStateChanged(string matchId, LivetickerState state)
        {
            if (_match != null && matchId == _match.Id) {
                // Only the switch into the first half is shown. It marks the match running and
                // shows the current result.
                if (state == LivetickerState.FirstHalf) {
                    View.ChangeMatchStatus(MatchStatusType.MatchRunning, _match);
                    View.SetResult(_match, LivetickerController.GetCurrentResult(matchId));
                }
            }
        }

        private void OnLivetickerResultUpdate(string matchId)
        {
            if (_match != null && matchId == _match.Id) {
                View.SetResult(_match, LivetickerController.GetCurrentResult(matchId));
            }
        }

        private void OnClubAvailabilityReceived(UnitedOneOnOneEntity entity, int clubId, string clubDb)
        {
            // One-shot handler for CheckClubAvailable. It shows the direct-challenge options for
            // the club that was checked.
            OneOnOneEntityResponseSignal.RemoveListener(OnClubAvailabilityReceived);
            View.SetDirectOptions(clubId, clubDb, entity.IsAvailable);
            View.ViewControl(ContainerType.OptionsDirect);
        }

        private void OnOneOnOneReceived(UnitedOneOnOneEntity oneOnOne)
        {
            // Stores the entity for the withdraw logic before the view redraws from it.
            _oneOnOne = oneOnOne;
            View.SetViewStatus(oneOnOne);
        }

        private void OnTickControl(int seconds)
        {
            TickController.TickIntervalInSeconds = seconds;
        }

        /// <summary>
        /// Sets the tick interval to 60 seconds, then registers and shows the fetched match, as the
        /// cached path of OnGetMatch does.
        /// </summary>
        private void OnMatchReceived(MatchEntity match)
        {
            MatchEntityResponseSignal.RemoveListener(OnMatchReceived);
            OnTickControl(60);
            _match = match;
            LivetickerController.AddMatch(_match);
            View.SetMatch(_match, Gametime.GetTime(true));
        }
        #endregion Private
    }
}
