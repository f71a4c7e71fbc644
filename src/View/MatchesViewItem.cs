/*
 * One row of the match list. SetMatch stores the match and fills the date, type icon, opponent,
 * home/away icon and a status column, judged against the viewing club's id. The status column has
 * three cases. A running match shows a green live-ticker icon and no score. A played match or a
 * bye shows the score or a dash. An upcoming match shows a lineup icon that turns green once a
 * formation is made. Clicking the row dispatches the match id through OnClicked.
 */
using ELVABEX.MVCS.Controller;
using ELVABEX.MVCS.Model;
using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace ELVABEX.MVCS.View
{
    public class MatchesViewItem : ViewWidget, IPointerClickHandler
    {
        [SerializeField]
        private Image _imgBg;

        [SerializeField]
        private Image _imgHomeAway;

        [SerializeField]
        private Image _imgLineup;

        [SerializeField]
        private Image _imgType;

        /// <summary>
        /// Set by SetMatch. A click before any SetMatch call would read a null match.
        /// </summary>
        private IMatchEntity _match;

        [SerializeField]
        private Text _txtDate;

        [SerializeField]
        private Text _txtGoals;

        [SerializeField]
        private Text _txtOpponent;

        public Signal<string> OnClicked = new Signal<string>();

        [Inject]
        public IAssetManager AssetManager { get; set; }

        [Inject]
        public GameConversion GameConversion { get; set; }

        [Inject]
        public GameTime Gametime { get; set; }

        [Inject]
        public GameLoca Loca { get; set; }

        public void OnPointerClick(PointerEventData eventData)
        {
            OnClicked.Dispatch(_match.Id);
        }

        public IMatchEntity GetMatch()
        {
            return _match;
        }

        public void SetBgColor(Color bgColor)
        {
            _imgBg.color = bgColor;
        }

        public void SetMatch(IMatchEntity match, string clubId)
        {
            _match = match;
            _txtDate.text = GameConversion.StampToDayMonth(_match.KickoffStamp);
            _txtDate.color = ViewGlobals.ColorGrey;

            // The youth check comes before MatchType, so youth matches always get the youth icon.
            // Match types not listed in the switch keep whatever sprite the image already had.
            if (match is YouthmatchEntity)
                _imgType.sprite = AssetManager.GetSprite("ab_youth");
            else
                switch (_match.MatchType)
                {
                    case MatchType.League:
                    case MatchType.Relegation:
                        _imgType.sprite = AssetManager.GetSprite("ab_league");
                        break;
                    case MatchType.Friendly:
                        _imgType.sprite = AssetManager.GetSprite("ab_friendly");
                        break;
                    case MatchType.Cup:
                        _imgType.sprite = AssetManager.GetSprite("ab_cup");
                        break;
                    case MatchType.Training:
                        _imgType.sprite = AssetManager.GetSprite("ab_training");
                        break;
                    case MatchType.Masters:
                        _imgType.sprite = AssetManager.GetSprite("ab_int_masters");
                        break;
                    case MatchType.UnitedFriendly:
                    case MatchType.United1On1:
                    case MatchType.United1On1Adhoc:
                    case MatchType.United1On1Tutorial:
                        _imgType.sprite = AssetManager.GetSprite("ab_1on1");
                        break;
                    case MatchType.UnitedTournament:
                    case MatchType.UnitedLeague:
                    case MatchType.UnitedCup:
                    case MatchType.UnitedSpecial:
                        _imgType.sprite = AssetManager.GetSprite("ab_ladder");
                        break;
                }
            _imgType.color = ViewGlobals.ColorGrey;

            // The opponent is the other club, and an empty name shows the bye label. If clubId
            // matches neither club, the text is left unchanged.
            if (_match.Club1Id == clubId)
                _txtOpponent.text = string.IsNullOrEmpty(_match.Club2Name) ? Loca.GetText("label_bye") : _match.Club2Name;
            else if (_match.Club2Id == clubId)
                _txtOpponent.text = string.IsNullOrEmpty(_match.Club1Name) ? Loca.GetText("label_bye") : _match.Club1Name;
            _txtOpponent.color = ViewGlobals.ColorGrey;


            // Any case where clubId is not Club1 shows the away icon, including when it matches
            // neither club.
            if (match.Club1Id == clubId)
            {
                _imgHomeAway.sprite = AssetManager.GetSprite("menu_icon_home");
                _imgHomeAway.color = ViewGlobals.ColorGrey;
            }
            else
            {
                _imgHomeAway.sprite = AssetManager.GetSprite("match_away");
                _imgHomeAway.color = ViewGlobals.ColorGrey;
            }

            // The running check comes first, so a running match never shows a score even if it is
            // also marked as played.
            if (_match.IsRunning(Gametime))
            {
                _imgLineup.sprite = AssetManager.GetSprite("ab_live_ticker");
                _imgLineup.color = ViewGlobals.ColorGreen;
                _txtGoals.enabled = false;
                _imgType.color = ViewGlobals.ColorGreen;
                _imgHomeAway.color = ViewGlobals.ColorGreen;
                _txtOpponent.color = ViewGlobals.ColorGreen;
                _imgType.color = ViewGlobals.ColorGreen;
                _txtDate.color = ViewGlobals.ColorGreen; ;
            }
            else if (_match.IsPlayed || _match.IsBye)
            {
                _imgLineup.enabled = false;
                // Goals1:Goals2, so a 2 and a 1 show "2:1". Club 1's goals always come first,
                // whichever side the viewing club played.
                _txtGoals.text = _match.IsBye ? "-" : string.Format("{0}:{1}", _match.Result.Goals1, _match.Result.Goals2);
                _txtGoals.color = ViewGlobals.ColorGrey;
                _txtGoals.enabled = true;
            }
            else
            {
                _imgLineup.sprite = AssetManager.GetSprite("ab_lineup");
                _imgLineup.color = ViewGlobals.ColorGrey;
                // Grey by default and green once this club has made its formation for the match.
                if (match.IsFormationMade(clubId))
                {
                    _imgLineup.color = ViewGlobals.ColorGreen;
                }
                _txtGoals.enabled = false;
            }
        }
    }
}
