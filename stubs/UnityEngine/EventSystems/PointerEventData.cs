// Stand-in for the engine's UnityEngine.EventSystems.PointerEventData: where a pointer is, which
// button it uses and which objects it pressed or drags. Filled by UnityEngine.StandIn.Finger.
namespace UnityEngine.EventSystems
{
    public class PointerEventData : BaseEventData
    {
        public enum InputButton
        {
            Left = 0,
            Right = 1,
            Middle = 2
        }

        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
        }

        public InputButton button { get; set; }

        /// <summary>Current pointer position in screen pixels.</summary>
        public Vector2 position { get; set; }

        /// <summary>Movement since the last update.</summary>
        public Vector2 delta { get; set; }

        /// <summary>Object that received the press (the pointer-down handler, else the click handler).</summary>
        public GameObject pointerPress { get; set; }

        /// <summary>Object that is being dragged, if any.</summary>
        public GameObject pointerDrag { get; set; }
    }
}
