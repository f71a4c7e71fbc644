/*
 * Fills one row of a transfer history list from a TransferHistoryEntity: a bought or sold status
 * icon, a background striped by list position, and the date, short name, age, sales value and
 * market value formatted through GameConversion.
 */
using ELVABEX.MVCS.Controller;
using ELVABEX.MVCS.Model;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace ELVABEX.MVCS.View {
    public class TransferHistoryRowItem : ViewWidget {
        [FormerlySerializedAs("ImgBg")] [SerializeField]
        private Image _imgBg;

        [SerializeField]
        private Image _imgStatus;

        /// <summary>
        /// Position in the list; only its parity is used, for the background stripe.
        /// </summary>
        private int _listNum;
        private TransferHistoryEntity _historyplayer;

        [SerializeField]
        private Text _txtDate;

        [SerializeField]
        private Text _txtName;

        [SerializeField]
        private Text _txtAge;

        [SerializeField]
        private Text _txtMv;

        [SerializeField]
        private Text _txtSv;

        public TransferHistoryEntity Historyplayer { get { return _historyplayer; } }

        [Inject]
        public IAssetManager AssetManager { get; set; }

        [Inject]
        public GameConversion Conversion { get; set; }

        [Inject]
        public IDataStorage DataStorage { get; set; }

        [Inject]
        public GameTime GameTime { get; set; }

        [Inject]
        public GameLoca Loca { get; set; }

        [Inject]
        public ViewController ViewController { get; set; }

        public void SetPlayer(TransferHistoryEntity player, int listNum = 0) {
            _historyplayer = player;
            _listNum = listNum;
            UpdateItem();
        }

        /// <summary>
        /// Keeps the stored list position, so the stripe color does not change.
        /// </summary>
        public void UpdatePlayer(TransferHistoryEntity player) {
            _historyplayer = player;
            UpdateItem();
        }

        /// <summary>
        /// Only Bought and Sold set an icon; any other status leaves the previous sprite and color
        /// in place.
        /// </summary>
        public void SetStatus() {
            if (_historyplayer == null) return;
            switch (_historyplayer.Status) {
                case TransferHistoryEntity.TransferStatus.Bought:
                    _imgStatus.sprite = AssetManager.GetSprite("transfer_player_bought");
                    _imgStatus.color = ViewGlobals.ColorGreen;
                    break;
                case TransferHistoryEntity.TransferStatus.Sold:
                    _imgStatus.sprite = AssetManager.GetSprite("transfer_player_sold");
                    _imgStatus.color = ViewGlobals.ColorRed;
                    break;
            }
        }

        private void UpdateItem() {
            if (_historyplayer == null) return;

            SetStatus();

            // Even positions get light grey and odd ones white, e.g. 0 and 2 grey, 1 white.
            _imgBg.color = _listNum % 2 == 0 ? ViewGlobals.ColorGreyLight : ViewGlobals.ColorWhite;
            // The stamp is shifted by the game's UTC offset in seconds before it is formatted.
            _txtDate.text = Conversion.StampToDayMonthYear(
                _historyplayer.TransferStamp.AddSeconds(GameTime.GetUtcOffset()));
            // Shows the first name's initial plus the surname; the first name must not be empty,
            // or Substring throws.
            _txtName.text = string.Format("{0}. {1}", _historyplayer.Firstname.Substring(0, 1),
                _historyplayer.Surname);
            _txtAge.text = Conversion.NumToString(_historyplayer.Age, 0);
            _txtSv.text = string.Format("{0} {1}", Conversion.SelectedCurrencySymbol,
                Conversion.NumToString(_historyplayer.SalesValue, 0));
            _txtMv.text = string.Format("{0} {1}", Conversion.SelectedCurrencySymbol, Conversion.NumToString(_historyplayer.MarketValue,0));
        }
    }
}
