using System.Text;
using ELVABEX.MVCS.Model;
using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.UI;

namespace ELVABEX.MVCS.View.Events
{
    /// <summary>
    /// Panel for a global shop offer: package name, items and price, with a button that activates
    /// the offer. Its mediator fills it from the view params and sends the activation; OnAction
    /// then leads to the event's destination.
    /// </summary>
    public class UserEventGlobalOffer : ViewWidget
    {
        public Signal<string, uint> OnAction = new Signal<string, uint>();

        /// <summary>
        /// Dispatched when the activate button is clicked.
        /// </summary>
        public Signal OnActivate = new Signal();

        [Inject]
        public GameConversion Conversion { get; set; }

        [Inject]
        public GameLoca Loca { get; set; }

        [SerializeField]
        private Button _btnActivate;

        [SerializeField]
        private Text _txtItems;

        [SerializeField]
        private Text _txtName;

        [SerializeField]
        private Text _txtPrice;

        protected override void Start()
        {
            base.Start();

            _btnActivate.onClick.AddListener(OnActivateClicked);
        }

        protected override void OnDestroy()
        {
            _btnActivate.onClick.RemoveListener(OnActivateClicked);

            base.OnDestroy();
        }

        /// <summary>
        /// Shows the offer; the button is shown only while the event has not been passed.
        /// </summary>
        public void SetData(ClubUserEventEntity userEvent, GlobalOfferEntity offer)
        {
            _txtName.text = offer.PackageName;

            var items = new StringBuilder();
            foreach (var item in offer.PackageItems)
            {
                items.AppendLine(string.Format("{0} {1}", item.Amount, Loca.GetText("label_" + item.PackageType)));
            }
            _txtItems.text = items.ToString();
            _txtPrice.text = Conversion.NumToString(offer.Price, 0);

            _btnActivate.gameObject.SetActive(userEvent.Passed == 0);
            _btnActivate.interactable = userEvent.Passed == 0;
        }

        private void OnActivateClicked()
        {
            // Disabled until the next SetData so one click activates only once.
            _btnActivate.interactable = false;

            OnActivate.Dispatch();
        }
    }
}
