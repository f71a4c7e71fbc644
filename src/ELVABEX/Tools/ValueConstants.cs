using UnityEngine;

namespace ELVABEX.Tools
{
    /// <summary>
    /// Shared vector values, so they are not built anew on each use.
    /// </summary>
    public static class ValueConstants
    {
        public static readonly Vector3 ZeroXyz = Vector3.zero;
        public static readonly Vector2 ZeroXy = Vector2.zero;
        public static readonly Vector3 Forward = Vector3.forward;
    }
}
