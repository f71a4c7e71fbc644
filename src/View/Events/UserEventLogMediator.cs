/*
 * Drives the club's event log screen. When the view is shown, it requests the club's event history
 * for the ClubId in the view parameters. It listens once for the answer and hands the list to the
 * view. Clicking a row opens the event history view for that row's index. Selection changes
 * reported back by the history signal move the highlight and scroll position in this log. The
 * close button returns to the previous view.
 */
using ELVABEX.MVCS.Controller;
using ELVABEX.MVCS.Model;
using strange.extensions.mediation.impl;
using System;
using System.Collections.Generic;

namespace ELVABEX.MVCS.View.Events
{
    [Mediates(typeof(UserEventLogView))]
    public class UserEventLogMediator : Mediator
    {
        [Inject] public IDataStorage DataStorage { get; set; }
        [Inject] public GoToPreviousViewSignal GoToPreviousViewSignal { get; set; }
        [Inject] public UserEventLogView View { get; set; }
        [Inject] public ClubUserEventHistoryAggregateRequestSignal RequestSignal { get; set; }
        [Inject] public ClubUserEventHistoryAggregateResponseSignal ResponseSignal { get; set; }
        [Inject] public ChangeViewSignal ChangeViewSignal { get; set; }
        [Inject] public UserEventHistorySelectionChangedSignal SelectionChangedSignal { get; set; }

        public override void OnRegister()
        {
            View.OnCloseLog.AddListener(OnCloseLogClicked);
            View.OnEventClick.AddListener(OnEventClicked);
            View.ShownSignal.AddListener(OnViewShown);
            SelectionChangedSignal.AddListener(OnSelectionChanged);
            // Views already shown before registration would not raise ShownSignal, so the load is
            // started directly.
            if (View.IsShown)
            {
                OnViewShown();
            }
        }

        public override void OnRemove()
        {
            View.OnCloseLog.RemoveListener(OnCloseLogClicked);
            View.OnEventClick.RemoveListener(OnEventClicked);
            View.ShownSignal.RemoveListener(OnViewShown);
            SelectionChangedSignal.RemoveListener(OnSelectionChanged);
            // Removes a pending response listener if the view goes away before the history
            // arrives.
            ResponseSignal.RemoveListener(OnUserEventsReceived);
        }

        private void OnViewShown()
        {
            // Subscribed before dispatching, and removed again in OnUserEventsReceived, so each
            // showing handles one response.
            ResponseSignal.AddListener(OnUserEventsReceived);
            RequestSignal.Dispatch((string) View.ViewParams["ClubId"]);
        }

        private void OnUserEventsReceived(List<ClubUserEventEntity> userEvents)
        {
            ResponseSignal.RemoveListener(OnUserEventsReceived);
            View.UpdateList(userEvents);
        }

        private void OnEventClicked(int index)
        {
            // Passes this mediator's type, the club id and the clicked index on to the history
            // view's parameters.
            ChangeViewSignal.Dispatch(new ChangeViewVo(typeof(UserEventHistoryView), UserEventHistoryMediator.CreateViewParams(GetType(), (string) View.ViewParams["ClubId"], index)));
        }

        private void OnCloseLogClicked()
        {
            GoToPreviousViewSignal.Dispatch();
        }

        private void OnSelectionChanged(int currentIndex)
        {
            // Keeps this log's highlighted row in step with the event currently selected
            // elsewhere.
            View.SelectRowAt(currentIndex);
        }

        /// <summary>
        /// Builds the parameters this mediator reads; the key "ClubId" must match the lookups in
        /// OnViewShown and OnEventClicked.
        /// </summary>
        public static ViewParams CreateViewParams(Type callingType, string clubId)
        {
            ViewParams viewParams = new ViewParams(callingType);
            viewParams.Add("ClubId", clubId);
            return viewParams;
        }
    }
}
