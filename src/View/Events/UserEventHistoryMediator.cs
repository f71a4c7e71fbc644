using System;
using System.Collections.Generic;
using ELVABEX.MVCS.Controller;
using ELVABEX.MVCS.Model;
using strange.extensions.mediation.impl;

namespace ELVABEX.MVCS.View.Events
{
    /// <summary>
    /// Loads the event history of the club in the "ClubId" view param and opens it at the
    /// "index" param. Paging is reported through UserEventHistorySelectionChangedSignal, so the log
    /// keeps its highlight in step.
    /// </summary>
    [Mediates(typeof(UserEventHistoryView))]
    public class UserEventHistoryMediator : Mediator
    {
        [Inject] public GoToPreviousViewSignal GoToPreviousViewSignal { get; set; }
        [Inject] public ClubUserEventHistoryAggregateRequestSignal RequestSignal { get; set; }
        [Inject] public ClubUserEventHistoryAggregateResponseSignal ResponseSignal { get; set; }
        [Inject] public UserEventHistorySelectionChangedSignal SelectionChangedSignal { get; set; }
        [Inject] public UserEventHistoryView View { get; set; }

        public override void OnRegister()
        {
            View.ViewParamsChangedSignal.AddListener(OnViewParamsChanged);
            View.OnSelectionChanged.AddListener(OnSelectionChanged);
            View.OnClose.AddListener(OnCloseClicked);

            if (View.IsShown)
            {
                OnViewParamsChanged();
            }
        }

        public override void OnRemove()
        {
            View.ViewParamsChangedSignal.RemoveListener(OnViewParamsChanged);
            View.OnSelectionChanged.RemoveListener(OnSelectionChanged);
            View.OnClose.RemoveListener(OnCloseClicked);
            ResponseSignal.RemoveListener(OnUserEventsReceived);
        }

        private void OnViewParamsChanged()
        {
            if (View.ViewParams == null || !View.ViewParams.ContainsKey("ClubId"))
            {
                return;
            }

            // One-shot subscription, removed when the response arrives.
            ResponseSignal.AddListener(OnUserEventsReceived);
            RequestSignal.Dispatch((string) View.ViewParams["ClubId"]);
        }

        private void OnUserEventsReceived(List<ClubUserEventEntity> userEvents)
        {
            ResponseSignal.RemoveListener(OnUserEventsReceived);
            View.SetData(userEvents, Convert.ToInt32(View.ViewParams["index"]));
        }

        private void OnSelectionChanged(int index)
        {
            SelectionChangedSignal.Dispatch(index);
        }

        private void OnCloseClicked()
        {
            GoToPreviousViewSignal.Dispatch();
        }

        /// <summary>
        /// Builds the params that open the history of a club at the event with the given index.
        /// </summary>
        public static ViewParams CreateViewParams(Type callingType, string clubId, int index)
        {
            ViewParams viewParams = new ViewParams(callingType);
            viewParams.Add("ClubId", clubId);
            viewParams.Add("index", index);
            return viewParams;
        }
    }
}
