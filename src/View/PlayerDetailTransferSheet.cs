/*
 * Shows the market value, the current sale value and the payoff between them, but only for players
 * of the user's own club. It also runs a two-step sale: OK opens a confirm button, and a confirmed
 * click dispatches SellPlayerSignal. Every step first checks IsOwnClub, which compares the club
 * set through SetClub with the stored own club. SetClub and PlayersInTeam therefore need to be set
 * before SetData; for other clubs the widgets are left untouched.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Serialization;
using System.Collections.Generic;
using UnityEngine.U2D;
using strange.extensions.signal.impl;

namespace ELVABEX.MVCS.View
{
	using Model;

	public class PlayerDetailTransferSheet : ViewWidget 
	{
		[FormerlySerializedAs("TxtMVCurrency"),SerializeField]
        private Text _txtMvCurrency;

        [SerializeField, FormerlySerializedAs("TxtMVValue")]
        private Text _txtMvValue;

		[FormerlySerializedAs("TxtPayoffCurrency"),SerializeField]
        private Text _txtPayoffCurrency;

        [FormerlySerializedAs("TxtPayoffValue"),SerializeField]
        private Text _txtPayoffValue;

		[SerializeField,FormerlySerializedAs("TxtSVCurrency")]
        private Text _txtSvCurrency;

        [SerializeField, FormerlySerializedAs("TxtSVValue")]
        private Text _txtSvValue;

        [SerializeField,FormerlySerializedAs("TxtPayoffInfo")]
        private Text _txtPayoffInfo;

        [SerializeField,FormerlySerializedAs("ConfirmButton")]
        private ConfirmButton _confirmButton;

        [FormerlySerializedAs("BtnOk"),SerializeField]
        private Button _btnOk;

        public readonly Signal SellPlayerSignal = new Signal();

        public ClubEntity Club { get; private set; }

        public int PlayersInTeam { get; set; }

        private IPlayerMarketValuesEntity _player;

        [Inject]
        public IDataStorage DataStorage { get; set; }

        [Inject]
        public GameLoca Loca { get; set; }

        [Inject]
        public GameConversion Conversion { get; set; }

        public bool IsOwnClub()
        {
            var ownClub = DataStorage.Get<ClubEntity>();
            if (ownClub == null || Club == null) return false;
            return ownClub.Id == Club.Id;
        }

        public void SetClub(ClubEntity club)
        {
            Club = club;
        }

        /// <summary>
        /// A null player skips the values, but the button states are still reset.
        /// </summary>
        public void SetData(IPlayerMarketValuesEntity player) 
        {
            _player = player;
            if (player != null) SetProps();
            SetDefaultButtonStates();
        }

        /// <summary>
        /// Negative amounts turn both texts red and put the minus before the currency symbol.
        /// Example: -1500 gives "-" plus the symbol, and the value text gets 1500 formatted by
        /// NumToString.
        /// </summary>
        private void SetFormattedTextValue(Text txtSign, Text txtValue, int value)
        {
		    var signColor = (value < 0 ? ViewGlobals.ColorRed : ViewGlobals.ColorTextDefault);
            txtValue.color = signColor;
		    txtSign.color = signColor;

		    var val = (value < 0 ? -value : value);
		    var valSign = (value < 0 ? "-" : string.Empty);

			txtSign.text = $"{valSign}{Conversion.SelectedCurrencySymbol}";
		    txtValue.text = Conversion.NumToString(val, 0);
        }

		private void SetProps() {
            if (IsOwnClub() == false) return;

            SetFormattedTextValue(_txtMvCurrency, _txtMvValue, _player.SalesValue);
            // The payoff is the current sale value minus the market value, so it is negative when
            // selling now yields less.
            SetFormattedTextValue(_txtPayoffCurrency, _txtPayoffValue, _player.SalesValueCurrent - _player.SalesValue);
            SetFormattedTextValue(_txtSvCurrency, _txtSvValue, _player.SalesValueCurrent);

			var payoffInfoText = Loca.GetText("text_payoff_info", new Dictionary<string, object> { { "days", _player.SalesValueReducedDays } });
			// The reduced-value notice shows only while reduced days remain; otherwise the text is
			// empty.
			_txtPayoffInfo.text = _player.SalesValueReducedDays > 0 ? payoffInfoText : string.Empty;
		}

        private bool IsSaleable() {
            if (IsOwnClub() == false) return false;
            // The team must have strictly more players than MinSquadSize. With a minimum of 18, a
            // squad of 18 cannot sell.
            return PlayersInTeam > DataStorage.Get<ConfigGameEntity>().MinSquadSize;
        }

        private void SetDefaultButtonStates() {
            if (IsOwnClub() == false) return;
            
            if (_confirmButton.gameObject.activeSelf) _confirmButton.gameObject.SetActive(false);

		    bool isSaleable = IsSaleable();
		    if (!isSaleable && _btnOk.gameObject.activeSelf) {
			    _btnOk.gameObject.SetActive(false);  
		    } else if (isSaleable && !_btnOk.gameObject.activeSelf) {
				_btnOk.gameObject.SetActive(true);
	    	}
        }

        /// <summary>
        /// The confirm listener is added here and removed in OnConfirmClick, so each press is
        /// paired with one answer.
        /// </summary>
        public void OnOkBtn()
        {
            if (IsOwnClub() == false) return;

            _confirmButton.OnClicked.AddListener(OnConfirmClick);
			_btnOk.gameObject.SetActive(false);
			_confirmButton.gameObject.SetActive(true);
        }

        /// <summary>
        /// A cancel restores the OK button through SetDefaultButtonStates; a confirm leaves both
        /// buttons hidden and dispatches the sale signal.
        /// </summary>
        protected void OnConfirmClick(bool confirmed) {
            if (IsOwnClub() == false) return;

            _confirmButton.OnClicked.RemoveListener(OnConfirmClick);
            _confirmButton.gameObject.SetActive(false);
			
            if (confirmed) SellPlayerSignal.Dispatch();
			else SetDefaultButtonStates();
        }
	} 
}
