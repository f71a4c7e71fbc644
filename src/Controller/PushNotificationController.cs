/*
 * Turns a remote push notification received while the app is paused into a view change.
 * PostConstruct subscribes to pause-state changes; pausing subscribes the handler to the
 * notification service, resuming removes it, and the handler also unsubscribes itself after the
 * first notification. Nothing happens when the user is not logged in or the notification has no
 * UserInfo. A lineup or liveticker context opens that view for the stored match, and every other
 * case opens the home view of the stored club.
 */
using ELVABEX.MVCS.Model;
using ELVABEX.MVCS.View;
using System;
using UnityEngine;
using VoxelBusters.NativePlugins;

namespace ELVABEX.MVCS.Controller
{
    public class PushNotificationController
    {
        /// <summary>
        /// Codes compared with the notification's "context" value; only LineupIndex and
        /// LivetickerContextIndex are checked below, so BuildingContextIndex, StaffContextIndex and
        /// any other value lead to the home view.
        /// </summary>
        private const int BuildingContextIndex = 1;
        private const int LineupIndex = 4;
        private const int LivetickerContextIndex = 2;
        private const int StaffContextIndex = 3;

        [Inject]
        public ApplicationPauseStateChanged ApplicationPauseStateChanged { get; set; }

        [Inject]
        public ChangeViewSignal ChangeViewSignal { get; set; }

        [Inject]
        public IDataStorage DataStorage { get; set; }

        [Inject]
        public LivetickerController LivetickerController { get; set; }

        [PostConstruct]
        public void PostConstruct()
        {
            // Notification listening depends entirely on pause state, so no notification handler
            // is attached until the app pauses for the first time.
            ApplicationPauseStateChanged.AddListener(OnPauseStateChanged);
        }

        private void OnPauseStateChanged(bool paused)
        {
            if (paused) {
                Debug.Log("### Application paused. Listening for notifications!");

                StartListeningForNotifications();
            } else {
                Debug.Log("### Application active. Stop listening for notifications!");

                // Once the app is active again, notifications are no longer turned into view
                // changes.
                NotificationService.DidReceiveRemoteNotificationEvent -= OnRemoteNotificationReceived;
            }
        }

        private void StartListeningForNotifications()
        {
            // Removing before adding keeps a single subscription when pause is reported several
            // times; removing a handler that is not attached does nothing.
            NotificationService.DidReceiveRemoteNotificationEvent -= OnRemoteNotificationReceived;
            NotificationService.DidReceiveRemoteNotificationEvent += OnRemoteNotificationReceived;
        }

        private void OnRemoteNotificationReceived(CrossPlatformNotification notification)
        {
            // Each subscription handles at most one notification; a further one needs another
            // pause to re-subscribe.
            NotificationService.DidReceiveRemoteNotificationEvent -= OnRemoteNotificationReceived;

            if (!DataStorage.IsLoggedIn || notification.UserInfo == null) {
                return;
            }

            // Convert.ToInt32 and Convert.ToUInt32 turn a null value into 0, which matches no
            // context and leads to the home view; non-numeric text throws a FormatException.
            int context = Convert.ToInt32(notification.UserInfo["context"]);
            uint contextId = Convert.ToUInt32(notification.UserInfo["context_id"]);

            Debug.Log("### Received notification for context " + context + " with id " + contextId);

            ClubEntity clubEntity = DataStorage.Get<ClubEntity>();

            // Example: context 4 opens LineupView and context 2 opens LivetickerView, each only
            // when the match is already held in DataStorage.
            if (context == LineupIndex || context == LivetickerContextIndex) {
                // The stored match key is built from the "match" prefix, the club's shard and the pushed id.
                string matchEntityId = Entity.CombineId("match", clubEntity.Ccode, contextId);

                Debug.Log("### Received PN for match with id: " + matchEntityId);

                MatchEntity matchEntity = DataStorage.Get<MatchEntity>(matchEntityId);

                // A match absent from storage falls through to the home view below.
                if (matchEntity != null) {
                    // The two CreateViewParams calls take club id and match in opposite order, so
                    // swapping the view type also means swapping these arguments.
                    ChangeViewSignal.Dispatch(new ChangeViewVo(
                        context == LineupIndex ? typeof(LineupView) : typeof(LivetickerView),
                        context == LineupIndex ?
                            LineupViewMediator.CreateViewParams(GetType(), clubEntity.Id, matchEntity) :
                            LivetickerMediator.CreateViewParams(GetType(), matchEntity, clubEntity.Id),
                        clubEntity.Id,
                        false));

                    return;
                }
            }

            // Fallback for other contexts and for matches not in storage: the home view of the
            // stored club.
            ChangeViewSignal.Dispatch(new ChangeViewVo(
                typeof(HomeView),
                new ViewParams(GetType()) {
                    { "ClubId", clubEntity.Id }
                },
                clubEntity.Id,
                false));
        }
    }
}
