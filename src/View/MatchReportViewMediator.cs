/*
 * Drives the match report screen. When the view parameters change, it resets the view, reads the
 * match from them, decides whether the liveticker button is shown and requests an aggregated
 * report for that match. The view stays invisible at alpha 0 until a response for the same match
 * arrives. OnMatchReportChanged then fills the result, info, stats and formation sheets, stops
 * listening, and shows the view again if it is on screen. A liveticker click switches to the
 * liveticker view with the match and club id.
 */
using System;
using ELVABEX.MVCS.Controller;
using ELVABEX.MVCS.Model;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace ELVABEX.MVCS.View
{
    [Mediates(typeof(MatchReportView))]
    public class MatchReportViewMediator : Mediator
    {
        [Inject]
        public MatchReportView View { get; set; }

        [Inject]
        public IDataStorage DataStorage { get; set; }

        [Inject]
        public MatchReportAggregateRequestSignal MatchReportRequestSignal { get; set; }

        [Inject]
        public MatchReportAggregateResponseSignal MatchReportResponseSignal { get; set; }

        [Inject]
        public GameTime Time { get; set; }

        [Inject]
        public ChangeViewSignal ChangeViewSignal { get; set; }

        public override void OnRegister()
        {
            View.ViewParamsChangedSignal.AddListener(OnParamsChanged);

            View.OnOpenLiveticker.AddListener(OnLivetickerClicked);

            // If the view is already on screen at registration, the data is loaded at once rather
            // than waiting for a parameter change.
            if (View.IsShown)
            {
                OnParamsChanged();
            }
        }

        public override void OnRemove()
        {
            View.ViewParamsChangedSignal.RemoveListener(OnParamsChanged);

            View.OnOpenLiveticker.RemoveListener(OnLivetickerClicked);

            // Drops a response listener that is still attached because no matching report arrived.
            MatchReportResponseSignal.RemoveListener(OnMatchReportChanged);
        }

        private void OnParamsChanged()
        {
            View.Reset();

            // Without a MatchEntity under "match", the view stays reset and no report is
            // requested.
            if (!View.ViewParams.ContainsKey("match") || !(View.ViewParams["match"] is MatchEntity))
            {
                View.BtnLiveticker.gameObject.SetActive(false);
                return;
            }

            var match = (MatchEntity) View.ViewParams["match"];
            // The button shows only while kickoff is later than now minus LivetickerLifetime
            // seconds. With a lifetime of 3600, any kickoff within the last hour, or still to
            // come, qualifies.
            var threshold = Time.GetTime().Subtract(new TimeSpan(0, 0, DataStorage.Get<ConfigGameEntity>().LivetickerLifetime));
            View.BtnLiveticker.gameObject.SetActive(match.KickoffStamp > threshold);

            View.MatchOverview.ViewParams = View.ViewParams;
            View.MatchOverview.SetData(match, true);
            // Hides the content until the report data has been applied.
            View.CanvasGroup.alpha = 0;


            MatchReportResponseSignal.AddListener(OnMatchReportChanged);

            MatchReportRequestSignal.Dispatch(new MatchReportAggregateRequestVo(match.Id));
        }

        private void OnLivetickerClicked()
        {
            // Reads both "match" and "ClubId" from the current view parameters. The club id goes
            // into the new view's parameters and is also passed again as a string.
            ChangeViewSignal.Dispatch(new ChangeViewVo(typeof (LivetickerView),
                LivetickerMediator.CreateViewParams(GetType(), (IMatchEntity)View.ViewParams["match"], (string)View.ViewParams["ClubId"])
                ,View.ViewParams["ClubId"].ToString()));
        }

        private void OnMatchReportChanged(MatchReportAggregateVo vo)
        {
            // A response with no report, or one for another match, is ignored and the listener
            // stays attached. Only the report for the match on display is applied.
            if (null == vo.MatchReport || vo.MatchReport.Match.Id != ((MatchEntity) View.ViewParams["match"]).Id)
            {
                return;
            }

            MatchReportResponseSignal.RemoveListener(OnMatchReportChanged);

            View.SetResultType(vo.MatchReport.Match.ResultType);
            View.ReportInfoSheet.SetData(vo.MatchReport.GetKeyEvents());
            View.ReportStatsSheet.SetData(vo.MatchReport.Match, vo.MatchReport.GetFormationHome(), vo.MatchReport.GetFormationAway(), DataStorage.Get<AccountEntity>().IsPremium);

            if (vo.MatchReport.GetFormationHome() != null)
            {
                // A card is looked up only when the row part of the card id is above zero.
                // Otherwise the info sheet keeps the placeholder text set by Reset.
                if (Entity.ExtractRowId(vo.MatchReport.GetFormationHome().CardId) > 0)
                {
                    View.ReportInfoSheet.SetCardHome(DataStorage.Get<CardsAggregate>().GetCardById(vo.MatchReport.GetFormationHome().CardId));
                }

                // The final argument is 1 for the home side and 2 for the away side.
                View.FormationHomeSheet.SetData(vo.MatchReport.GetFormationHome(), vo.MatchReport.TeamHome, vo.MatchReport.Match, vo.MatchReport.GetKeyEvents(), 1);
            }

            if (vo.MatchReport.GetFormationAway() != null)
            {
                if (Entity.ExtractRowId(vo.MatchReport.GetFormationAway().CardId) > 0)
                {
                    View.ReportInfoSheet.SetCardAway(DataStorage.Get<CardsAggregate>().GetCardById(vo.MatchReport.GetFormationAway().CardId));
                }
                View.FormationAwaySheet.SetData(vo.MatchReport.GetFormationAway(), vo.MatchReport.TeamAway, vo.MatchReport.Match, vo.MatchReport.GetKeyEvents(), 2);
            }

            // Shows the content only if the view is on screen; otherwise alpha stays at 0.
            if (View.IsShown)
            {
                View.CanvasGroup.alpha = 1;
            }
        }
    }
}
