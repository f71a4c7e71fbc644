/*
 * Match report screen holding the overview slide, two formation sheets, the info and stats sheets,
 * a tab bar and a result label, exposed to its mediator through read-only properties. Liveticker
 * button clicks are turned into the OnOpenLiveticker signal. The click listener is added in Start
 * and removed in OnDestroy. Reset returns to the first tab and clears the overview, info and stats
 * sheets. The two formation sheets are not cleared here.
 */
using ELVABEX.Components;
using ELVABEX.MVCS.Model;
using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace ELVABEX.MVCS.View
{
    public class MatchReportView : ScreenView
    {
        /// <summary>
        /// Dispatched with no arguments whenever the liveticker button is clicked; the mediator
        /// listens for it.
        /// </summary>
        public Signal OnOpenLiveticker = new Signal();

        [UnityEngine.Serialization.FormerlySerializedAs("MatchOverview")] [SerializeField]
        private MatchUpcomingSlide _matchOverview;
        [SerializeField]
        private MatchReportFormationSheet _formationAwaySheet;
        [SerializeField]
        private MatchReportFormationSheet _formationHomeSheet;
        [SerializeField]
        [FormerlySerializedAs("MatchReportInfoSheet")]
        private MatchReportInfoSheet _matchReportInfoSheet;
        [SerializeField]
        [FormerlySerializedAs("MatchReportStatsSheet")]
        private MatchReportStatsSheet _matchReportStatsSheet;
        [SerializeField]
        [FormerlySerializedAs("TabSheetButtonBar")]
        private TabSheetButtonBar _tabSheetButtonBar;
        [SerializeField]
        private Text _txtResultType;
        [SerializeField]
        private Button _btnLiveticker;

        public Button BtnLiveticker { get { return _btnLiveticker; } }

        public MatchReportFormationSheet FormationAwaySheet { get { return _formationAwaySheet; } }

        public MatchReportFormationSheet FormationHomeSheet { get { return _formationHomeSheet; } }

        [Inject]
        public GameLoca Loca { get; set; }

        public MatchUpcomingSlide MatchOverview { get { return _matchOverview; } }

        public MatchReportInfoSheet ReportInfoSheet { get { return _matchReportInfoSheet; } }

        public MatchReportStatsSheet ReportStatsSheet { get { return _matchReportStatsSheet; } }

        protected override void Start()
        {
            base.Start();

            BtnLiveticker.onClick.AddListener(OnLivetickerClicked);
        }
        protected override void OnDestroy()
        {
            BtnLiveticker.onClick.RemoveListener(OnLivetickerClicked);
            base.OnDestroy();
        }

        private void OnLivetickerClicked()
        {
            OnOpenLiveticker.Dispatch();
        }

        public void SetResultType(string resultType)
        {
            // "overtime" inside the result type is replaced with "extension" before it is appended
            // to the key prefix, so "overtime" looks up "label_gameoverextension".
            _txtResultType.text = Loca.GetText("label_gameover" + resultType.Replace("overtime", "extension"));
        }

        public void Reset()
        {
            // Index 0 selects the first tab, so every freshly loaded report opens on the same
            // sheet.
            _tabSheetButtonBar.SelectButtonAt(0);

            MatchOverview.Reset();
            ReportInfoSheet.Reset();
            ReportStatsSheet.Reset();
        }
    }
}
