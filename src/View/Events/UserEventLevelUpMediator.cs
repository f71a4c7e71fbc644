/*
 * Feeds the level-up event view. Each time the view's parameters change, or at registration if the
 * view is already shown, it resets the view and requests the career features. The request uses the
 * number stored under "0" in the event's Loca data. It listens for the response once and passes
 * the features, with the same event, to SetData.
 */
using ELVABEX.MVCS.Controller;
using ELVABEX.MVCS.Model;
using System;
using System.Collections.Generic;
using strange.extensions.mediation.impl;

namespace ELVABEX.MVCS.View.Events
{
    [Mediates(typeof(UserEventLevelUp))]
    public class UserEventLevelUpMediator : Mediator
    {
        [Inject] public UserEventLevelUp View { get; set; }
        [Inject] public CareerFeaturesEntityRequestSignal RequestSignal { get; set; }
        [Inject] public CareerFeaturesEntityResponseSignal ResponseSignal { get; set; }

        public override void OnRegister()
        {
            View.ViewParamsChangedSignal.AddListener(OnViewParamsChanged);
            if (View.IsShown)
            {
                OnViewParamsChanged();
            }
        }

        public override void OnRemove()
        {
            View.ViewParamsChangedSignal.RemoveListener(OnViewParamsChanged);
            // Also removed here, in case the mediator goes away while a request is still waiting
            // for an answer.
            ResponseSignal.RemoveListener(OnResponse);
        }

        private void OnViewParamsChanged()
        {
            View.Reset();
            ClubUserEventEntity eventData = (ClubUserEventEntity)View.ViewParams["userEvent"];
            // Subscribed before dispatching, so a response sent at once during Dispatch is still
            // received.
            ResponseSignal.AddListener(OnResponse);
            RequestSignal.Dispatch(Convert.ToInt32(eventData.Loca["0"]));
        }

        private void OnResponse(List<CareerFeatureEntity> careerFeatures)
        {
            // One-shot listener: removed first so later responses for other requests do not update
            // this view.
            ResponseSignal.RemoveListener(OnResponse);
            View.SetData((ClubUserEventEntity)View.ViewParams["userEvent"], careerFeatures);
        }
    }
}
