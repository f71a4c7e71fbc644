using System.Text;
using ELVABEX.MVCS.Model;
using FluorineFx;
using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.UI;

namespace ELVABEX.MVCS.View.Events
{
    /// <summary>
    /// Panel for a won league: the trophy and the rewards, one line each, with a collect button
    /// while the event has not been passed.
    /// </summary>
    public class UserEventLeagueChampion : ViewWidget
    {
        public Signal OnCollect = new Signal();

        [Inject]
        public GameLoca Loca { get; set; }

        [SerializeField]
        private Button _btnCollect;

        [SerializeField]
        private Image _imgTrophy;

        [SerializeField]
        private Text _txtRewards;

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

        public void SetData(ClubUserEventEntity userEvent, bool passed)
        {
            var rewards = new StringBuilder();
            if (userEvent.Rewards != null)
            {
                foreach (var reward in userEvent.Rewards)
                {
                    var rewardEntity = new MatchRewardEntity(reward as ASObject);
                    rewards.AppendLine(string.Format("{0} {1}", rewardEntity.Amount, Loca.GetText("label_" + rewardEntity.RewardType)));
                }
            }
            _txtRewards.text = rewards.ToString();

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
