/*
 * Options panel for a 1on1 match, in either Season or Direct form, chosen by _optionType. Season
 * uses an opponent-strength dropdown, while Direct has a prepay toggle. The toggles and dropdown
 * write the user's choices into the shared _optionsVo, which is then published whole through
 * OnOptionsSet. The two start buttons publish it with a payment tag. ToogleButtonsAndTexts works
 * out the star and ticket prices from cup mode and prepay, and enables each start button only when
 * the stored resources cover its price. InitData, ToogleCupParams, SetPrices and SetRessources
 * each feed it state and call it again.
 */
using ELVABEX.MVCS.Model;
using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.UI;

namespace ELVABEX.MVCS.View
{
    public class OneOnOneOptions : ViewWidget
    {
        [SerializeField]
        private Dropdown _dropdownOppStrength;

        /// <summary>
        /// Shared options object that toggles, dropdown and cup rules all change. It is null until
        /// InitData or ToogleCupParams sets it, and the toggle and dropdown handlers rely on it
        /// being set.
        /// </summary>
        private OneOneOneOptionsVO _optionsVo;

        [SerializeField]
        private ToggleSwitch _tglHandicap;

        [SerializeField]
        private ToggleSwitch _tglPenalty;

        [SerializeField]
        private ToggleSwitch _tglOvertime;

        [SerializeField]
        private ToggleSwitch _tglPrePay;

        /// <summary>
        /// Decides which of the dropdown or the prepay toggle gets wired in Start and unwired in
        /// OnDestroy.
        /// </summary>
        [SerializeField]
        private OptionType _optionType;

        [SerializeField]
        private Text _txtNumberStars;

        [SerializeField]
        private Text _txtNumberTickets;

        [SerializeField]
        private Image _imgNumberTickets;

        [SerializeField]
        private Text _txtPrePayStars;

        [SerializeField]
        private Image _imgPrePayStars;

        [SerializeField]
        private Button _btnDirectStartMatchStars;

        [SerializeField]
        private Button _btnDirectStartMatchTickets;

        [SerializeField]
        private GameObject _gameObjectDirectStartMatchStars;

        [SerializeField]
        private GameObject _gameObjectDirectStartMatchTickets;

        [SerializeField]
        private Text _txtNotPossible;

        [SerializeField]
        private Text _txtStartMatch;

        /// <summary>
        /// Prices from SetPrices. They are used only while cup mode is on; outside a cup, fixed
        /// prices apply.
        /// </summary>
        private int _intPriceStars;
        private int _intPriceMatchPoints;
        private bool _isCupMatch;

        /// <summary>
        /// Resources from SetRessources, compared with the computed prices to enable the start
        /// buttons.
        /// </summary>
        private int _intAvailableMatchpoints;
        private int _intAvailableStars;

        ///////////////////////////////////////////////////////////////////
        // SIGNALS ////////////////////////////////////////////////////////
        public Signal<OneOneOneOptionsVO> OnOptionsSet = new Signal<OneOneOneOptionsVO>();

        /// <summary>
        /// Sends the current options with "stars" or "ticket", depending on which start button was
        /// pressed.
        /// </summary>
        public Signal<OneOneOneOptionsVO, string> OnButtonClicked = new Signal<OneOneOneOptionsVO, string>();

        [Inject]
        public GameLoca Loca { get; set; }

        /// <summary>
        /// Handicap, penalty and overtime always route to OnOptionChange. After that, Season adds
        /// the dropdown listener and Direct adds the prepay toggle.
        /// </summary>
        protected override void Start()
        {
            base.Start();
            _tglHandicap.onValueChanged.AddListener(OnOptionChange);
            _tglPenalty.onValueChanged.AddListener(OnOptionChange);
            _tglOvertime.onValueChanged.AddListener(OnOptionChange);

            _btnDirectStartMatchStars.onClick.AddListener(OnButtonStarsClicked);
            _btnDirectStartMatchTickets.onClick.AddListener(OnButtonTicketsClicked);

            if (_optionType == OptionType.Season) {
                _dropdownOppStrength.OnChanged.AddListener(OnDropDownChanged);
            } else {
                _tglPrePay.onValueChanged.AddListener(OnOptionChange);
            }
        }

        private void OnButtonStarsClicked()
        {
            OnButtonClicked.Dispatch(_optionsVo, "stars");
        }

        private void OnButtonTicketsClicked()
        {
            OnButtonClicked.Dispatch(_optionsVo, "ticket");
        }

        /// <summary>
        /// Adds the four strength labels on every call, then shows the label matching the stored
        /// strength. The match is done by localized text, because the dropdown only knows strings.
        /// </summary>
        private void FillSeasonDropdown(OneOneOneOptionsVO optionsVo)
        {
            _dropdownOppStrength.AddToList(Loca.GetText("label_select_whatever"));
            _dropdownOppStrength.AddToList(Loca.GetText("label_select_equal"));
            _dropdownOppStrength.AddToList(Loca.GetText("label_select_stronger"));
            _dropdownOppStrength.AddToList(Loca.GetText("label_select_weaker"));

            switch (optionsVo.OppStrength) {
                case OpponentStrength.Whatever:
                    _dropdownOppStrength.SetSelectedText(Loca.GetText("label_select_whatever"));
                    break;

                case OpponentStrength.Equal:
                    _dropdownOppStrength.SetSelectedText(Loca.GetText("label_select_equal"));
                    break;

                case OpponentStrength.Stronger:
                    _dropdownOppStrength.SetSelectedText(Loca.GetText("label_select_stronger"));
                    break;

                case OpponentStrength.Weaker:
                    _dropdownOppStrength.SetSelectedText(Loca.GetText("label_select_weaker"));
                    break;
            }
        }

        /// <summary>
        /// Shows both start buttons and the "start" text when a match is possible. Otherwise it
        /// hides and disables both buttons and shows the "not possible" text.
        /// </summary>
        private void SwitchMatchPossibleText(bool isMatchPossible)
        {
            if (isMatchPossible) {
                _gameObjectDirectStartMatchStars.SetActive(true);
                _btnDirectStartMatchStars.interactable = true;

                _gameObjectDirectStartMatchTickets.SetActive(true);
                _btnDirectStartMatchTickets.interactable = true;

                _txtStartMatch.enabled = true;
                _txtNotPossible.enabled = false;
            } else {
                _gameObjectDirectStartMatchStars.SetActive(false);
                _btnDirectStartMatchStars.interactable = false;

                _gameObjectDirectStartMatchTickets.SetActive(false);
                _btnDirectStartMatchTickets.interactable = false;

                _txtStartMatch.enabled = false;
                _txtNotPossible.enabled = true;
            }
        }

        /// <summary>
        /// Outside a cup the prices are 1 ticket and 100 stars; in a cup they come from SetPrices.
        /// Prepay adds 100 stars either way. For example, a cup with SetPrices(300, 2) and prepay
        /// on gives 400 stars and 2 tickets, so with 350 stars owned only the ticket button stays
        /// enabled.
        /// </summary>
        private void ToogleButtonsAndTexts()
        {
            // Only the direct panel has the prepay toggle.
            var prePay = _optionType == OptionType.Direct && _tglPrePay.isOn;
            int priceTickets;
            int priceStars;

            if (_isCupMatch) {
                priceTickets = _intPriceMatchPoints;
                priceStars = _intPriceStars;
                if (prePay) {
                    priceStars = priceStars + 100;
                }
            } else {
                priceTickets = 1;
                priceStars = 100;
                if (prePay) {
                    priceStars = priceStars + 100;
                }
            }

            if (_intAvailableMatchpoints < priceTickets) {
                _btnDirectStartMatchTickets.interactable = false;
            } else {
                _btnDirectStartMatchTickets.interactable = true;
            }

            if (_intAvailableStars < priceStars) {
                _btnDirectStartMatchStars.interactable = false;
            } else {
                _btnDirectStartMatchStars.interactable = true;
            }

            _txtNumberStars.text = priceStars.ToString();
            _txtNumberTickets.text = priceTickets.ToString();

            // The prepay label is only switched on here. It is switched off again in
            // OnOptionChange when prepay is turned off.
            if (prePay) {
                _txtPrePayStars.enabled = true;
                var prePayAmount = 100;
                _txtPrePayStars.text = prePayAmount.ToString();
                _imgPrePayStars.enabled = true;
            }
        }

        /// <summary>
        /// The star price shown includes prepay when it is on.
        /// </summary>
        public void SetRessources(ClubResourcesEntity clubResources)
        {
            // Stores the resources and then recomputes which start buttons the club can afford.
            _intAvailableMatchpoints = clubResources.Matchpoints;
            _intAvailableStars = clubResources.Stars;

            ToogleButtonsAndTexts();
        }

        // had to separate fillDropDown because it leads to wrong handCap option: when club had hancap=true and someone else looks at it, options open with handcap=false, but is set to true (only optic!)
        public void InitData(OneOneOneOptionsVO optionsVo)
        {
            // Sets the toggles from the given options and sets the match-possible state. Prices
            // are then recomputed with the current cup and resource values.
            _optionsVo = optionsVo;

            var handicap = optionsVo.Handicap;
            var penalty = optionsVo.Penalty;
            var overtime = optionsVo.Overtime;

            if (_optionType == OptionType.Season) {
                FillSeasonDropdown(optionsVo);
            } else {
                _tglPrePay.isOn = optionsVo.Prepay;
            }

            _tglHandicap.isOn = handicap;
            _tglPenalty.isOn = penalty;
            _tglOvertime.isOn = overtime;

            SwitchMatchPossibleText(optionsVo.IsClubAvailable);

            ToogleButtonsAndTexts();
        }

        /// <summary>
        /// Cup mode forces penalty and overtime on and locks both toggles. From cup round 6 onward,
        /// handicap is forced on and locked too, and in Season form the dropdown is disabled and
        /// reset. Leaving cup mode unlocks all three toggles but keeps their values.
        /// </summary>
        public void ToogleCupParams(bool isCupOn, int cupRound = 0)
        {
            _isCupMatch = isCupOn;

            // Cup parameters can arrive before InitData, so an empty options object is created to
            // write the forced values into.
            if (_optionsVo == null) {
                _optionsVo = new OneOneOneOptionsVO();
            }

            if (isCupOn) {
                _optionsVo.Penalty = true;
                _optionsVo.Overtime = true;
                _tglOvertime.isOn = true;
                _tglPenalty.isOn = true;
                _tglPenalty.interactable = false;
                _tglOvertime.interactable = false;

                if (cupRound >= 6) {
                    _optionsVo.Handicap = true;
                    _tglHandicap.isOn = true;
                    _tglHandicap.interactable = false;

                    if (_optionType == OptionType.Season) {
                        ToggleDropDown(!_tglHandicap.isOn);
                    }
                }

                ToogleButtonsAndTexts();
            } else {
                _tglPenalty.interactable = true;
                _tglOvertime.interactable = true;
                _tglHandicap.interactable = true;

                if (_optionType == OptionType.Season) {
                    ToggleDropDown(!_tglHandicap.isOn);
                }

                ToogleButtonsAndTexts();
            }
        }

        /// <summary>
        /// Cup prices take effect immediately, but only while cup mode is on.
        /// </summary>
        public void SetPrices(int priceStars, int tickets)
        {
            _intPriceStars = priceStars;
            _intPriceMatchPoints = tickets;
            ToogleButtonsAndTexts();
        }

        /// <summary>
        /// Both branches reset the selection to "whatever" and set OppStrength to match. They
        /// differ only in whether the dropdown button is usable.
        /// </summary>
        private void ToggleDropDown(bool isOn = true)
        {
            if (isOn) {
                _dropdownOppStrength.SetButtonState(true);
                _dropdownOppStrength.SetSelectedText(Loca.GetText("label_select_whatever"));
                _optionsVo.OppStrength = OpponentStrength.Whatever;
            } else {
                _dropdownOppStrength.SetButtonState(false);
                _dropdownOppStrength.SetSelectedText(Loca.GetText("label_select_whatever"));
                _optionsVo.OppStrength = OpponentStrength.Whatever;
            }
        }

        // ToggleSwitches Listener (on user click) ///////////////////////
        public void OnOptionChange(bool state)
        {
            // _optionsVo still holds the previous values until the end of this method, so these
            // checks compare old and new state. Penalty requires overtime: turning overtime off
            // while both were on clears penalty, and turning penalty on while both were off turns
            // overtime on.
            if (_optionsVo.Penalty && _optionsVo.Overtime && !_tglOvertime.isOn) {
                _tglPenalty.isOn = false;
            }

            if (!_optionsVo.Penalty && !_optionsVo.Overtime && _tglPenalty.isOn) {
                _tglOvertime.isOn = true;
            }

            // A handicap change in Season form resets the strength to "whatever"; the dropdown is
            // usable only while handicap is off.
            if (_tglHandicap.isOn != _optionsVo.Handicap && _optionType == OptionType.Season) {
                ToggleDropDown(!_tglHandicap.isOn);
            }

            if (_optionType == OptionType.Direct) {
                // Runs only when prepay actually changed. Prices are recomputed and the ticket
                // text and image are moved to fit the prepay label being shown or hidden.
                if (_tglPrePay.isOn != _optionsVo.Prepay) {
                    if (_tglPrePay.isOn) {
                        ToogleButtonsAndTexts();
                        var rttickets = (RectTransform)_txtNumberTickets.transform;
                        rttickets.anchoredPosition = new Vector2(30, rttickets.anchoredPosition.y);
                        var rtimg = (RectTransform)_imgNumberTickets.transform;
                        rtimg.anchoredPosition = new Vector2(90, rtimg.anchoredPosition.y);
                    } else {
                        ToogleButtonsAndTexts();
                        _imgPrePayStars.enabled = false;
                        _txtPrePayStars.enabled = false;
                        var rttickets = (RectTransform)_txtNumberTickets.transform;
                        rttickets.anchoredPosition = new Vector2(-20, rttickets.anchoredPosition.y);
                        var rtimg = (RectTransform)_imgNumberTickets.transform;
                        rtimg.anchoredPosition = new Vector2(60, rtimg.anchoredPosition.y);
                    }
                }
                // Saved only in Direct form, since the Season panel's prepay toggle is not wired.
                _optionsVo.Prepay = _tglPrePay.isOn;
            }
            // Copies the final toggle states back after the checks above have adjusted them.
            _optionsVo.Handicap = _tglHandicap.isOn;
            _optionsVo.Penalty = _tglPenalty.isOn;
            _optionsVo.Overtime = _tglOvertime.isOn;

            OnOptionsSet.Dispatch(_optionsVo);
        }

        // Dropdown Listener (on user click) ///////////////////////
        public void OnDropDownChanged(int index, string value)
        {
            // Matches the chosen text against each localized label. If none matches, OppStrength
            // stays as it was, but the options are still published.
            if (value == Loca.GetText("label_select_whatever")) {
                _optionsVo.OppStrength = OpponentStrength.Whatever;
            }

            if (value == Loca.GetText("label_select_equal")) {
                _optionsVo.OppStrength = OpponentStrength.Equal;
            }

            if (value == Loca.GetText("label_select_stronger")) {
                _optionsVo.OppStrength = OpponentStrength.Stronger;
            }

            if (value == Loca.GetText("label_select_weaker")) {
                _optionsVo.OppStrength = OpponentStrength.Weaker;
            }

            OnOptionsSet.Dispatch(_optionsVo);
        }

        /// <summary>
        /// Removes the same listeners Start added, choosing the prepay or dropdown listener by
        /// _optionType.
        /// </summary>
        protected override void OnDestroy()
        {
            _tglHandicap.onValueChanged.RemoveListener(OnOptionChange);
            _tglPenalty.onValueChanged.RemoveListener(OnOptionChange);
            _tglOvertime.onValueChanged.RemoveListener(OnOptionChange);

            _btnDirectStartMatchStars.onClick.RemoveListener(OnButtonStarsClicked);
            _btnDirectStartMatchTickets.onClick.RemoveListener(OnButtonTicketsClicked);

            if (_optionType == OptionType.Direct) {
                _tglPrePay.onValueChanged.RemoveListener(OnOptionChange);
            } else {
                _dropdownOppStrength.OnChanged.RemoveListener(OnDropDownChanged);
            }

            base.OnDestroy();
        }
    }
}
