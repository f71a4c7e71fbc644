/*
 * Shows a player's jersey and nickname, lets the own club pick a free jersey number from a
 * dropdown, and lets a card unlock a text field for a new nickname. The numbers already in use are
 * supplied from outside through SetTrikotNumbers. A changed number appears on the jersey at once
 * and is raised through SetTrikotNumberSignal. A nickname edit starts in ShowCardValuesAsPreview
 * and ends in OnCardConfirmClick, which either raises SetNicknameSignal with the card and trimmed
 * text or restores the view through ResetCardPreview.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ELVABEX.MVCS.Model;
using ELVABEX.Tools;
using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace ELVABEX.MVCS.View
{
    public class PlayerDetailNameSheet : ViewWidgetWithCardButtons
    {
        [SerializeField]
        [FormerlySerializedAs("TxtNickCurrentValue")]
        private Text _txtNickCurrentValue;

        [SerializeField]
        [FormerlySerializedAs("TxtNickInfo")]
        private Text _txtNickInfo;

        [SerializeField]
        [FormerlySerializedAs("InputNick")]
        private InputField _inputNick;

        [SerializeField]
        [FormerlySerializedAs("PlayerJersey")]
        private PlayerJersey _playerJersey;

        [SerializeField]
        [FormerlySerializedAs("DropdownNum")]
        private Dropdown _dropdownNum;

        [Inject]
        public GameLoca Loca { get; set; }

        private IPlayerCardEntity _player;

        /// <summary>
        /// Raised only with a number that differs from the player's current one.
        /// </summary>
        public readonly Signal<int> SetTrikotNumberSignal = new Signal<int>();
        /// <summary>
        /// Carries the card that unlocked editing together with the trimmed new nickname.
        /// </summary>
        public readonly Signal<CardEntity, string> SetNicknameSignal = new Signal<CardEntity, string>();

        /// <summary>
        /// Stays null until SetTrikotNumbers is called; while it is null, opening the dropdown
        /// leaves its items unchanged.
        /// </summary>
        public List<int> TrikotNumsInUse { get; private set; }

        protected override void Start()
        {
            base.Start();

            // The input limit and the maxchar value in the info text are both 10, so they must be
            // changed together.
            _inputNick.characterLimit = 10;
            _txtNickInfo.text = Loca.GetText("text_nickname", new Dictionary<string, object> { { "maxchar", 10 } });

            if (_dropdownNum == null)
                return;
            _dropdownNum.OnOpenDropdown.AddListener(OnOpenDropDown);
            _dropdownNum.OnChanged.AddListener(OnDropdownChanged);
        }

        public void SetTrikotNumbers(List<int> trikotList)
        {
            TrikotNumsInUse = trikotList;
        }

        public void SetData(IPlayerCardEntity player)
        {
            _player = player;

            // With a null player the view is not reset and keeps showing the previous player.
            if (_player == null)
                return;

            ResetToInitialData();
        }

        private void SetNickName()
        {
            // An empty nickname is shown as a placeholder.
            _txtNickCurrentValue.text = _player.Nickname != string.Empty ? _player.Nickname : "––";
        }

        private void ShowTrikotNumber(int num)
        {
            _playerJersey.SetTrikotNumber(num);
        }

        /// <summary>
        /// Rebuilds the view from the stored player: jersey, label shown and input hidden, dropdown
        /// text and state, nickname and card button.
        /// </summary>
        private void ResetToInitialData()
        {
            _playerJersey.SetPlayer(_player);
            _txtNickCurrentValue.enabled = true;

            if (_inputNick.gameObject.activeSelf)
                _inputNick.gameObject.SetActive(false);

            ResetDropdown();
            SetNickName();
            SetCardSelector();
        }

        #region Dropdown

        private void ResetDropdown()
        {
            _dropdownNum.SetSelectedText(_player.TrikotNumber.ToString());
            _dropdownNum.SetButtonState(IsOwnClub());
        }

        /// <summary>
        /// Lists the numbers 1 to 99 and leaves out those in use, except the player's own. Example:
        /// numbers in use are 7 and 10 and the player wears 10, so 7 is left out and 10 stays
        /// listed.
        /// </summary>
        private void OnOpenDropDown(Dropdown dropdown)
        {
            if (!IsOwnClub())
                return;

            if (TrikotNumsInUse == null)
                return;

            dropdown.Items.Clear();

            for (int i = 1; i < 100; i++)
            {
                if (!TrikotNumsInUse.Contains(i) || i == _player.TrikotNumber)
                    dropdown.Items.Add(i.ToString());
            }
        }

        private void OnDropdownChanged(int index, string selected)
        {
            if (string.IsNullOrEmpty(selected))
                return;

            // Selected text that holds no parsable number yields 0.
            var newNumber = MathUtils.IsNumeric(selected) ? Convert.ToInt32(selected) : 0;
            // The jersey preview updates even when the number is unchanged, while the signal fires
            // only on a real change.
            ShowTrikotNumber(newNumber);

            if (newNumber != _player.TrikotNumber)
                SetTrikotNumberSignal.Dispatch(newNumber);
        }

        #endregion Dropdown

        #region Card Stuff

        /// <summary>
        /// The card button uses the player/nickname context and is disabled while any cooldown card
        /// has the context nickname, and enabled otherwise.
        /// </summary>
        protected override void SetCardSelector()
        {
            base.SetCardSelector();

            SetViewCardContext("player", "nickname");

            var cards = _player.CardsInCooldown;
            if (cards.Count < 1)
            {
                CardSelectButton.Enable();
                return;
            }

            foreach (var card in cards)
            {
                if (card.Context != "nickname")
                    continue;
                CardSelectButton.Disable();
                return;
            }
            CardSelectButton.Enable();
        }

        #endregion Card Stuff

        #region OnCardValueLocked

        /// <summary>
        /// If either button is null, the round ends without cleanup. Otherwise the listener is
        /// removed and the input hidden, then the trimmed input is compared with the current
        /// nickname. A confirmed card with a changed name shows the new name at once and raises
        /// SetNicknameSignal; anything else, including an unchanged name, restores the view.
        /// </summary>
        protected override void OnCardConfirmClick(CardEntity card, bool confirmed)
        {
            if (CardSelectButton == null || CardConfirmButton == null)
                return;

            CardConfirmButton.OnClicked.RemoveListener(OnCardConfirmClick);
            CardConfirmButton.gameObject.SetActive(false);
            _inputNick.gameObject.SetActive(false);
            
            var nick = _inputNick.text.Trim();
            var nickHasChanged = nick != _player.Nickname;

            CardConfirmButton.UnsetCard();

            if (confirmed && card != null && nickHasChanged)
            {
                _txtNickCurrentValue.enabled = true;
                _txtNickCurrentValue.text = nick;
                SetNicknameSignal.Dispatch(card, nick);
            }
            else
            {
                ResetCardPreview();
            }
        }

        #endregion OnCardValueLocked

        protected override bool CheckCardPlausibility(CardEntity card)
        {
            // Every card is accepted for this sheet.
            return true;
        }

        /// <summary>
        /// Replaces the nickname label with the input, prefilled with the current nickname and
        /// focused.
        /// </summary>
        protected override void ShowCardValuesAsPreview(CardEntity card)
        {
            _inputNick.gameObject.SetActive(true);
            _inputNick.text = _player.Nickname;
            _inputNick.Select();
            _txtNickCurrentValue.enabled = false;
        }

        /// <summary>
        /// Shows the label again and hides the input; the dropdown button follows IsOwnClub again.
        /// </summary>
        protected override void ResetCardPreview()
        {
            base.ResetCardPreview();
            _dropdownNum.SetButtonState(IsOwnClub());
            _txtNickCurrentValue.enabled = true;

            if (_inputNick.isActiveAndEnabled)
                _inputNick.gameObject.SetActive(false);

            SetNickName();
        }

        /// <summary>
        /// Removes the dropdown listeners added in Start.
        /// </summary>
        protected override void OnDestroy()
        {
            if (_dropdownNum == null)
                return;

            _dropdownNum.OnChanged.RemoveListener(OnDropdownChanged);
            _dropdownNum.OnOpenDropdown.RemoveListener(OnOpenDropDown);

            base.OnDestroy();
        }
    }
}
