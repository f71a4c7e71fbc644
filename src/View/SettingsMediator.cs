/*
 * Loads the account's push-notification filter from the server on registration, feeds it to the
 * settings view and sends the user's saved changes back. Three values are kept: the server entity,
 * the filter last submitted and the filter last confirmed by a successful save. When the view is
 * shown or a save returns, the view is re-initialised from the submitted filter if there is one,
 * otherwise from the server entity. Each re-initialisation also resets the view's baseline.
 */
using ELVABEX.MVCS.Controller;
using ELVABEX.MVCS.Model;
using strange.extensions.mediation.impl;

namespace ELVABEX.MVCS.View
{
    [Mediates(typeof(SettingsView))]
    public class SettingsMediator : Mediator
    {
        [Inject]
        public AccountSettingPushNotificationRequestSignal SettingPushNotificationRequestSignal { get; set; }

        [Inject]
        public AccountSettingPushNotificationResponseSignal SettingPushNotificationResponseSignal { get; set; }

        [Inject]
        public SetPushNotificationSettingRequestSignal SetPushNotificationSettingRequestSignal { get; set; }

        [Inject]
        public SetPushNotificationSettingResponseSignal SetPushNotificationSettingResponseSignal { get; set; }

        [Inject]
        public SettingsView View { get; set; }

        /// <summary>
        /// The filter the user last submitted. When a save fails it goes back to the last saved
        /// filter, and it wins over the server setting when the view is shown again.
        /// </summary>
        private PushNotificationFilterVo _lastFilterVo;
        /// <summary>
        /// Filter confirmed by the last successful save. It stays null until a save succeeds, and
        /// it is the value a failed save rolls back to.
        /// </summary>
        private PushNotificationFilterVo _savedFilterVo;
        /// <summary>
        /// Server setting. Its Id addresses the save request, so no save is sent before it arrives.
        /// </summary>
        private AccountSettingPushNotificationEntity _settingPushNotification;

        public override void OnRegister()
        {
            View.ShownSignal.AddListener(OnViewShown);
            View.OnNotificationsChanged.AddListener(OnNotificationsChanged);

            // AddOnce is registered before Dispatch, so a response raised during the dispatch is
            // still caught and only the first response is handled.
            SettingPushNotificationResponseSignal.AddOnce(OnPushNotificationSettingsReceived);
            SettingPushNotificationRequestSignal.Dispatch();
        }

        public override void OnRemove()
        {
            View.ShownSignal.RemoveListener(OnViewShown);
            View.OnNotificationsChanged.RemoveListener(OnNotificationsChanged);
            SettingPushNotificationResponseSignal.RemoveListener(OnPushNotificationSettingsReceived);
            SetPushNotificationSettingResponseSignal.RemoveListener(OnSaveResponse);
        }

        private void OnViewShown()
        {
            // If neither value exists yet the view is left as it is;
            // OnPushNotificationSettingsReceived initialises it once the setting arrives.
            if (_lastFilterVo != null)
            {
                View.Init(_lastFilterVo.RegisterForChallenge, _lastFilterVo.RegisterForClub, _lastFilterVo.RegisterForLiveticker, _lastFilterVo.RegisterForMatchSchedule, _lastFilterVo.RegisterForPlayer);
            }
            else if (_settingPushNotification != null)
            {
                // The entity's match-event group fills the view's liveticker toggle.
                View.Init(_settingPushNotification.FilterGroupChallenge, _settingPushNotification.FilterGroupClub, _settingPushNotification.FilterGroupMatchEvent, _settingPushNotification.FilterGroupMatchSchedule, _settingPushNotification.FilterGroupPlayer);
            }
        }

        private void OnPushNotificationSettingsReceived(AccountSettingPushNotificationEntity setting)
        {
            // A null response leaves both the view and the stored state untouched.
            if (setting == null)
                return;

            _settingPushNotification = setting;

            View.Init(_settingPushNotification.FilterGroupChallenge, _settingPushNotification.FilterGroupClub, _settingPushNotification.FilterGroupMatchEvent, _settingPushNotification.FilterGroupMatchSchedule, _settingPushNotification.FilterGroupPlayer);
        }

        private void OnNotificationsChanged(PushNotificationFilterVo filterVo)
        {
            // The filter is stored before the entity check. An edit made before the setting
            // arrives is therefore not sent, but it still wins the next time the view is shown.
            _lastFilterVo = filterVo;

            if (_settingPushNotification == null)
                return;
            
            // A one-shot listener is added for each save, registered before the request is
            // dispatched.
            SetPushNotificationSettingResponseSignal.AddOnce(OnSaveResponse);
            SetPushNotificationSettingRequestSignal.Dispatch(_settingPushNotification.Id, filterVo);
        }

        private void OnSaveResponse(bool success)
        {
            if (success)
            {
                _savedFilterVo = _lastFilterVo;
                // Re-initialising sets the view's baseline to the saved values, which disables its
                // save button.
                View.Init(_lastFilterVo.RegisterForChallenge, _lastFilterVo.RegisterForClub, _lastFilterVo.RegisterForLiveticker, _lastFilterVo.RegisterForMatchSchedule, _lastFilterVo.RegisterForPlayer);
            }
            else
            {
                // On failure the view goes back to the last saved values and the local edit is
                // dropped.
                _lastFilterVo = _savedFilterVo;
                // With no earlier successful save, the view falls back to the server entity. The
                // entity is non-null here because a save is only requested once it exists.
                if (_lastFilterVo != null)
                    View.Init(_lastFilterVo.RegisterForChallenge, _lastFilterVo.RegisterForClub, _lastFilterVo.RegisterForLiveticker, _lastFilterVo.RegisterForMatchSchedule, _lastFilterVo.RegisterForPlayer);
                else
                    View.Init(_settingPushNotification.FilterGroupChallenge, _settingPushNotification.FilterGroupClub, _settingPushNotification.FilterGroupMatchEvent, _settingPushNotification.FilterGroupMatchSchedule, _settingPushNotification.FilterGroupPlayer);
            }
        }
    }
}
