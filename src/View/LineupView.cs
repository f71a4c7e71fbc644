/*
 * Shows the lineup screen for one upcoming match. BuildView fills the playing field, the match
 * slide, effort, offensiveness, rounded team strength and the formation label, and starts the
 * countdown to the lineup deadline; UpdateTeam only re-places players and Clear blanks the texts
 * and field. Init stores the game clock and enables the change button only while the deadline is
 * still ahead. Show restarts the countdown only if a "match" view parameter is present and Init
 * has already run, and Hide stops it. Clicking the change button just dispatches OnChangeClicked.
 */
using System;
using ELVABEX.MVCS.Controller;
using ELVABEX.MVCS.Model;
using ELVABEX.Tools;
using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.UI;

namespace ELVABEX.MVCS.View
{
    public class LineupView : ScreenView
    {
        [Inject]
        public IAssetManager AssetManager { get; set; }
        [Inject]
        public GameLoca GameLoca { get; set; }

        [SerializeField]
        private Button _btnChange;

        [SerializeField]
        private CardSlot _cardSlot;

        /// <summary>
        /// Set only by Init; Show checks it for null and skips restarting the timer until Init has
        /// run.
        /// </summary>
        private GameTime _gametime;

        [SerializeField]
        private Image _imgMatchType;

        [SerializeField]
        private Image _imgOffensiveness;

        [SerializeField]
        private LineupDeadline _lineupDeadline;

        [SerializeField]
        private MatchUpcomingSlide _matchUpcomingSlide;

        [SerializeField]
        private PlayingFieldWidget _playingFieldWidget;

        [SerializeField]
        private Text _txtEngagement;

        [SerializeField]
        private Text _txtFormationLabel;

        [SerializeField]
        private Text _txtOffensiveness;

        [SerializeField]
        private Text _txtStrength;

        [SerializeField]
        private Text _txtType;

        /// <summary>
        /// Dispatched with no data when the change button is clicked; listeners decide what happens
        /// next.
        /// </summary>
        public Signal OnChangeClicked = new Signal();

        public CardSlot CardSlot
        {
            get
            {
                return _cardSlot;
            }
        }

        protected override void Start()
        {
            base.Start();

            _btnChange.onClick.AddListener(OnChangeButtonClicked);
        }

        protected override void OnDestroy()
        {
            _btnChange.onClick.RemoveListener(OnChangeButtonClicked);

            base.OnDestroy();
        }

        /// <summary>
        /// Runs base.Show first so ViewParams reflects the parameters just passed before they are
        /// read.
        /// </summary>
        public override void Show(ViewParams viewParams = null)
        {
            base.Show(viewParams);

            // Without a "match" entry, or with an entry that is not a MatchEntity (the as cast
            // gives null), no timer is started here.
            if (ViewParams.ContainsKey("match"))
            {
                MatchEntity match = ViewParams["match"] as MatchEntity;

                if (match != null &&
                    _gametime != null)
                {
                    // Same deadline formula as Init and BuildView: kickoff shifted by the game's
                    // UTC offset in seconds, minus the formation deadline span; e.g. a 20:00
                    // kickoff with a 30-minute span and zero offset gives 19:30.
                    DateTime utcNow = match.KickoffStamp.AddSeconds(GameTime.GetUtcOffset()) - match.FormationDeadlineSpan;

                    _lineupDeadline.StartTimer(utcNow);
                }
            }
        }
        
        /// <summary>
        /// The timer is stopped before base.Hide so the countdown does not keep running while
        /// hidden.
        /// </summary>
        public override void Hide()
        {
            _lineupDeadline.StopTimer();

            base.Hide();
        }
        
        /// <summary>
        /// Must run before Show if Show is expected to restart the deadline timer, because it
        /// stores the game clock.
        /// </summary>
        public void Init(MatchEntity match, GameTime gametime)
        {
            _gametime = gametime;

            DateTime submitDeadline = match.KickoffStamp.AddSeconds(GameTime.GetUtcOffset()) - match.FormationDeadlineSpan;

            TimeSpan utcDelta = submitDeadline.Subtract(gametime.GetTime(true));

            // The seconds are truncated to an int, so 0.9 seconds left counts as 0 and disables
            // the button, as does any past deadline.
            _btnChange.interactable = ((int)utcDelta.TotalSeconds > 0);
        }



        /// <summary>
        /// Empties the card slot through InitCardSlot and hides players; the match type icon,
        /// offensiveness icon and deadline timer are left as they were.
        /// </summary>
        public void Clear()
        {
            InitCardSlot(null);

            _playingFieldWidget.HidePlayers();

            _txtStrength.text = string.Empty;
            _txtEngagement.text = string.Empty;
            _txtOffensiveness.text = string.Empty;

            _txtFormationLabel.text = string.Empty;
            _txtType.text = string.Empty;
        }

        private void SetStrength(FormationEntity formation, TeamAggregate players, FormationTypeEntity formationType)
        {
            float strength = FormationUtils.CalcTeamMatchStrength(formation, players, formationType);

            // Rounds to one decimal place: 73.46 becomes 734.6, rounds to 735, and divides back to
            // 73.5.
            strength = Mathf.Round(strength * 10) / 10;

            // float.ToString uses the current culture, so the decimal separator can differ between
            // locales.
            _txtStrength.text = strength.ToString();
        }

        /// <summary>
        /// Only the exact values 1, 25, 50, 75 and 100 pick their own label.
        /// </summary>
        private void SetEngagement(int engagement)
        {
            if (engagement == 1)
            {
                _txtEngagement.text = GameLoca.GetText("label_effortmin");
            }
            else if (engagement == 25)
            {
                _txtEngagement.text = GameLoca.GetText("label_effortlow");
            }
            else if (engagement == 50)
            {
                _txtEngagement.text = GameLoca.GetText("label_effortnormal");
            }
            else if (engagement == 75)
            {
                _txtEngagement.text = GameLoca.GetText("label_efforthigh");
            }
            else if (engagement == 100)
            {
                _txtEngagement.text = GameLoca.GetText("label_effortmax");
            }
            else
            {
                // Any other value, e.g. 60 or 0, falls back to the normal effort label.
                _txtEngagement.text = GameLoca.GetText("label_effortnormal");
            }
        }

        /// <summary>
        /// Negative values mean defensive: the sign is dropped for display and the defense icon is
        /// shown; 0 also counts as defensive.
        /// </summary>
        private void SetOffensiveness(int offensiveness)
        {
            if (offensiveness <= 0)
            {
                // E.g. -30 is shown as "30" with the defense icon, while 30 is shown as "30" with
                // the offense icon.
                int defensiveness = offensiveness * -1;
                
                _txtOffensiveness.text = defensiveness.ToString();

                _imgOffensiveness.sprite = AssetManager.GetSprite("line_up_style_defense");
            }
            else
            {
                _txtOffensiveness.text = offensiveness.ToString();

                _imgOffensiveness.sprite = AssetManager.GetSprite("line_up_style_offense");
            }
        }

        /// <summary>
        /// The individual flag takes priority, so matchType is ignored when it is true.
        /// </summary>
        public void SetPresetType(bool isIndividual, MatchType matchType)
        {
            if (isIndividual == true)
            {
                _imgMatchType.sprite = AssetManager.GetSprite("general");

                _txtType.text = GameLoca.GetText("label_individual");
            }
            else
            {
                switch (matchType)
                {
                    case MatchType.League:
                    case MatchType.UnitedCup:
                    case MatchType.UnitedLeague:
                    case MatchType.United1On1:
                    case MatchType.United1On1Adhoc:
                    case MatchType.UnitedSpecial:
                        _imgMatchType.sprite = AssetManager.GetSprite("ab_league");

                        _txtType.text = GameLoca.GetText("label_league_ultrashort");
                        break;
                    case MatchType.Friendly:
                    case MatchType.Training:
                    case MatchType.UnitedFriendly:
                    case MatchType.United1On1Tutorial:
                        _imgMatchType.sprite = AssetManager.GetSprite("ab_friendly");

                        _txtType.text = GameLoca.GetText("label_friendly_ultrashort");
                        break;
                    case MatchType.Cup:
                    case MatchType.Relegation:
                        _imgMatchType.sprite = AssetManager.GetSprite("ab_cup");

                        _txtType.text = GameLoca.GetText("label_cup_ultrashort");
                        break;
                    case MatchType.Masters:
                        _imgMatchType.sprite = AssetManager.GetSprite("ab_int_masters");

                        _txtType.text = GameLoca.GetText("label_international_masters_ultrashort");
                        break;
                    // Match types not listed above get the league icon and label.
                    default:
                        _imgMatchType.sprite = AssetManager.GetSprite("ab_league");

                        _txtType.text = GameLoca.GetText("label_league_ultrashort");
                        break;
                }
            }
        }

        private void SetFormationLabel(FormationTypeEntity formationType)
        {
            _txtFormationLabel.text = formationType.Label;
        }

        /// <summary>
        /// Besides setting the card, which is null when called from Clear, it turns the loading
        /// state off and makes the slot interactable again.
        /// </summary>
        public void InitCardSlot(CardEntity card = null)
        {
            _cardSlot.SetCard(card);
            _cardSlot.ShowLoading(false);
            _cardSlot.SetInteractable(true);
        }

        /// <summary>
        /// All four arguments are dereferenced without null checks, so each must be set.
        /// </summary>
        public void BuildView(MatchEntity match, FormationEntity formation, TeamAggregate players, FormationTypeEntity formationType)
        {
            // Makes the view fully visible through the inherited canvas group before its contents
            // are filled in.
            CanvasGroup.alpha = 1;

            // Players are shown before SetupPlayers places them; SetupPlayers then positions them
            // for this formation and match type.
            _playingFieldWidget.ShowPlayers();
            _playingFieldWidget.SetupPlayers(formation, players, match.MatchType);
            _playingFieldWidget.ChangeFormationType(formationType);

            _matchUpcomingSlide.SetData(match, true);

            SetEngagement(formation.Engagement);
            SetOffensiveness(formation.Offensiveness);
            SetStrength(formation, players, formationType);

            SetFormationLabel(formationType);

            // Unlike Show, this starts the countdown without needing Init, since it does not check
            // the stored game clock.
            DateTime submitDeadline = match.KickoffStamp.AddSeconds(GameTime.GetUtcOffset()) - match.FormationDeadlineSpan;

            _lineupDeadline.StartTimer(submitDeadline);
        }

        private void OnChangeButtonClicked()
        {
            OnChangeClicked.Dispatch();
        }

        /// <summary>
        /// Only moves players on the field; strength, effort, offensiveness and the formation label
        /// keep their last values until BuildView runs again.
        /// </summary>
        public void UpdateTeam(FormationEntity formation, TeamAggregate players, MatchType matchType)
        {
            _playingFieldWidget.SetupPlayers(formation, players, matchType);
        }
    }
}
