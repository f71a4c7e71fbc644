/*
 * Shows the choice of team tactics for a club: one thumbnail button for each tactic plus a "none"
 * button, with a progress bar and percent label for each tactic's club value. Start draws a tactic
 * preview on each thumbnail and wires each button's click to a handler, and OnDestroy unhooks the
 * same handlers. UpdateButtonStates is the data path in: it reads the club's value for each tactic
 * and the current tactic key, then sets whether the button can be clicked, the selection
 * highlight, the bar fill and colour, and the label. A click goes back out as the tactic's key
 * string through OnTacticSelect.
 */
using ELVABEX.MVCS.Model;
using ELVABEX.Tools;
using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.UI;

namespace ELVABEX.MVCS.View.Lineup
{
    public class LineupTacticSelectionView : ScreenView
    {
        /// <summary>
        /// Lowest club value, inclusive, at which a tactic button is interactable; e.g. a value of
        /// 69 leaves the button disabled and 75 enables it.
        /// </summary>
        private const int TacticThreshold = 70;

        [Inject]
        public GameLoca Loca { get; set; }

        [SerializeField]
        private PlayingFieldThumbnailButton _btnCounterAttack;

        [SerializeField]
        private PlayingFieldThumbnailButton _btnDefense;

        [SerializeField]
        private PlayingFieldThumbnailButton _btnDefPowerPlay;

        [SerializeField]
        private PlayingFieldThumbnailButton _btnKickAndRush;

        [SerializeField]
        private PlayingFieldThumbnailButton _btnNone;

        [SerializeField]
        private PlayingFieldThumbnailButton _btnOverWings;

        [SerializeField]
        private PlayingFieldThumbnailButton _btnPowerPlay;

        [SerializeField]
        private PlayingFieldThumbnailButton _btnPressing;

        [SerializeField]
        private ProgressBar _progBarCounterAttack;

        [SerializeField]
        private ProgressBar _progBarDefense;

        [SerializeField]
        private ProgressBar _progBarDefPowerPlay;

        [SerializeField]
        private ProgressBar _progBarKickAndRush;

        [SerializeField]
        private ProgressBar _progBarOverWings;

        [SerializeField]
        private ProgressBar _progBarPowerPlay;

        [SerializeField]
        private ProgressBar _progBarPressing;

        [SerializeField]
        private Text _txtProgCounterAttack;

        [SerializeField]
        private Text _txtProgDefense;

        [SerializeField]
        private Text _txtProgDefPowerPlay;

        [SerializeField]
        private Text _txtProgKickAndRush;

        [SerializeField]
        private Text _txtProgOverWings;

        [SerializeField]
        private Text _txtProgPowerPlay;

        [SerializeField]
        private Text _txtProgPressing;

        /// <summary>
        /// Carries the key of the clicked tactic, including the "prop_" prefix or "none", to
        /// whoever subscribes to it.
        /// </summary>
        public Signal<string> OnTacticSelect = new Signal<string>();

        /// <summary>
        /// Calls base.Start first, then sets up each button in the same order: draw the thumbnail
        /// preview, then register the click handler.
        /// </summary>
        protected override void Start()
        {
            base.Start();

            // The thumbnail takes the key without its prefix, so "prop_counterattack" becomes
            // "counterattack"; clicks and selection checks keep the full prefixed key.
            _btnCounterAttack.FieldThumbnail.ShowTactic("prop_counterattack".Replace("prop_", string.Empty));
            _btnCounterAttack.OnClick.AddListener(OnCounterAttackSelected);

            _btnDefPowerPlay.FieldThumbnail.ShowTactic("prop_def_powerplay".Replace("prop_", string.Empty));
            _btnDefPowerPlay.OnClick.AddListener(OnDefPowerPlaySelected);

            _btnDefense.FieldThumbnail.ShowTactic("prop_defence".Replace("prop_", string.Empty));
            _btnDefense.OnClick.AddListener(OnDefenseSelected);

            _btnKickAndRush.FieldThumbnail.ShowTactic("prop_kicknrush".Replace("prop_", string.Empty));
            _btnKickAndRush.OnClick.AddListener(OnKickAndRushSelected);

            // "none" has no prefix, so Replace leaves it unchanged and the thumbnail gets "none".
            _btnNone.FieldThumbnail.ShowTactic("none".Replace("prop_", string.Empty));
            _btnNone.OnClick.AddListener(OnNoneSelected);

            _btnOverWings.FieldThumbnail.ShowTactic("prop_over_wing".Replace("prop_", string.Empty));
            _btnOverWings.OnClick.AddListener(OnOverWingsSelected);

            _btnPowerPlay.FieldThumbnail.ShowTactic("prop_powerplay".Replace("prop_", string.Empty));
            _btnPowerPlay.OnClick.AddListener(OnPowerPlaySelected);

            _btnPressing.FieldThumbnail.ShowTactic("prop_pressing".Replace("prop_", string.Empty));
            _btnPressing.OnClick.AddListener(OnPressingSelected);
        }

        /// <summary>
        /// Removes exactly the handlers that Start added, one per button, before base.OnDestroy
        /// runs.
        /// </summary>
        protected override void OnDestroy()
        {
            _btnCounterAttack.OnClick.RemoveListener(OnCounterAttackSelected);
            _btnDefPowerPlay.OnClick.RemoveListener(OnDefPowerPlaySelected);
            _btnDefense.OnClick.RemoveListener(OnDefenseSelected);
            _btnKickAndRush.OnClick.RemoveListener(OnKickAndRushSelected);
            _btnNone.OnClick.RemoveListener(OnNoneSelected);
            _btnOverWings.OnClick.RemoveListener(OnOverWingsSelected);
            _btnPowerPlay.OnClick.RemoveListener(OnPowerPlaySelected);
            _btnPressing.OnClick.RemoveListener(OnPressingSelected);

            base.OnDestroy();
        }

        /// <summary>
        /// Only reads club and currentTactic, so it can be called again whenever either changes.
        /// currentTactic must be a full key such as "prop_pressing" or "none", because each button
        /// is highlighted only on an exact string match; an unstripped or differently written key
        /// highlights no button.
        /// </summary>
        public void UpdateButtonStates(ClubEntity club, string currentTactic)
        {
            // The none button only gets its highlight here; its interactable state is never
            // changed and it has no bar or label.
            _btnNone.SetSelected(currentTactic == "none");

            // A tactic can only be picked when the club's value reaches TacticThreshold; the bar
            // and label below are still shown for a disabled button.
            _btnCounterAttack.Interactable = (club.PropCounterattack >= TacticThreshold);
            _btnCounterAttack.SetSelected(currentTactic == "prop_counterattack");
            // Club values are treated as percentages and scaled to a 0 to 1 fill, e.g. 85 gives
            // 0.85.
            _progBarCounterAttack.SetProgress(club.PropCounterattack / 100f);
            // Bar colour uses its own cut-off of 71 rather than TacticThreshold: 80 draws green
            // and 60 draws red.
            _progBarCounterAttack.SetBarColor((club.PropCounterattack >= 71) ? ViewGlobals.ColorButtonGreen : ViewGlobals.ColorButtonRed);
            // The raw value is passed into the localized "label_percent_value" text, so 85 is
            // shown through that format string as the label.
            _txtProgCounterAttack.text = Loca.GetText("label_percent_value", club.PropCounterattack);

            _btnDefPowerPlay.Interactable = (club.PropDefPowerplay >= TacticThreshold);
            _btnDefPowerPlay.SetSelected(currentTactic == "prop_def_powerplay");
            _progBarDefPowerPlay.SetProgress(club.PropDefPowerplay / 100f);
            _progBarDefPowerPlay.SetBarColor((club.PropDefPowerplay >= 71) ? ViewGlobals.ColorButtonGreen : ViewGlobals.ColorButtonRed);
            _txtProgDefPowerPlay.text = Loca.GetText("label_percent_value", club.PropDefPowerplay);

            _btnDefense.Interactable = (club.PropDefence >= TacticThreshold);
            _btnDefense.SetSelected(currentTactic == "prop_defence");
            _progBarDefense.SetProgress(club.PropDefence / 100f);
            _progBarDefense.SetBarColor((club.PropDefence >= 71) ? ViewGlobals.ColorButtonGreen : ViewGlobals.ColorButtonRed);
            _txtProgDefense.text = Loca.GetText("label_percent_value", club.PropDefence);

            _btnKickAndRush.Interactable = (club.PropKickAndRush >= TacticThreshold);
            _btnKickAndRush.SetSelected(currentTactic == "prop_kicknrush");
            _progBarKickAndRush.SetProgress(club.PropKickAndRush / 100f);
            _progBarKickAndRush.SetBarColor((club.PropKickAndRush >= 71) ? ViewGlobals.ColorButtonGreen : ViewGlobals.ColorButtonRed);
            _txtProgKickAndRush.text = Loca.GetText("label_percent_value", club.PropKickAndRush);

            _btnOverWings.Interactable = (club.PropOverWing >= TacticThreshold);
            _btnOverWings.SetSelected(currentTactic == "prop_over_wing");
            _progBarOverWings.SetProgress(club.PropOverWing / 100f);
            _progBarOverWings.SetBarColor((club.PropOverWing >= 71) ? ViewGlobals.ColorButtonGreen : ViewGlobals.ColorButtonRed);
            _txtProgOverWings.text = Loca.GetText("label_percent_value", club.PropOverWing);

            _btnPowerPlay.Interactable = (club.PropPowerplay >= TacticThreshold);
            _btnPowerPlay.SetSelected(currentTactic == "prop_powerplay");
            _progBarPowerPlay.SetProgress(club.PropPowerplay / 100f);
            _progBarPowerPlay.SetBarColor((club.PropPowerplay >= 71) ? ViewGlobals.ColorButtonGreen : ViewGlobals.ColorButtonRed);
            _txtProgPowerPlay.text = Loca.GetText("label_percent_value", club.PropPowerplay);

            _btnPressing.Interactable = (club.PropPressing >= TacticThreshold);
            _btnPressing.SetSelected(currentTactic == "prop_pressing");
            _progBarPressing.SetProgress(club.PropPressing / 100f);
            _progBarPressing.SetBarColor((club.PropPressing >= 71) ? ViewGlobals.ColorButtonGreen : ViewGlobals.ColorButtonRed);
            _txtProgPressing.text = Loca.GetText("label_percent_value", club.PropPressing);
        }

        /// <summary>
        /// Each of these handlers dispatches the same prefixed key that UpdateButtonStates compares
        /// against, so a key sent out here matches the highlight check when it comes back in as
        /// currentTactic.
        /// </summary>
        private void OnCounterAttackSelected()
        {
            OnTacticSelect.Dispatch("prop_counterattack");
        }

        private void OnDefPowerPlaySelected()
        {
            OnTacticSelect.Dispatch("prop_def_powerplay");
        }

        private void OnDefenseSelected()
        {
            OnTacticSelect.Dispatch("prop_defence");
        }

        private void OnKickAndRushSelected()
        {
            OnTacticSelect.Dispatch("prop_kicknrush");
        }

        private void OnNoneSelected()
        {
            OnTacticSelect.Dispatch("none");
        }

        private void OnOverWingsSelected()
        {
            OnTacticSelect.Dispatch("prop_over_wing");
        }

        private void OnPowerPlaySelected()
        {
            OnTacticSelect.Dispatch("prop_powerplay");
        }

        private void OnPressingSelected()
        {
            OnTacticSelect.Dispatch("prop_pressing");
        }
    }
}
