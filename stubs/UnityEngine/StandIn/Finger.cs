// Stand-in for the player's finger on the engine's UI (the pointer input that the engine's event
// system turns into handler calls). Used by the host and the tests; the game never calls it.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine.StandIn
{
    public static class Finger
    {
        /// <summary>
        /// A left tap on the object: press then release over it, as the event system delivers it.
        /// The press goes to the first object from the target up its parents with an enabled
        /// IPointerDownHandler; the release goes to that object (or, without one, to the first with
        /// an IPointerClickHandler); the click follows only when the pressed object is also the
        /// target's click handler. Every enabled handler component on the receiving object is
        /// called. So Button raises onClick, Toggle and ToggleSwitch flip, when active and
        /// interactable. An inactive target, or one under a CanvasGroup that does not block
        /// raycasts, receives nothing (a warning is logged).
        /// </summary>
        public static void Click(GameObject target)
        {
            if (target == null)
                throw new ArgumentNullException(nameof(target));
            if (!target.activeInHierarchy)
            {
                Debug.LogWarning("Finger: " + target.name + " is not active; the click reaches nothing.");
                return;
            }
            if (!ReceivesRaycasts(target))
            {
                Debug.LogWarning("Finger: " + target.name + " is under a CanvasGroup that does not block raycasts; the click reaches nothing.");
                return;
            }

            var position = target.transform.position;
            var eventData = new PointerEventData(EventSystem.current)
            {
                button = PointerEventData.InputButton.Left,
                position = new Vector2(position.x, position.y),
                delta = new Vector2(0f, 0f)
            };

            var downObject = FindHandler<IPointerDownHandler>(target);
            var clickObject = FindHandler<IPointerClickHandler>(target);
            if (downObject == null && clickObject == null)
            {
                Debug.LogWarning("Finger: nothing at or above " + target.name + " handles a click.");
                return;
            }

            eventData.pointerPress = downObject != null ? downObject : clickObject;
            if (downObject != null)
                Execute<IPointerDownHandler>(downObject, h => h.OnPointerDown(eventData));

            var pressed = eventData.pointerPress;
            Execute<IPointerUpHandler>(pressed, h => h.OnPointerUp(eventData));
            if (pressed == clickObject)
                Execute<IPointerClickHandler>(pressed, h => h.OnPointerClick(eventData));
            else if (clickObject != null)
                Debug.LogWarning("Finger: the press on " + target.name + " went to " + pressed.name + ", so " + clickObject.name + " gets no click.");
        }

        /// <summary>
        /// Types into the InputField on the object: it becomes the selected (focused) object, its
        /// text is set (raising onValueChanged if the text changes; cut to its character limit),
        /// then the edit ends: it is deselected and onEndEdit is raised with the text. An inactive
        /// or non-interactable field takes no text (a warning is logged).
        /// </summary>
        public static void Type(GameObject target, string text)
        {
            if (target == null)
                throw new ArgumentNullException(nameof(target));
            var fields = target.GetComponents<InputField>();
            if (fields.Length == 0)
                throw new ArgumentException("Finger: " + target.name + " has no InputField.", nameof(target));
            var field = fields[0];
            if (!field.IsActive() || !field.IsInteractable() || !ReceivesRaycasts(target))
            {
                Debug.LogWarning("Finger: the input field " + target.name + " is not active or not interactable; nothing is typed.");
                return;
            }

            var eventSystem = EventSystem.current;
            if (eventSystem != null)
                eventSystem.SetSelectedGameObject(target);
            field.text = text;
            if (eventSystem != null && eventSystem.currentSelectedGameObject == target)
                eventSystem.SetSelectedGameObject(null);
            field.onEndEdit.Invoke(field.text);
        }

        /// <summary>
        /// Drags the scroll list on the object to a position (0..1 along its scrolled axis; for a
        /// vertical list 1 is the top, 0 the bottom): the drag begins on it, the list moves there
        /// (raising its onValueChanged), the drag ends.
        /// </summary>
        public static void Scroll(GameObject target, float position)
        {
            if (target == null)
                throw new ArgumentNullException(nameof(target));
            var lists = target.GetComponents<ScrollRect>();
            if (lists.Length == 0)
                throw new ArgumentException("Finger: " + target.name + " has no ScrollRect.", nameof(target));
            var list = lists[0];
            var eventData = new PointerEventData(EventSystem.current) { button = PointerEventData.InputButton.Left, pointerDrag = target };
            Execute<IBeginDragHandler>(target, h => h.OnBeginDrag(eventData));
            if (list.vertical)
                list.verticalNormalizedPosition = position;
            else
                list.normalizedPosition = new Vector2(position, list.normalizedPosition.y);
            Execute<IEndDragHandler>(target, h => h.OnEndDrag(eventData));
        }

        /// <summary>
        /// A swipe across the object, half the screen wide, to the left (-1) or right (+1): as the
        /// event system delivers a drag, the first object from the target up its parents with an
        /// enabled IDragHandler gets the begin, one drag by the whole distance, and the end.
        /// </summary>
        public static void Swipe(GameObject target, int direction)
        {
            if (target == null)
                throw new ArgumentNullException(nameof(target));
            var dragged = FindHandler<IDragHandler>(target);
            if (!target.activeInHierarchy || dragged == null)
            {
                Debug.LogWarning("Finger: nothing active at or above " + target.name + " handles a drag.");
                return;
            }

            var start = target.transform.position;
            var distance = new Vector2(direction * Screen.width * 0.5f, 0f);
            var eventData = new PointerEventData(EventSystem.current)
            {
                button = PointerEventData.InputButton.Left,
                position = new Vector2(start.x, start.y),
                pointerDrag = dragged
            };
            Execute<IBeginDragHandler>(dragged, h => h.OnBeginDrag(eventData));
            eventData.position += distance;
            eventData.delta = distance;
            Execute<IDragHandler>(dragged, h => h.OnDrag(eventData));
            Execute<IEndDragHandler>(dragged, h => h.OnEndDrag(eventData));
        }

        /// <summary>Presses a key: Input reports it down for the next frame, as the engine does.</summary>
        public static void Press(KeyCode key)
        {
            Input.Press(key);
        }

        private static bool ReceivesRaycasts(GameObject target)
        {
            for (var t = target.transform; t != null; t = t.parent)
            {
                foreach (var group in t.GetComponents<CanvasGroup>())
                {
                    if (group.enabled && !group.blocksRaycasts)
                        return false;
                }
            }
            return true;
        }

        private static GameObject FindHandler<T>(GameObject target) where T : class, IEventSystemHandler
        {
            for (var t = target.transform; t != null; t = t.parent)
            {
                if (Handlers<T>(t.gameObject).Count > 0)
                    return t.gameObject;
            }
            return null;
        }

        private static List<T> Handlers<T>(GameObject go) where T : class, IEventSystemHandler
        {
            var result = new List<T>();
            foreach (var behaviour in go.GetComponents<MonoBehaviour>())
            {
                if (behaviour is T handler && behaviour.isActiveAndEnabled)
                    result.Add(handler);
            }
            return result;
        }

        /// <summary>Calls each handler; as the event system does, an exception in one is logged
        /// and the others still run.</summary>
        private static void Execute<T>(GameObject go, Action<T> call) where T : class, IEventSystemHandler
        {
            foreach (var handler in Handlers<T>(go))
            {
                try
                {
                    call(handler);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }
    }
}
