/*
 * Shows the top-player offer for a club user event. SetData sets a fixed localized title and shows
 * the card named "top_player" from the CardsAggregate in DataStorage. It also shows the price from
 * the event's Loca "price" entry. The shop button listener lives from Start to OnDestroy, and the
 * button is visible only while Passed is zero. A click dispatches OnAction with the stored event's
 * GoTo and Param.
 */
using ELVABEX.MVCS.Model;
using ELVABEX.MVCS.View.Shop;
using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.UI;

namespace ELVABEX.MVCS.View.Events
{
    public class UserEventTopPlayer : ViewWidget
    {
        [Inject]
        public GameConversion Conversion { get; set; }

        [Inject]
        public GameLoca Loca { get; set; }

        [Inject]
        public IDataStorage DataStorage { get; set; }

        [Inject]
        public GameTime Time { get; set; }

        [SerializeField]
        private BoosterCard _boosterCard;

        [SerializeField]
        private Button _btnGotoShop;

        [SerializeField]
        private ShopPriceLabel _priceLabel;

        [SerializeField]
        private Text _txtName;

        public Signal<string, uint> OnAction = new Signal<string, uint>();

        private ClubUserEventEntity _userEvent;

        protected override void Start()
        {
            base.Start();
            _btnGotoShop.onClick.AddListener(OnActionClicked);
        }

        protected override void OnDestroy()
        {
            _btnGotoShop.onClick.RemoveListener(OnActionClicked);
            base.OnDestroy();
        }

        public void SetData(ClubUserEventEntity userEvent)
        {
            _userEvent = userEvent;
            _txtName.text = Loca.GetText("label_tutorial_topplayer_offer");
            _boosterCard.SetData(DataStorage.Get<CardsAggregate>().GetCardByName("top_player"));
            // The Loca price is converted to int and formatted by Conversion.NumToString before
            // being passed to the label.
            _priceLabel.SetPrice(Conversion.NumToString(System.Convert.ToInt32(_userEvent.Loca["price"])), true);

            // The button text uses the same "label_" plus GoToLabel key scheme as the stars offer.
            _btnGotoShop.GetComponentInChildren<Text>().text = Loca.GetText("label_" + _userEvent.Data.GoToLabel);
            _btnGotoShop.gameObject.SetActive(_userEvent.Passed == 0);
        }

        private void OnActionClicked()
        {
            // Sends the values of the event given to the most recent SetData call.
            OnAction.Dispatch(_userEvent.Data.GoTo, _userEvent.Param);
        }
    }
}
