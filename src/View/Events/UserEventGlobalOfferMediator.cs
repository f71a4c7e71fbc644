/*
 * Connects the global offer panel to the server request and response signals. When the view params
 * hold a user event, the panel is filled with an offer built from that event's Entity. A click on
 * activate subscribes to the response and sends the activation request. The response then
 * unsubscribes and dispatches the panel's OnAction with the event's GoTo and the returned value.
 */
using System;
using ELVABEX.MVCS.Controller;
using ELVABEX.MVCS.Model;
using strange.extensions.mediation.impl;

namespace ELVABEX.MVCS.View.Events
{
    /// <summary>
    /// Fills the global offer panel from the user event in its view params and activates the offer
    /// on the server when the panel asks; the answer's value is passed on with the event's
    /// destination.
    /// </summary>
    [Mediates(typeof(UserEventGlobalOffer))]
    public class UserEventGlobalOfferMediator : Mediator
    {
        /// <summary>
        /// CreateViewParams writes the event under this key and OnViewParamsChanged reads it, so
        /// both depend on it.
        /// </summary>
        private const string UserEventKey = "UserEvent";

        /// <summary>
        /// Null until valid params arrive, and OnActivate ignores clicks while it is null.
        /// </summary>
        private ClubUserEventEntity _userEvent;

        [Inject]
        public ActivateGlobalOfferRequestSignal ActivateGlobalOfferRequestSignal { get; set; }

        [Inject]
        public ActivateGlobalOfferResponseSignal ActivateGlobalOfferResponseSignal { get; set; }

        [Inject]
        public UserEventGlobalOffer View { get; set; }

        public override void OnRegister()
        {
            View.ViewParamsChangedSignal.AddListener(OnViewParamsChanged);
            View.OnActivate.AddListener(OnActivate);

            // A view that is already shown when the mediator registers is filled at once, without
            // waiting for the next params change.
            if (View.IsShown)
            {
                OnViewParamsChanged();
            }
        }

        public override void OnRemove()
        {
            View.ViewParamsChangedSignal.RemoveListener(OnViewParamsChanged);
            View.OnActivate.RemoveListener(OnActivate);
            // Drops a pending response listener if the mediator is removed mid-request.
            ActivateGlobalOfferResponseSignal.RemoveListener(OnActivated);
        }

        private void OnViewParamsChanged()
        {
            // If the params or the key are missing, the previous event and panel content are kept.
            if (View.ViewParams == null || !View.ViewParams.ContainsKey(UserEventKey))
            {
                return;
            }

            _userEvent = (ClubUserEventEntity) View.ViewParams[UserEventKey];
            View.SetData(_userEvent, new GlobalOfferEntity(_userEvent.Entity));
        }

        private void OnActivate()
        {
            if (_userEvent == null)
            {
                return;
            }

            // Listener added before dispatch so a synchronous answer is not missed.
            ActivateGlobalOfferResponseSignal.AddListener(OnActivated);
            ActivateGlobalOfferRequestSignal.Dispatch(new GlobalOfferEntity(_userEvent.Entity));
        }

        private void OnActivated(uint value)
        {
            // Unsubscribed first, so each request yields one OnAction; the next click subscribes
            // again.
            ActivateGlobalOfferResponseSignal.RemoveListener(OnActivated);

            View.OnAction.Dispatch(_userEvent.Data.GoTo, value);
        }

        public static ViewParams CreateViewParams(Type callingType, ClubUserEventEntity userEvent)
        {
            return new ViewParams(callingType) {{UserEventKey, userEvent}};
        }
    }
}
