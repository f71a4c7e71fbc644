/*
 * Connects LeagueView to the data layer. When the view params change, or when the league entity of
 * the viewed club changes, it hides the list, listens once for a league aggregate response and
 * requests the league for the clubId in the view params. A response either fills the view, using
 * the layer config from the stored game config, or shows the no-league text. Clicking a club other
 * than the one viewed opens ProfileView.
 */
using ELVABEX.MVCS.Controller;
using ELVABEX.MVCS.Model;
using strange.extensions.context.api;
using strange.extensions.mediation.impl;
using System;
using UnityEngine;

namespace ELVABEX.MVCS.View
{
    [Mediates(typeof(LeagueView))]
    public class LeagueViewMediator : Mediator
    {
        [Inject]
        public ChangeViewSignal ChangeViewSignal { get; set; }

        [Inject]
        public IDataStorage DataStorage { get; set; }

        [Inject]
        public LeagueAggregateRequestSignal LeagueAggregateRequestSignal { get; set; }

        [Inject]
        public LeagueAggregateResponseSignal LeagueAggregateResponseSignal { get; set; }

        [Inject]
        public LeagueEntityChangedSignal LeagueChangedSignal { get; set; }

        [Inject]
        public LeagueView View { get; set; }

        public override void OnRegister()
        {
            View.ViewParamsChangedSignal.AddListener(OnViewParamsChanged);
            View.OnTeamClicked.AddListener(OnTeamClicked);
            LeagueChangedSignal.AddListener(OnLeagueChanged);

            // If the view is already shown at registration, its params are already set, so the
            // league is loaded right away instead of waiting for a change signal.
            if (View.IsShown)
            {
                OnViewParamsChanged();
            }
        }

        public override void OnRemove()
        {
            View.ViewParamsChangedSignal.RemoveListener(OnViewParamsChanged);
            View.OnTeamClicked.RemoveListener(OnTeamClicked);
            LeagueChangedSignal.RemoveListener(OnLeagueChanged);
            // The response listener is also removed here, because a request may still be pending
            // when the mediator goes away.
            LeagueAggregateResponseSignal.RemoveListener(OnLeagueAggregateReceived);
        }

        void OnLeagueChanged(LeagueEntityVo vo)
        {
            // League changes for any club other than the one this view shows are ignored.
            if (vo.League.ClubId != (string)View.ViewParams["clubId"])
            {
                return;
            }

            View.HideList();
            LeagueAggregateResponseSignal.AddListener(OnLeagueAggregateReceived);
            LeagueAggregateRequestSignal.Dispatch(new LeagueAggregateRequestVo(vo.League.ClubId));
        }

        void OnViewParamsChanged()
        {
            View.HideList();
            LeagueAggregateResponseSignal.AddListener(OnLeagueAggregateReceived);
            LeagueAggregateRequestSignal.Dispatch(new LeagueAggregateRequestVo((string)View.ViewParams["clubId"]));
        }

        void OnLeagueAggregateReceived(LeagueAggregateVo vo)
        {
            // The listener is detached on the first response, so each request is answered by
            // exactly one callback. The response's club is not checked against the view params.
            LeagueAggregateResponseSignal.RemoveListener(OnLeagueAggregateReceived);

            // A null LeagueItems means the club has no league. The list stays hidden from the
            // earlier HideList, and only the message is shown.
            if (vo.LeagueItems != null)
            {
                // The aggregate's Layer indexes into the configured layers to get the band sizes
                // used for the markers.
                View.UpdateLeagueAggregate(vo.LeagueItems, DataStorage.Get<ConfigGameEntity>().LayerConfig[vo.LeagueItems.Layer]);
                View.ShowList();
                View.TxtNoLeague.enabled = false;
            }
            else
            {
                View.TxtNoLeague.enabled = true;
            }
        }

        void OnTeamClicked(string clubId)
        {
            // Clicking the club that is already shown does nothing.
            if (clubId == (string)View.ViewParams["clubId"])
            {
                return;
            }

            var profilViewParams = new ViewParams(GetType());
            // The profile params use the key "ClubId", unlike the "clubId" key this view reads.
            profilViewParams.Add("ClubId", clubId);
            var vo = new ChangeViewVo(typeof(ProfileView), profilViewParams, clubId, false);
            ChangeViewSignal.Dispatch(vo);
        }

        /// <summary>
        /// Builds the params this view expects, with the lowercase "clubId" key that
        /// OnViewParamsChanged and OnLeagueChanged read.
        /// </summary>
        public static ViewParams CreateViewParams(System.Type callingType, string clubId)
        {
            var viewParams = new ViewParams(callingType);
            viewParams.Add("clubId", clubId);
            return viewParams;
        }
    }
}
