using ELVABEX.MVCS.Controller;
using ELVABEX.MVCS.Model;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace ELVABEX.MVCS.View
{
    /// <summary>
    /// Loads the upcoming matches of the club given by the "ClubId" view param and hands them to
    /// the widget; answers for other clubs are ignored.
    /// </summary>
    [Mediates(typeof(MatchesUpcomingWidget))]
    public class MatchesUpcomingWidgetMediator : Mediator
    {
        [Inject]
        public MatchesUpcomingChangedSignal MatchesUpcomingChangedSignal { get; set; }

        [Inject]
        public MatchesUpcomingRequestSignal MatchesUpcomingRequestSignal { get; set; }

        [Inject]
        public MatchesUpcomingWidget View { get; set; }

        public override void OnRegister()
        {
            View.ViewParamsChangedSignal.AddListener(OnViewParamsChanged);
            MatchesUpcomingChangedSignal.AddListener(OnUpcomingMatchesReceived);

            if (View.IsShown)
            {
                OnViewParamsChanged();
            }
        }

        public override void OnRemove()
        {
            View.ViewParamsChangedSignal.RemoveListener(OnViewParamsChanged);
            MatchesUpcomingChangedSignal.RemoveListener(OnUpcomingMatchesReceived);
        }

        private void OnViewParamsChanged()
        {
            if (View.ViewParams == null || !View.ViewParams.ContainsKey("ClubId"))
            {
                Debug.LogError("ClubId param is missing.");
                return;
            }

            MatchesUpcomingRequestSignal.Dispatch(new MatchesUpcomingRequestVo((string) View.ViewParams["ClubId"]));
        }

        private void OnUpcomingMatchesReceived(MatchesUpcomingChangedVo vo)
        {
            // The signal also carries the answers asked for by other views and clubs.
            if (vo == null || vo.Aggregate == null || View.ViewParams == null || (string) View.ViewParams["ClubId"] != vo.ClubId)
            {
                return;
            }

            View.UpdateMatches(((MatchesUpcomingAggregate) vo.Aggregate).Matches);
        }
    }
}
