// Stand-in for the engine's UnityEngine.Canvas: the root a UI is drawn in. Nothing is drawn, so
// forcing a canvas update has nothing to do.
namespace UnityEngine
{
    public sealed class Canvas : Behaviour
    {
        public static void ForceUpdateCanvases()
        {
        }
    }
}
