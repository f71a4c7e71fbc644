/*
 * Connects MatchesView to the match data. On registration it hooks the view and global signals and
 * seeds the view's filter with season labels built from the game config. If the view is already
 * visible, it loads matches straight away. Each load subscribes to the response signal and then
 * sends the request. The response handler unsubscribes itself and either passes the sorted matches
 * to the view or shows the no-matches text. A click on a match opens the live ticker, the report
 * or the lineup. A change of current season or a "matches" cache event triggers a refresh.
 */
using System;
using System.Collections.Generic;
using ELVABEX.MVCS.Controller;
using ELVABEX.MVCS.Model;
using strange.extensions.mediation.impl;

namespace ELVABEX.MVCS.View
{
    [Mediates(typeof(MatchesView))]
    public class MatchesViewMediator : Mediator
    {
        [Inject]
        public CacheControlSignal CacheControlSignal { get; set; }

        [Inject]
        public ChangeViewSignal ChangeViewSignal { get; set; }

        [Inject]
        public ConfigGameChangedSignal ConfigGameChangedSignal { get; set; }

        [Inject]
        public IDataStorage DataStorage { get; set; }

        [Inject]
        public GameConversion GameConversion { get; set; }

        [Inject]
        public GameTime Gametime { get; set; }

        [Inject]
        public LivetickerStateSignal LivetickerStateSignal { get; set; }

        [Inject]
        public MatchesAggregateRequestSignal MatchesAggregateRequestSignal { get; set; }

        [Inject]
        public MatchesAggregateResponseSignal MatchesAggregateResponseSignal { get; set; }

        [Inject]
        public MatchesView View { get; set; }

        #region mediation_participation

        public override void OnRegister()
        {
            View.ShownSignal.AddListener(OnViewShown);
            View.OnMatchClicked.AddListener(OnMatchClicked);
            View.LoadMatches.AddListener(DoMatchCall);

            LivetickerStateSignal.AddListener(OnLivetickerStateChanged);
            ConfigGameChangedSignal.AddListener(OnConfigGameChanged);
            CacheControlSignal.AddListener(OnCacheControl);

            // The filter is set before any load, so the season dropdown is ready when the matches
            // arrive.
            View.ChangeFilter(InitMatchlistFilterVo());

            // If the view was shown before this mediator registered, ShownSignal has already
            // fired, so the load is started here.
            if (View.IsShown)
                OnViewShown();
        }

        public override void OnRemove()
        {
            View.ShownSignal.RemoveListener(OnViewShown);
            View.OnMatchClicked.RemoveListener(OnMatchClicked);
            View.LoadMatches.RemoveListener(DoMatchCall);

            LivetickerStateSignal.RemoveListener(OnLivetickerStateChanged);
            ConfigGameChangedSignal.RemoveListener(OnConfigGameChanged);
            CacheControlSignal.RemoveListener(OnCacheControl);
            MatchesAggregateResponseSignal.RemoveListener(OnMatchesAggregateReceived);
        }

        private void OnViewShown()
        {
            // ViewParams must hold "clubId" as a string and "season" as an int, as
            // CreateViewParams builds them, or the casts throw. Youth matches are not requested on
            // this path.
            DoMatchCall((string) View.ViewParams["clubId"], (int) View.ViewParams["season"], false);
        }
        #endregion


        public void DoMatchCall(string clubId, int season, bool addYouth)
        {
            var payload = new MatchesAggregateRequestVo(clubId, season, addYouth);
            // The listener is added for each request and removed when the response arrives. It is
            // also removed in OnRemove, so a late response no longer reaches this mediator.
            MatchesAggregateResponseSignal.AddListener(OnMatchesAggregateReceived);
            MatchesAggregateRequestSignal.Dispatch(payload);
        }

        public void OnMatchClicked(IMatchEntity match)
        {
            // Bye matches open nothing.
            if (match.IsBye) return;

            var clubId = (string) View.ViewParams["clubId"];

            // Youth matches never open the live ticker. For other matches, running is checked
            // before played.
            if (!(match is YouthmatchEntity) && match.IsRunning(Gametime))
                ChangeViewSignal.Dispatch(new ChangeViewVo(typeof(LivetickerView),
                    LivetickerMediator.CreateViewParams(GetType(), match, clubId), clubId));
            else if (match.IsPlayed)
            {
                var viewParams = new ViewParams(null);
                viewParams.Add("match", match);
                viewParams.Add("ClubId", clubId);
                ChangeViewSignal.Dispatch(new ChangeViewVo(typeof(MatchReportView), viewParams, clubId));
            }
            else
            {
                var viewParams = LineupViewMediator.CreateViewParams(GetType(), clubId, match);
                ChangeViewSignal.Dispatch(new ChangeViewVo(typeof(LineupView), viewParams, clubId));
            }
        }

        private MatchlistFilterVo InitMatchlistFilterVo()
        {
            // Season keys run 1, 2, 3 and so on, in the order of SeasonStartStamps. Each label is
            // the year of the start stamp plus SeasonDays, so a season that crosses a year
            // boundary takes the later year.
            var retVal = new MatchlistFilterVo((int) View.ViewParams["season"]);
            var config = DataStorage.Get<ConfigGameEntity>();
            var cnt = 1;
            retVal.Seasons = new Dictionary<int, string>();
            foreach (var seasonStartStamp in config.SeasonStartStamps)
            {
                var date =
                    GameConversion.UnixTimestampToDateTime(seasonStartStamp)
                        .AddDays(DataStorage.Get<ConfigGameEntity>().SeasonDays);
                var year = GameConversion.StampToYear(date);
                retVal.Seasons.Add(cnt, year);
                cnt++;
            }

            return retVal;
        }

        private void OnMatchesAggregateReceived(MatchesAggregateVo vo)
        {
            MatchesAggregateResponseSignal.RemoveListener(OnMatchesAggregateReceived);
            // A null aggregate shows the no-matches text and leaves the current list in the view
            // unchanged.
            if (vo.Aggregate == null)
            {
                View.TxtNoMatches.enabled = true;
                return;
            }
            // Sorted by GMT time before being handed to the view.
            vo.Matches.SortByGmtTime();
            View.SetMatches(vo.Matches);
            View.TxtNoMatches.enabled = false;
        }

        private void OnConfigGameChanged(ConfigGameEntity dataConfigGame)
        {
            // Acts only when the current season differs from the stored one. It updates the stored
            // season and rebuilds the season list for the view.
            if (dataConfigGame.SeasonCurrent != (int) View.ViewParams["season"])
            {
                View.ViewParams["season"] = dataConfigGame.SeasonCurrent;
                var filter = InitMatchlistFilterVo();
                View.OnSeasonChanged(dataConfigGame.SeasonCurrent, filter);
            }
        }

        private void OnLivetickerStateChanged(string matchId, LivetickerState state)
        {
            View.OnMatchStateChanged(matchId);
        }

        private void OnCacheControl(CacheControlEntity cacheControl)
        {
            // Only the "matches" context reloads, using the same path as showing the view.
            if (cacheControl.Context == "matches")
            {
                OnViewShown();
            }
        }

        /// <summary>
        /// Builds the two entries that OnViewShown, OnMatchClicked and InitMatchlistFilterVo read
        /// back.
        /// </summary>
        public static ViewParams CreateViewParams(Type callingType, string clubId, int season)
        {
            return new ViewParams(callingType) {{"clubId", clubId}, {"season", season}};
        }
    }
}
