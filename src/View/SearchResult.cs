using ELVABEX.MVCS.Model;
using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace ELVABEX.MVCS.View
{
    /// <summary>
    /// One row of the search results: club name, manager, league and strength. Clicking reports
    /// the row's result.
    /// </summary>
    public class SearchResult : ViewWidget, IPointerClickHandler
    {
        public Signal<SearchResultEntity> OnClicked = new Signal<SearchResultEntity>();

        [SerializeField]
        private Image _imgBg;

        [SerializeField]
        private Text _txtClubName;

        [SerializeField]
        private Text _txtManager;

        [SerializeField]
        private Text _txtLeague;

        [SerializeField]
        private Text _txtStrength;

        private SearchResultEntity _result;

        public void OnPointerClick(PointerEventData eventData)
        {
            OnClicked.Dispatch(_result);
        }

        /// <summary>
        /// Shows the result; even rows get the light background, odd rows the white one.
        /// </summary>
        public void SetData(SearchResultEntity result, bool isEvenRow)
        {
            _result = result;

            _imgBg.color = isEvenRow ? ViewGlobals.ColorGreyLight : ViewGlobals.ColorWhite;
            _txtClubName.text = result.ClubName;
            _txtManager.text = result.AccountAlias;
            // A club without a league (position -1) shows no league line.
            _txtLeague.text = result.LeaguePosition > 0 ? string.Format("{0}. {1}", result.LeaguePosition, result.LeagueName) : string.Empty;
            _txtStrength.text = result.Strength11.ToString();
        }
    }
}
