/*
 * Displays a single league table row: position, club name, goals as GoalsShot:GoalsGet, points, a
 * tendency arrow and a background colour chosen by position band. UpdateItem stores the entity it
 * is given, and a later pointer click dispatches that entity's ClubId through OnClicked, which
 * LeagueView relays. Sprites come from the injected asset manager, and the colours come from
 * ViewGlobals.
 */
using ELVABEX.MVCS.Controller;
using ELVABEX.MVCS.Model;
using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace ELVABEX.MVCS.View
{
    public class LeagueViewItem : ViewWidget, IPointerClickHandler
    {
        [FormerlySerializedAs("ImgBg")]
        [SerializeField]
        Image _imgBg;

        [FormerlySerializedAs("ImgTendency")]
        [SerializeField]
        Image _imgTendency;

        LeagueEntity _league;

        [FormerlySerializedAs("TxtClub")]
        [SerializeField]
        Text _txtClub;

        [FormerlySerializedAs("TxtGoals")]
        [SerializeField]
        Text _txtGoals;

        [FormerlySerializedAs("TxtPoints")]
        [SerializeField]
        Text _txtPoints;

        [FormerlySerializedAs("TxtPos")]
        [SerializeField]
        Text _txtPos;

        public Signal<string> OnClicked = new Signal<string>();

        [Inject]
        public IAssetManager AssetManager { get; set; }

        public void OnPointerClick(PointerEventData eventData)
        {
            // Sends the club id of the entity stored by the most recent UpdateItem.
            OnClicked.Dispatch(_league.ClubId);
        }

        public void UpdateItem(LeagueEntity league, int winners, int descenders)
        {
            _league = league;

            _txtPos.text = _league.Position.ToString();
            _txtClub.text = _league.ClubName;
            _txtGoals.text = string.Format("{0}:{1}", _league.GoalsShot, _league.GoalsGet);
            _txtPoints.text = _league.Points.ToString();

            // This is the 1-based position of the first descender. With 18 slots and 2 descenders
            // it is 17, so positions 17 and 18 get the descender background. With 0 descenders it
            // is 19, and no position reaches it.
            var rightEdgeDescenders = LivetableAggregate.ClubsPerLeague - descenders + 1;
            // Tendency 1 shows up and -1 shows down, while any other value shows stay. The tint is
            // the same in every case.
            switch (_league.Tendency)
            {
                case 1:
                    _imgTendency.sprite = AssetManager.GetSprite("league_tendency_up");
                    _imgTendency.color = ViewGlobals.ColorGreyDark;
                    break;
                case -1:
                    _imgTendency.sprite = AssetManager.GetSprite("league_tendency_down");
                    _imgTendency.color = ViewGlobals.ColorGreyDark;
                    break;
                default:
                    _imgTendency.sprite = AssetManager.GetSprite("league_tendency_stay");
                    _imgTendency.color = ViewGlobals.ColorGreyDark;
                    break;
            }

            // Position 1 is checked first, so it always gets the winner background even if it also
            // falls in the descender band. The other bands alternate shades on even and odd
            // positions.
            if (_league.Position == 1)
            {
                _imgBg.color = ViewGlobals.ColorLeagueWinnerBg;
            }
            else if (_league.Position >= rightEdgeDescenders)
            {
                _imgBg.color = _league.Position % 2 == 0 ? ViewGlobals.ColorLeagueDescendersBgDark : ViewGlobals.ColorLeagueDescendersBg;
            }
            else
            {
                _imgBg.color = _league.Position % 2 == 0 ? ViewGlobals.ColorGreyLight : ViewGlobals.ColorWhite;
            }
        }
    }
}
