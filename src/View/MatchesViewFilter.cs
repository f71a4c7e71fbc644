/*
 * Edits a match-list filter object and broadcasts it. InitData has to run first: it stores the
 * filter, fills the season dropdown and sets the six toggles from it. After that, any toggle
 * change copies all six toggle states into that same object. A dropdown change sets its selected
 * season. Both then dispatch the object through OnFilterSet. Start adds the listeners and
 * OnDestroy removes them.
 */
using ELVABEX.MVCS.Model;
using strange.extensions.signal.impl;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace ELVABEX.MVCS.View
{
    public class MatchesViewFilter : ViewWidget
    {
        [SerializeField]
        private Dropdown _dropdownSeason;

        /// <summary>
        /// The one instance passed to InitData, changed in place and dispatched on each change. It
        /// is null until InitData runs, so that call has to come before any user input.
        /// </summary>
        private MatchlistFilterVo _filterVo;

        [SerializeField]
        private Toggle _tglCupFilter;

        [SerializeField]
        private Toggle _tglFriendliesFilter;

        [SerializeField]
        private Toggle _tglIntMastersFilter;

        [SerializeField]
        private Toggle _tglLeagueFilter;

        [SerializeField]
        private Toggle _tglOneonOneFilter;

        [SerializeField]
        private Toggle _tglYouthFilter;

        public Signal<MatchlistFilterVo> OnFilterSet = new Signal<MatchlistFilterVo>();

        [Inject]
        public GameLoca Loca { get; set; }

        #region abstract_view_participation

        /// <summary>
        /// The state argument is ignored. Reading all six toggles lets one handler serve every
        /// toggle.
        /// </summary>
        public void OnFilterChange(bool state)
        {
            _filterVo.CupFilter = _tglCupFilter.isOn;
            _filterVo.LeagueFilter = _tglLeagueFilter.isOn;
            _filterVo.FriendliesFilter = _tglFriendliesFilter.isOn;
            _filterVo.IntMastersFilter = _tglIntMastersFilter.isOn;
            _filterVo.OneonOneFilter = _tglOneonOneFilter.isOn;
            _filterVo.Youthfilter = _tglYouthFilter.isOn;
            OnFilterSet.Dispatch(_filterVo);
        }

        public void OnDropDownChanged(int index, string value)
        {
            // The dropdown index starts at 0 and seasons start at 1, so index 0 selects season 1.
            _filterVo.SelectedSeason = index + 1;
            OnFilterSet.Dispatch(_filterVo);
        }

        protected override void Start()
        {
            base.Start();
            _tglLeagueFilter.onValueChanged.AddListener(OnFilterChange);
            _tglIntMastersFilter.onValueChanged.AddListener(OnFilterChange);
            _tglCupFilter.onValueChanged.AddListener(OnFilterChange);
            _tglFriendliesFilter.onValueChanged.AddListener(OnFilterChange);
            _tglOneonOneFilter.onValueChanged.AddListener(OnFilterChange);
            _tglYouthFilter.onValueChanged.AddListener(OnFilterChange);
            _dropdownSeason.OnChanged.AddListener(OnDropDownChanged);
        }

        protected override void OnDestroy()
        {
            _tglLeagueFilter.onValueChanged.RemoveListener(OnFilterChange);
            _tglIntMastersFilter.onValueChanged.RemoveListener(OnFilterChange);
            _tglCupFilter.onValueChanged.RemoveListener(OnFilterChange);
            _tglFriendliesFilter.onValueChanged.RemoveListener(OnFilterChange);
            _tglOneonOneFilter.onValueChanged.RemoveListener(OnFilterChange);
            _tglYouthFilter.onValueChanged.RemoveListener(OnFilterChange);
            _dropdownSeason.OnChanged.RemoveListener(OnDropDownChanged);

            base.OnDestroy();
        }
        #endregion

        private void FillSeasonDropdown(MatchlistFilterVo filter)
        {
            // Numbering restarts at 1 whenever the year label changes. Years A, A, B give season
            // numbers 1, 2, 1.
            var curSeasonNr = 1;
            var lastYear = string.Empty;

            // Walks seasons 1 to ActSeason inclusive. Seasons must hold every one of those keys,
            // or the dictionary indexer throws.
            for (var n = 1; n <= filter.ActSeason; n++)
            {
                var year = filter.Seasons[n];

                if (lastYear != year)
                {
                    lastYear = year;
                    curSeasonNr = 1;
                }
                var season = Loca.GetText("label_season_number", new Dictionary<string, object>
                {
                    {"0", curSeasonNr},
                    {"year", year}
                });
                // The selected season gets an extra suffix and also becomes the dropdown's shown
                // text.
                if (n == filter.SelectedSeason)
                {
                    season = season + " (" + Loca.GetText("label_filter_saison") + ")";
                    _dropdownSeason.AddToList(season);
                    _dropdownSeason.SetSelectedText(season);
                }
                else
                    _dropdownSeason.AddToList(season);
                curSeasonNr = curSeasonNr + 1;
            }
        }

        public void InitData(MatchlistFilterVo filter)
        {
            _filterVo = filter;
            FillSeasonDropdown(filter);
            var cup = filter.CupFilter;
            var league = filter.LeagueFilter;
            var friendlies = filter.FriendliesFilter;
            var intMasters = filter.IntMastersFilter;
            var oneOnOne = filter.OneonOneFilter;
            var youth = filter.Youthfilter;
            // If Start has already added the listeners, setting isOn to a different value fires
            // OnFilterChange, which dispatches the filter.
            _tglCupFilter.isOn = cup;
            _tglLeagueFilter.isOn = league;
            _tglFriendliesFilter.isOn = friendlies;
            _tglIntMastersFilter.isOn = intMasters;
            _tglOneonOneFilter.isOn = oneOnOne;
            _tglYouthFilter.isOn = youth;
        }
    }
}
