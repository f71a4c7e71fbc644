using System.Text;
using ELVABEX.MVCS.Model;
using FluorineFx;
using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.UI;

namespace ELVABEX.MVCS.View.Events
{
    /// <summary>
    /// Panel for a present (incentive): the package's items, one line each, with a collect button
    /// while the event has not been passed.
    /// </summary>
    public class UserEventIncentive : ViewWidget
    {
        public Signal OnCollect = new Signal();

        [Inject]
        public GameLoca Loca { get; set; }

        [SerializeField]
        private Button _btnCollect;

        [SerializeField]
        private Text _txtItems;

        protected override void Start()
        {
            base.Start();

            _btnCollect.onClick.AddListener(OnCollectClicked);
        }

        protected override void OnDestroy()
        {
            _btnCollect.onClick.RemoveListener(OnCollectClicked);

            base.OnDestroy();
        }

        /// <summary>
        /// Expects the first reward to hold the incentive under "entity", as UserEventWidget does.
        /// </summary>
        public void SetData(ClubUserEventEntity userEvent, bool passed)
        {
            var rewardData = (ASObject) userEvent.Rewards[0];
            var incentive = new IncentiveEntity((ASObject) rewardData["entity"]);

            var items = new StringBuilder();
            foreach (var item in incentive.PackageItems)
            {
                items.AppendLine(string.Format("{0} {1}", item.Amount, Loca.GetText("label_" + item.PackageType)));
            }
            _txtItems.text = items.ToString();

            // A passed event was collected already; its button stays hidden.
            _btnCollect.gameObject.SetActive(!passed);
            _btnCollect.interactable = !passed;
        }

        private void OnCollectClicked()
        {
            // Disabled until the next SetData so one click dispatches only once.
            _btnCollect.interactable = false;

            OnCollect.Dispatch();
        }
    }
}
