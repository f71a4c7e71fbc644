// Stand-in for the VoxelBusters native plugins (VoxelBusters.NativePlugins): the device's native
// services are not rebuilt. It answers as a device without push notifications: registering for
// remote notifications reports an error on the next frame and never yields a device token, and no
// notification is ever received.
using System.Collections;

namespace VoxelBusters.NativePlugins
{
    [System.Flags]
    public enum NotificationType
    {
        Badge = 1,
        Sound = 2,
        Alert = 4
    }

    /// <summary>A notification as the device delivers it.</summary>
    public class CrossPlatformNotification
    {
        public IDictionary UserInfo { get; set; }
    }

    /// <summary>A store product as the native billing plugin describes it; nothing fills it here.</summary>
    public class BillingProduct
    {
    }

    public class NotificationService
    {
        public delegate void RegisterForRemoteNotificationCompletion(string deviceToken, string error);

        public delegate void ReceivedNotificationResponse(CrossPlatformNotification notification);

        /// <summary>Raised with the device token, or with an error when there is none.</summary>
        public static event RegisterForRemoteNotificationCompletion DidFinishRegisterForRemoteNotificationEvent;

        /// <summary>Never raised: this device receives no remote notifications.</summary>
        public static event ReceivedNotificationResponse DidReceiveRemoteNotificationEvent
        {
            add { }
            remove { }
        }

        /// <summary>Accepted and dropped: no notification service on this device.</summary>
        public void RegisterNotificationTypes(NotificationType notificationTypes)
        {
        }

        /// <summary>Reports on the next frame that remote notifications are not available.</summary>
        public void RegisterForRemoteNotifications()
        {
            UnityEngine.StandIn.Player.Post(() =>
            {
                RegisterForRemoteNotificationCompletion handler = DidFinishRegisterForRemoteNotificationEvent;
                if (handler != null)
                {
                    handler(null, "Remote notifications are not available on this device.");
                }
            });
        }
    }

    public static class NPBinding
    {
        private static readonly NotificationService Service = new NotificationService();

        public static NotificationService NotificationService
        {
            get { return Service; }
        }
    }
}
