/*
 * Lets the user pick a new training position for a player from a dropdown, preview it on the
 * jersey and in the penalty texts, and confirm it in two steps. SetData feeds the player into a
 * reusable PlayerPropsVo, and both the dropdown and the card-preview hooks change that object.
 * OnOkBtn shows the confirm button, and OnConfirmClick then either dispatches
 * SetTrainingTypeSignal with the object or resets the view. The dropdown items are built in enum
 * order in Start, and GetSelectedPositionType relies on that same order to turn an index back into
 * a PositionType.
 */
using System.Collections.Generic;
using ELVABEX.MVCS.Model;
using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace ELVABEX.MVCS.View
{
    /// <summary>
    /// View for player position selection (POSITION sheet).
    /// </summary>
    public class PlayerDetailPositionSheet : ViewWidgetWithCardButtons
    {
        [SerializeField]
        [FormerlySerializedAs("TxtSwitchInfo")]
        private Text _txtSwitchInfo;
        [SerializeField]
        [FormerlySerializedAs("TxtSwitchEffect")]
        private Text _txtSwitchEffect;
        [SerializeField]
        [FormerlySerializedAs("PlayerJersey")]
        private PlayerJersey _playerJersey;
        [SerializeField]
        [FormerlySerializedAs("DropdownPosition")]
        private Dropdown _dropdownPosition;
        [FormerlySerializedAs("ConfirmButton")]
        [SerializeField]
        private ConfirmButton _confirmButton;
        [FormerlySerializedAs("BtnOk")]
        [SerializeField]
        private Button _btnOk;

        [Inject]
        public GameLoca Loca { get; set; }

        public readonly Signal<PlayerPropsVo> SetTrainingTypeSignal = new Signal<PlayerPropsVo>();

        private IPlayerCardEntity _player;
        private PlayerPropsVo _playerPropsVo;

        protected override void Start()
        {
            base.Start();

            // Without a dropdown, no items are built and no change listener is attached.
            if (this._dropdownPosition == null)
            {
                return;
            }

            // One localized label is added per PositionType value, in the order Enum.GetValues
            // returns them, so item index N matches the Nth enum value.
            var dropdownOptions = new List<string>();
            foreach (var value in System.Enum.GetValues(typeof(BasePlayerEntity.PositionType)))
            {
                dropdownOptions.Add(Loca.GetText(BasePlayerEntity.GetLabelForType((BasePlayerEntity.PositionType) value)));
            }

            this._dropdownPosition.Items = dropdownOptions;

            this._dropdownPosition.OnChanged.AddListener(this.OnDropdownChanged);
        }

        /// <summary>
        /// A null player only clears the stored reference; the previous view state stays on screen.
        /// </summary>
        public void SetData(IPlayerCardEntity player)
        {
            this._player = player;
            if (this._player == null)
            {
                return;
            }

            ResetToInitialData();
        }

        private void ResetToInitialData()
        {
            // reset to initial view state
            if (this._playerPropsVo == null)
            {
                // The props object is created once and then re-pointed at each new player, so any
                // earlier changes are dropped.
                this._playerPropsVo = new PlayerPropsVo(this._player);
            }
            else
            {
                this._playerPropsVo.SetPlayer(this._player);
            }
            this._playerJersey.SetPlayer(this._player, MatchType.Unknown);
            ResetDropdown();
            SetDefaultButtonStates();
            SetProps();
            SetCardSelector();
        }

        private void ResetDropdown()
        {
            this._dropdownPosition.TextSelected.color = ViewGlobals.ColorTextDefault;
            this._dropdownPosition.SetSelectedText(Loca.GetText(BasePlayerEntity.GetLabelForType(this._player.TrainingType)));
            // Only the player's own club may open the dropdown; other players' positions are shown
            // read-only.
            this._dropdownPosition.SetButtonState(IsOwnClub());
        }

        private void SetProps()
        {
            var playerMalusActive = this._playerPropsVo.TypeChangedMalusInDays > 0;
            var optionsTrainingDaysMalus = new Dictionary<string, object>{
                {"days", this._playerPropsVo.TypeChangedMalusInDays}
            };
            // With the dropdown enabled, the info line shows the remaining penalty days, or
            // nothing when there are none. With the dropdown disabled, it shows the no-penalty
            // label in green instead.
            this._txtSwitchInfo.text = this._dropdownPosition.IsEnabled ? playerMalusActive ? Loca.GetText("label_daysleft", optionsTrainingDaysMalus) : null : Loca.GetText("label_nopenalty");
            this._txtSwitchInfo.color = this._dropdownPosition.IsEnabled ? ViewGlobals.ColorTextDefault : ViewGlobals.ColorGreen;

            this._txtSwitchEffect.text = playerMalusActive ? Loca.GetText("label_malustraining") : null;
        }

		/// <summary>
		/// Maps a dropdown index to a PositionType by walking the enum values in declaration order.
		/// For example, index 2 returns the third value. A negative index or one past the last
		/// value gives null.
		/// </summary>
		private static BasePlayerEntity.PositionType? GetSelectedPositionType(int index)
		{
			if (index < 0)
			{
				return null;
			}

			var count = 0;
			var allValues = System.Enum.GetValues(typeof(BasePlayerEntity.PositionType));
			foreach (var item in allValues)
			{
				if (count == index)
				{
					return (BasePlayerEntity.PositionType) item;
				}
				count++;
			}

			return null;
		}

        private void OnDropdownChanged(int index, string selected)
        {
            var posType = GetSelectedPositionType(index);
            if (posType == null)
            {
                return;
            }

            // The jersey keeps the player's current type and only shows the chosen training type
            // beside it.
            PreviewJersey(this._player.TypeCurrent, posType.Value);
            this._playerPropsVo.ChangeTrainingTypeTo(posType.Value);
            SetProps();
            
            SetCardSelector();
        }

        private void PreviewJersey(BasePlayerEntity.PositionType? type, BasePlayerEntity.PositionType? trainingType)
        {
            this._playerJersey.SetTrainingType(type, trainingType);

            // only if enabled and differentiating
            var differenceFromCurrent = (trainingType != this._player.TrainingType || trainingType == null) && this._dropdownPosition.IsEnabled;
            // SetActive is called only when the visible state actually has to change.
            if (this._btnOk.isActiveAndEnabled != differenceFromCurrent)
            {
                this._btnOk.gameObject.SetActive(differenceFromCurrent);
            }
        }

        /// <summary>
        /// Returns to the idle layout: confirm and OK hidden, dropdown usable only for the own
        /// club.
        /// </summary>
        private void SetDefaultButtonStates()
        {
            if (this._confirmButton.gameObject.activeSelf)
            {
                this._confirmButton.gameObject.SetActive(false);
            }

            if (this._btnOk.gameObject.activeSelf)
            {
                this._btnOk.gameObject.SetActive(false);
            }

            this._dropdownPosition.SetButtonState(IsOwnClub());
        }

        /// <summary>
        /// The card button stays enabled only if all of these hold: a valid selection, a running
        /// type-change penalty on the player, no "training_focus" card in cooldown, and a selection
        /// different from the player's current type.
        /// </summary>
        protected override void SetCardSelector()
        {
            base.SetCardSelector();

            SetViewCardContext("player", "training_focus");
            var maybePosType = GetSelectedPositionType(this._dropdownPosition.SelectedIndex);
            if (maybePosType == null)
            {
                CardSelectButton.Disable();
                return;
            }

            // check if player has training_malus
            var hasTrainingMalus = this._player.TypeChangedMalusInDays > 0;
            if (!hasTrainingMalus)
            {
				CardSelectButton.Disable();
                return;
            }

            var cardsInCooldown = _player.CardsInCooldown;
            foreach (var cardInCooldown in cardsInCooldown)
            {
                if (cardInCooldown.Context != "training_focus")
                {
                    continue;
                }
                CardSelectButton.Disable();
                return;
            }

            if (this._player.TypeCurrent == maybePosType && maybePosType != null)
            {
                CardSelectButton.Disable();
                return;
            }

            CardSelectButton.Enable();
        }

        /// <summary>
        /// Only cards with the "training_focus" context can be used on this sheet.
        /// </summary>
        protected override bool CheckCardPlausibility(CardEntity card)
        {
            return card.Context == "training_focus";
        }

        protected override void ShowCardValuesAsPreview(CardEntity card)
        {
            var type = GetSelectedPositionType(this._dropdownPosition.SelectedIndex);
            if (type == null)
            {
                return;
            }

            // While a card preview is shown, the dropdown is locked and the OK button is hidden so
            // the selection cannot change underneath it.
            this._dropdownPosition.SetButtonState(false);
            this._btnOk.gameObject.SetActive(false);
            // The extra true argument separates this card preview from a plain dropdown change;
            // the props object then drives the refreshed texts.
            this._playerPropsVo.ChangeTrainingTypeTo(type.Value, true);
            SetProps();
        }

        protected override void ResetCardPreview()
        {
            base.ResetCardPreview();
            // Re-pointing the props object at the player discards the card preview values before
            // the dropdown selection is applied again.
            this._playerPropsVo.SetPlayer(this._player);
            this._dropdownPosition.SetButtonState(IsOwnClub());

            SetDetailsToDropdownSelection();
        }

        private void SetDetailsToDropdownSelection()
        {
            var type = GetSelectedPositionType(this._dropdownPosition.SelectedIndex);
            if (type == null)
            {
                return;
            }
            this._dropdownPosition.TextSelected.color = ViewGlobals.ColorTextDefault;
            PreviewJersey(this._player.TypeCurrent, type);
            SetProps();
        }

        // callback from inspector
        public void OnOkBtn()
        {
            if (!IsOwnClub())
            {
                return;
            }

            // The listener is added on each OK press and removed again in OnConfirmClick, so a
            // single press leads to a single confirm callback.
            this._confirmButton.OnClicked.AddListener(this.OnConfirmClick);
            this._dropdownPosition.SetButtonState(false);
            this._btnOk.gameObject.SetActive(false);
            CardSelectButton.gameObject.SetActive(false);

            this._confirmButton.gameObject.SetActive(true);
        }

        protected void OnConfirmClick(bool confirmed)
        {
            this._confirmButton.OnClicked.RemoveListener(this.OnConfirmClick);
            this._confirmButton.gameObject.SetActive(false);

            // adopt changes
            var selection = GetSelectedPositionType(this._dropdownPosition.SelectedIndex);
            // Only a confirmed dialog with a valid selection sends the props object onward;
            // cancelling, or having no selection, rebuilds the initial view from the stored
            // player.
            if (confirmed && selection != null)
            {
                // change training type signal
                SetTrainingTypeSignal.Dispatch(this._playerPropsVo);
            }
            else
            {
                // reset view to initial state
                ResetToInitialData();
            }
        }

        protected override void OnDestroy()
        {
            if (this._dropdownPosition == null)
            {
                return;
            }

            this._dropdownPosition.OnChanged.RemoveListener(this.OnDropdownChanged);
            base.OnDestroy();
        }
    }
}
