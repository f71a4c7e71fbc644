/*
 * Shows five push-notification toggles and a save button that is enabled only while the toggles
 * differ from the baseline set by Init. Pressing save disables the button and dispatches the
 * toggle values as a new filter. The mediator answers by calling Init again, which moves the
 * baseline to the shown values.
 */
using ELVABEX.MVCS.Model;
using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace ELVABEX.MVCS.View
{
    public class SettingsView : ViewWidget
    {
        public Signal<PushNotificationFilterVo> OnNotificationsChanged = new Signal<PushNotificationFilterVo>();

        [SerializeField]
        private Button _btnSave;

        /// <summary>
        /// Baseline for change detection, replaced on every Init call.
        /// </summary>
        private PushNotificationFilterVo _currentFilter;

        [SerializeField]
        private Toggle _tglPushChallenge;

        [SerializeField]
        private Toggle _tglPushClub;

        [SerializeField]
        private Toggle _tglPushLiveticker;

        [SerializeField]
        private Toggle _tglPushMatchSchedule;

        [SerializeField]
        private Toggle _tglPushPlayer;

        protected override void Start()
        {
            base.Start();

            _btnSave.onClick.AddListener(OnSaveClicked);

            _tglPushChallenge.onValueChanged.AddListener(OnPushNotificationsChanged);
            _tglPushClub.onValueChanged.AddListener(OnPushNotificationsChanged);
            _tglPushLiveticker.onValueChanged.AddListener(OnPushNotificationsChanged);
            _tglPushMatchSchedule.onValueChanged.AddListener(OnPushNotificationsChanged);
            _tglPushPlayer.onValueChanged.AddListener(OnPushNotificationsChanged);
        }

        protected override void OnDestroy()
        {
            _btnSave.onClick.RemoveListener(OnSaveClicked);

            _tglPushChallenge.onValueChanged.RemoveListener(OnPushNotificationsChanged);
            _tglPushClub.onValueChanged.RemoveListener(OnPushNotificationsChanged);
            _tglPushLiveticker.onValueChanged.RemoveListener(OnPushNotificationsChanged);
            _tglPushMatchSchedule.onValueChanged.RemoveListener(OnPushNotificationsChanged);
            _tglPushPlayer.onValueChanged.RemoveListener(OnPushNotificationsChanged);

            base.OnDestroy();
        }

        public void Init(bool challenge, bool club, bool liveticker, bool matchSchedule, bool player)
        {
            // The baseline is set before the toggles so that the change listeners fired by the
            // assignments below compare against the new values.
            _currentFilter = new PushNotificationFilterVo(challenge, club, liveticker, matchSchedule, player);

            _tglPushChallenge.isOn = _currentFilter.RegisterForChallenge;
            _tglPushClub.isOn = _currentFilter.RegisterForClub;
            _tglPushLiveticker.isOn = _currentFilter.RegisterForLiveticker;
            _tglPushMatchSchedule.isOn = _currentFilter.RegisterForMatchSchedule;
            _tglPushPlayer.isOn = _currentFilter.RegisterForPlayer;

            // Setting isOn to its current value fires no change event, so the button state is
            // recomputed here explicitly; the argument is ignored.
            OnPushNotificationsChanged(false);
        }

        private void OnPushNotificationsChanged(bool isOn)
        {
            // The toggle's own value is not used. Every toggle is compared with the baseline, so
            // turning one on and back off disables the button again.
            _btnSave.interactable = _tglPushChallenge.isOn != _currentFilter.RegisterForChallenge
                                    || _tglPushClub.isOn != _currentFilter.RegisterForClub
                                    || _tglPushLiveticker.isOn != _currentFilter.RegisterForLiveticker
                                    || _tglPushMatchSchedule.isOn != _currentFilter.RegisterForMatchSchedule
                                    || _tglPushPlayer.isOn != _currentFilter.RegisterForPlayer;
        }

        private void OnSaveClicked()
        {
            // The button stays disabled until the next Init. The dispatched filter is a new
            // snapshot of the toggles, separate from the baseline.
            _btnSave.interactable = false;
            OnNotificationsChanged.Dispatch(new PushNotificationFilterVo(_tglPushChallenge.isOn, _tglPushClub.isOn, _tglPushLiveticker.isOn, _tglPushMatchSchedule.isOn, _tglPushPlayer.isOn));
        }
    }
}
