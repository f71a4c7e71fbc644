// Stand-in for engine namespaces the game only imports (SceneManagement, U2D) or names under
// #if UNITY_IOS (iOS): one small type each, no behaviour.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
    }
}

namespace UnityEngine.U2D
{
    public class SpriteAtlas : Object
    {
    }
}

namespace UnityEngine.iOS
{
    [System.Flags]
    public enum NotificationType
    {
        None = 0,
        Badge = 1,
        Sound = 2,
        Alert = 4
    }

    public static class NotificationServices
    {
    }
}
