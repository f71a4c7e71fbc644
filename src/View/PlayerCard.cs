using ELVABEX.MVCS.Controller;
using ELVABEX.MVCS.Model;
using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.UI;

namespace ELVABEX.MVCS.View
{
    /// <summary>
    /// A large player card for the swipeable card rows: portrait, name, number, strength, cards and
    /// a lineup indicator. A tap dispatches OnPlayerClicked with the card's player.
    /// </summary>
    public class PlayerCard : ViewWidget
    {
        public Signal<IPlayerMarketValuesEntity> OnPlayerClicked = new Signal<IPlayerMarketValuesEntity>();

        [Inject]
        public IAssetManager AssetManager { get; set; }

        [Inject]
        public IDataStorage DataStorage { get; set; }

        [SerializeField]
        private Button _btnCard;

        [SerializeField]
        private PlayerPortrait _portrait;

        [SerializeField]
        private Image _imgOutline;

        [SerializeField]
        private Image _imgLineupIndicator;

        [SerializeField]
        private Text _txtName;

        [SerializeField]
        private Text _txtNumber;

        [SerializeField]
        private Text _txtStrength;

        [SerializeField]
        private Text _txtYellowCards;

        [SerializeField]
        private Text _txtRedCards;

        private IPlayerMarketValuesEntity _player;

        public IPlayerMarketValuesEntity Player
        {
            get { return _player; }
        }

        protected override void Awake()
        {
            base.Awake();

            // No card is outlined or marked as in the lineup until told so.
            _imgOutline.enabled = false;
            _imgLineupIndicator.enabled = false;
        }

        protected override void Start()
        {
            base.Start();

            _btnCard.onClick.AddListener(OnCardClicked);
        }

        protected override void OnDestroy()
        {
            _btnCard.onClick.RemoveListener(OnCardClicked);

            base.OnDestroy();
        }

        public void SetPlayer(IPlayerMarketValuesEntity player)
        {
            _player = player;
            _txtName.text = player.Firstname + " " + player.Surname;
            _txtNumber.text = player.TrikotNumber.ToString();
            _txtStrength.text = Mathf.RoundToInt(player.Strength).ToString();
        }

        public void SetOutline(bool outlined)
        {
            _imgOutline.enabled = outlined;
        }

        public bool IsOutlined()
        {
            return _imgOutline.enabled;
        }

        /// <summary>
        /// Loads the player's face into the portrait; a face arriving after the player changed is
        /// ignored.
        /// </summary>
        public void UpdateFace()
        {
            if (_player == null)
            {
                return;
            }

            string faceUrl = DataStorage.Get<ConfigGeneralEntity>().GetFaceUrl(_player.PicUrl);
            AssetManager.LoadImage(faceUrl, (url, face) =>
                                            {
                                                if (this != null && _player != null && url == DataStorage.Get<ConfigGeneralEntity>().GetFaceUrl(_player.PicUrl))
                                                {
                                                    _portrait.SetFace(face);
                                                }
                                            });
        }

        public void SetJersey(Sprite pattern, Color primary, Color secondary)
        {
            _portrait.SetJersey(pattern, primary, secondary);
        }

        /// <summary>
        /// Shows the cards of the competition; the yellow count is shown against its suspension
        /// limit, e.g. "2/3".
        /// </summary>
        public void SetCards(int yellow, int red, int yellowLimit)
        {
            _txtYellowCards.text = yellow + "/" + yellowLimit;
            _txtYellowCards.enabled = yellow > 0;
            _txtRedCards.text = red.ToString();
            _txtRedCards.enabled = red > 0;
        }

        public void ShowLineupIndicator(bool inLineup)
        {
            _imgLineupIndicator.enabled = inLineup;
        }

        private void OnCardClicked()
        {
            OnPlayerClicked.Dispatch(_player);
        }
    }
}
