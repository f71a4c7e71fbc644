/*
 * Shows a player's current contract terms and lets the player's own club pick a new contract
 * duration from the player's offers, then dispatches the chosen offer through SetContractSignal
 * after a second confirmation. SetData is the entry point: it stores the player and its
 * AvailableContracts, fills the current-terms texts, rebuilds the duration choices and button
 * states, and sets up the card button. Durations come from the ConfigPlayerEntity list and are
 * kept only where the player has a valid offer of exactly that length; the dropdown's selected
 * index is read back against that same list. Card previews temporarily overwrite the new-contract
 * texts, and ResetCardPreview rebuilds the view from the stored player.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ELVABEX.MVCS.Model;
using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace ELVABEX.MVCS.View
{
    public class PlayerDetailContractSheet : ViewWidgetWithCardButtons
    {
        /// <summary>
        /// Raised from OnConfirmClick with the offer held in _selectedContract, and only when the
        /// user confirms.
        /// </summary>
        public readonly Signal<PlayerContractsVo> SetContractSignal = new Signal<PlayerContractsVo>();

        [Inject]
        public GameConversion Conversion { get; set; }

        [Inject]
        public GameLoca Loca { get; set; }

        [Inject]
        public GameTime Time { get; set; }

        /// <summary>
        /// Config durations for which the player has a valid offer of exactly that length; rebuilt
        /// by ResetDropdown and indexed by the dropdown's selected index in OnDropdownChanged.
        /// </summary>
        private List<int> _allowedContracts;

        [SerializeField]
        [FormerlySerializedAs("BtnOk")]
        private Button _btnOk;

        [SerializeField]
        [FormerlySerializedAs("ConfirmButton")]
        private ConfirmButton _confirmButton;

        [SerializeField]
        [FormerlySerializedAs("DropdownContract")]
        private Dropdown _dropdownContract;

        private IPlayerCardEntity _player;

        /// <summary>
        /// The player's AvailableContracts; while null, no offer lookup finds anything and the wage
        /// lookup returns -2.
        /// </summary>
        private List<PlayerContractsVo> _playerContracts;
        /// <summary>
        /// Created on the first SetData and afterwards re-pointed with SetPlayer rather than
        /// replaced.
        /// </summary>
        private PlayerPropsVo _playerPropsVo;

        [SerializeField]
        [FormerlySerializedAs("PnlNewContract")]
        private GameObject _pnlNewContract;

        /// <summary>
        /// The offer that a confirmed OK dispatches; cleared at the start of each ResetDropdown.
        /// </summary>
        private PlayerContractsVo _selectedContract;

        [SerializeField]
        [FormerlySerializedAs("TxtContEndValue")]
        private Text _txtContEndValue;

        [SerializeField]
        [FormerlySerializedAs("TxtContTypeValue")]
        private Text _txtContTypeValue;

        [SerializeField]
        [FormerlySerializedAs("TxtNewWageValue")]
        private Text _txtNewWageValue;

        [SerializeField]
        [FormerlySerializedAs("TxtRemainingValue")]
        private Text _txtRemainingValue;

        [SerializeField]
        [FormerlySerializedAs("TxtWageValue")]
        private Text _txtWageValue;

        protected override void Start()
        {
            base.Start();

            // Without a dropdown the widget gets only the base setup, and no dropdown events are
            // hooked.
            if (_dropdownContract == null)
                return;

            _dropdownContract.OnOpenDropdown.AddListener(OnOpenDropDown);
            _dropdownContract.OnChanged.AddListener(OnDropdownChanged);
        }

        /// <summary>
        /// Order matters: SetProps needs the stored player, and ResetNewContractToDefault reads
        /// _playerContracts before SetCardSelector sets up the card button.
        /// </summary>
        public void SetData(IPlayerCardEntity player)
        {
            _player = player;
            _playerContracts = _player.AvailableContracts;

            if (_playerPropsVo == null)
            {
                _playerPropsVo = new PlayerPropsVo(_player);
            }
            else
            {
                _playerPropsVo.SetPlayer(_player);
            }

            SetProps();
            ResetNewContractToDefault();
            SetCardSelector();
        }

        private void SetProps()
        {
            _txtWageValue.text = Conversion.NumToCurrency(_player.Wage);

            // The day count is cut toward zero and then integer-divided by 7. So 20 days left
            // gives 2 weeks, shown in red, and 21 days gives 3 weeks in the default color; a
            // contract end in the past gives zero or negative weeks.
            var daysRemaining = (int) _player.ContractEnd.Subtract(Time.GetTime()).TotalDays;
            var weeksRemaining = daysRemaining / 7;

            _txtContTypeValue.text = string.Format("{0} {1}", _player.ContractDuration, Loca.GetText("label_weeks_long"));
            // The singular label is used only for exactly one week.
            _txtRemainingValue.text = string.Format("{0} {1}", weeksRemaining, Loca.GetText(weeksRemaining == 1 ? "label_week" : "label_weeks_long"));
            _txtRemainingValue.color = (weeksRemaining > 2) ? ViewGlobals.ColorTextDefault : ViewGlobals.ColorRed;
            _txtContEndValue.text = Conversion.StampToDayMonthYear(_player.ContractEnd);
        }

        /// <summary>
        /// Rebuilds _allowedContracts and preselects an offer. Example: config durations 20, 40 and
        /// 60, current duration 40, valid offers only for 20 and 60. The allowed list becomes 20
        /// and 60. Since no valid 40-week offer exists, GetPlayerContract supplies the invalid
        /// 40-week offer, which is displayed, but SetDefaultButtonStates then keeps OK hidden.
        /// </summary>
        private void ResetDropdown()
        {
            if (_dropdownContract == null)
                return;

            _selectedContract = null;

            var contractDurations = DataStorage.Get<ConfigPlayerEntity>().ContractDurations;

            // With no configured durations, _allowedContracts keeps its previous content and no
            // new-contract text is written.
            if (contractDurations.Count < 1)
                return;
            _allowedContracts = new List<int>();
            foreach (var item in contractDurations)
            {
                int contractDuration = Convert.ToInt32(item);
                if (!CanChangeContract(contractDuration))
                    continue; // nur anbieten, wenn Spieler möchte, dass auch der neue Vertrag angelegt wird
                _allowedContracts.Add(contractDuration);
            }

            if (_playerContracts == null)
                return;

            // A valid offer for the current duration is preferred. Otherwise the offer for the
            // current duration is used even if it is not valid, and null results if the player has
            // no such offer.
            _selectedContract = GetAppliablePlayerContract(_player.ContractDuration) ?? GetPlayerContract();
            SetNewContractInfo(_selectedContract != null ? _selectedContract.Duration : _player.ContractDuration);
        }

        /// <summary>
        /// Writes the duration label and the wage of the offer with that duration, and resets both
        /// texts to the default color that a card preview turns green. When no offer has that
        /// duration, the -1 or -2 from GetWageForPlayerContract is what gets formatted.
        /// </summary>
        private void SetNewContractInfo(int weeks)
        {
            var contractDurationTxt = string.Format("{0} {1}", weeks, Loca.GetText("label_weeks_long"));
            _txtNewWageValue.text = Conversion.NumToCurrency(GetWageForPlayerContract(weeks));
            _dropdownContract.TextSelected.color = _txtNewWageValue.color = ViewGlobals.ColorTextDefault;
            _dropdownContract.SetSelectedText(contractDurationTxt);
        }

        /// <summary>
        /// Returns the wage of the first offer with exactly this duration, -1 when none matches and
        /// -2 when there is no offer list. Whether the offer is valid is not checked here.
        /// </summary>
        private int GetWageForPlayerContract(int weeks)
        {
            if (_playerContracts == null)
                return -2;

            foreach (var contract in _playerContracts)
            {
                if (contract.Duration != weeks)
                    continue;

                return contract.Wage;
            }

            return -1;
        }

        public override void SetClub(ClubEntity club)
        {
            // The previous id is read before base.SetClub replaces Club, so the new-contract panel
            // is toggled only when the club actually changes; a null club leaves the panel as it
            // is.
            var oldClubId = Club != null ? Club.Id : null;

            base.SetClub(club);

            if (club == null)
                return;

            if (oldClubId == club.Id)
                return;

            var setActive = IsOwnClub();

            if (_pnlNewContract.activeSelf != setActive)
                _pnlNewContract.SetActive(setActive);
        }

        #region Dropdown

        /// <summary>
        /// Builds the item labels from _allowedContracts and checks each duration against the
        /// offers again when the dropdown opens. This happens only for the own club; otherwise the
        /// items stay unchanged.
        /// </summary>
        private void OnOpenDropDown(Dropdown dropdown)
        {
            if (!IsOwnClub())
                return;

            if (_allowedContracts == null)
                return;
            List<string> newList = new List<string>();
            foreach (var item in _allowedContracts)
            {
                int contractDuration = Convert.ToInt32(item);
                if (!CanChangeContract(contractDuration))
                    continue; // nur anbieten, wenn Spieler möchte, dass auch der neue Vertrag angelegt wird
                newList.Add(string.Format("{0} {1}", contractDuration, Loca.GetText("label_weeks_long")));
            }
            dropdown.Items = newList;
        }

        /// <summary>
        /// Looks up a valid offer for the duration at the chosen index. When none exists, the
        /// current duration is displayed and OK is hidden. OK is shown and enabled only when an
        /// offer was found, and it is left alone when its active-and-enabled state already matches.
        /// </summary>
        private void OnDropdownChanged(int index, string selected)
        {
            if (index < 0)
                return;

            if (_allowedContracts == null)
                return;

            if (_playerContracts == null)
                return;

            _selectedContract = GetAppliablePlayerContract(_allowedContracts[index]);
            SetNewContractInfo(_selectedContract != null ? _selectedContract.Duration : _player.ContractDuration);

            var corAvailable = _selectedContract != null;

            if (_btnOk.isActiveAndEnabled == corAvailable)
                return;

            _btnOk.gameObject.SetActive(corAvailable);
            _btnOk.enabled = corAvailable;
        }

        /// <summary>
        /// First hides any confirm button left from an earlier round. OK stays visible only when
        /// the own club has at least one valid offer and the selected offer is itself still valid.
        /// The dropdown button follows the same any-offer check.
        /// </summary>
        private void SetDefaultButtonStates()
        {
            if (_confirmButton.gameObject.activeSelf)
                _confirmButton.gameObject.SetActive(false);

            var possible = IsOwnClub() && CanAnyContract();

            if (_selectedContract != null && GetAppliablePlayerContract(_selectedContract.Duration) != null)
            {
                if (!possible && _btnOk.gameObject.activeSelf)
                {
                    _btnOk.gameObject.SetActive(false);
                }
                else if (possible && !_btnOk.gameObject.activeSelf)
                {
                    _btnOk.gameObject.SetActive(true);
                }
            }
            else if (_btnOk.gameObject.activeSelf)
                _btnOk.gameObject.SetActive(false);

            _dropdownContract.SetButtonState(possible);
        }

        #endregion Dropdown

        /// <summary>
        /// For a foreign club only the base setup applies. For the own club, the card button is
        /// disabled while at least LongContractDuration weeks remain, computed as in SetProps, or
        /// while any cooldown card has the context contract; otherwise it is enabled under the
        /// player/contract context.
        /// </summary>
        protected override void SetCardSelector()
        {
            base.SetCardSelector();

            if (!IsOwnClub())
                return;

            var daysRemaining = (int) _player.ContractEnd.Subtract(Time.GetTime()).TotalDays;
            var weeksRemaining = daysRemaining / 7;

            if (weeksRemaining >= DataStorage.Get<ConfigPlayerEntity>().LongContractDuration)
            {
                CardSelectButton.Disable();
                return;
            }

            SetViewCardContext("player", "contract");

            var cards = _player.CardsInCooldown;
            if (cards.Count < 1)
            {
                CardSelectButton.Enable();
                return;
            }

            foreach (var card in cards)
            {
                if (card.Context != "contract")
                    continue;
                CardSelectButton.Disable();
                return;
            }
            CardSelectButton.Enable();
        }

        private bool CanAnyContract()
        {
            return CanChangeContract();
        }

        /// <summary>
        /// With the default 0, this asks whether any valid offer exists at all; see
        /// GetAppliablePlayerContract.
        /// </summary>
        private bool CanChangeContract(int weeks = 0)
        {
            var appliableContract = GetAppliablePlayerContract(weeks);
            return appliableContract != null;
        }

        /// <summary>
        /// Returns the first offer whose duration equals the player's current one, whether valid or
        /// not.
        /// </summary>
        private PlayerContractsVo GetPlayerContract()
        {
            if (_playerContracts == null || _player == null)
                return null;

            foreach (var contract in _playerContracts)
            {
                if (contract.Duration != _player.ContractDuration)
                    continue;

                return contract;
            }
            return null;
        }

        /// <summary>
        /// Returns the first offer with IsOfferValid set whose duration matches. With weeks 0 the
        /// test becomes Duration &lt; 0, so only negative durations are skipped and the first valid
        /// offer of any other length is returned.
        /// </summary>
        private PlayerContractsVo GetAppliablePlayerContract(int weeks = 0)
        {
            if (_playerContracts == null)
                return null;

            foreach (var contract in _playerContracts)
            {
                var incompatibleDuration = weeks == 0 ? contract.Duration < weeks : contract.Duration != weeks;
                if (incompatibleDuration)
                    continue;

                if (!contract.IsOfferValid)
                    continue;

                return contract;
            }
            return null;
        }

        private void ResetNewContractToDefault()
        {
            ResetDropdown();
            SetDefaultButtonStates();
        }

        protected override bool CheckCardPlausibility(CardEntity card)
        {
            // Only cards with the context contract apply to this sheet.
            return card.Context == "contract";
        }

        protected override void ShowCardValuesAsPreview(CardEntity card)
        {
            // A card preview shows the new-contract texts for a fixed 40-week duration and marks
            // them green; SetNewContractInfo sets the default color again on the next normal
            // update.
            SetNewContractInfo(40);
            _dropdownContract.TextSelected.color = _txtNewWageValue.color = ViewGlobals.ColorGreen;
        }

        /// <summary>
        /// Undoes a card preview by re-pointing the props object and rebuilding the dropdown, the
        /// buttons, the card button and the current-terms texts from the stored player.
        /// </summary>
        protected override void ResetCardPreview()
        {
            base.ResetCardPreview();

            _btnOk.enabled = CanAnyContract();
            _playerPropsVo.SetPlayer(_player);
            ResetNewContractToDefault();
            SetCardSelector();
            SetProps();
        }

        #region Own Club

        /// <summary>
        /// Swaps OK and the card button for the confirm button. The confirm listener is added here
        /// and removed in OnConfirmClick, so it stays attached for one round.
        /// </summary>
        public void OnOkBtn()
        {
            if (!IsOwnClub())
                return;
            _confirmButton.OnClicked.AddListener(OnConfirmClick);
            _btnOk.gameObject.SetActive(false);
            CardSelectButton.gameObject.SetActive(false);
            _confirmButton.gameObject.SetActive(true);
        }

        /// <summary>
        /// The dropdown is disabled on both paths. A cancel, or a confirm with no selected offer,
        /// runs ResetCardPreview, which sets the dropdown state again through
        /// SetDefaultButtonStates.
        /// </summary>
        protected void OnConfirmClick(bool confirmed)
        {
            _confirmButton.OnClicked.RemoveListener(OnConfirmClick);
            _confirmButton.gameObject.SetActive(false);
            _dropdownContract.SetButtonState(false);

            if (confirmed && _selectedContract != null)
            {
                SetContractSignal.Dispatch(_selectedContract);
            }
            else
            {
                ResetCardPreview();
            }
        }

        #endregion Own Club

        #region OnCardValueLocked

        protected override void ShowCardConfirmButton(CardEntity card)
        {
            base.ShowCardConfirmButton(card);

            // OK stays hidden while the base shows the card's confirm button.
            _btnOk.gameObject.SetActive(false);
        }

        #endregion OnCardValueLocked

        /// <summary>
        /// Removes the dropdown listeners added in Start.
        /// </summary>
        protected override void OnDestroy()
        {
            if (_dropdownContract == null)
                return;

            _dropdownContract.OnChanged.RemoveListener(OnDropdownChanged);
            _dropdownContract.OnOpenDropdown.RemoveListener(OnOpenDropDown);

            base.OnDestroy();
        }
    }
}
