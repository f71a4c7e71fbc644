// Stand-in for the VoxelBusters native plugins (VoxelBusters.NativePlugins): the device's native
// services are not rebuilt. It answers as a device with push notifications: registering for remote
// notifications yields, on the next frame, the device token it made up for this device, and a remote
// notification the host delivers (its payload as JSON) raises the receive event, which reaches the
// game only while the game listens to it.
using System.Collections;
using System.Linq;
using System.Text.Json;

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

        /// <summary>Raised with each remote notification the device receives.</summary>
        public static event ReceivedNotificationResponse DidReceiveRemoteNotificationEvent;

        /// <summary>This device's token, made up once.</summary>
        private static readonly string DeviceToken = System.Guid.NewGuid().ToString("N");

        /// <summary>Accepted: the device shows every kind.</summary>
        public void RegisterNotificationTypes(NotificationType notificationTypes)
        {
        }

        /// <summary>Reports the device token on the next frame.</summary>
        public void RegisterForRemoteNotifications()
        {
            UnityEngine.StandIn.Player.Post(() =>
            {
                RegisterForRemoteNotificationCompletion handler = DidFinishRegisterForRemoteNotificationEvent;
                if (handler != null)
                {
                    handler(DeviceToken, null);
                }
            });
        }

        /// <summary>The device receives a remote notification: its payload (a JSON object) becomes the
        /// notification's user info, and the receive event is raised for whoever listens now.</summary>
        public static void ReceiveRemoteNotification(string json)
        {
            ReceivedNotificationResponse handler = DidReceiveRemoteNotificationEvent;
            if (handler != null)
            {
                using (JsonDocument payload = JsonDocument.Parse(json))
                {
                    handler(new CrossPlatformNotification { UserInfo = (IDictionary)Value(payload.RootElement) });
                }
            }
        }

        private static object Value(JsonElement element)
        {
            switch (element.ValueKind)
            {
                case JsonValueKind.Object: return element.EnumerateObject().ToDictionary(property => property.Name, property => Value(property.Value));
                case JsonValueKind.Array: return element.EnumerateArray().Select(Value).ToList();
                case JsonValueKind.String: return element.GetString();
                case JsonValueKind.Number: return element.TryGetInt64(out long number) ? number : element.GetDouble();
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                default: return null;
            }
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
