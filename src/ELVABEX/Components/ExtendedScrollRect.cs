using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace ELVABEX.Components
{
    /// <summary>
    /// A ScrollRect that reports the start and end of a drag and can switch off the children of its
    /// content that lie outside the viewport.
    /// </summary>
    public class ExtendedScrollRect : ScrollRect
    {
        public Signal OnBeginDragSignal = new Signal();

        public Signal OnEndDragSignal = new Signal();

        public bool IsBeingDragged { get; private set; }

        public override void OnBeginDrag(PointerEventData eventData)
        {
            base.OnBeginDrag(eventData);

            IsBeingDragged = true;
            OnBeginDragSignal.Dispatch();
        }

        public override void OnEndDrag(PointerEventData eventData)
        {
            base.OnEndDrag(eventData);

            IsBeingDragged = false;
            OnEndDragSignal.Dispatch();
        }

        /// <summary>
        /// Activates the content's children that overlap the viewport along the scrolled axis
        /// (vertical, or else horizontal) and deactivates the others. An axis along which the
        /// viewport has no size hides nothing.
        /// </summary>
        public void UpdateVisibilityOfChildren()
        {
            RectTransform view = viewport != null ? viewport : (RectTransform) transform;
            Rect viewRect = view.rect;

            // The visible band in content coordinates: from the scrolled-off top down one viewport
            // height, and from the scrolled-off left edge one viewport width to the right.
            float top = -content.anchoredPosition.y;
            float bottom = top - viewRect.height;
            float left = -content.anchoredPosition.x;
            float right = left + viewRect.width;

            foreach (Transform child in content)
            {
                var rect = (RectTransform) child;
                Vector2 position = rect.anchoredPosition;
                bool inVertical = !vertical || viewRect.height <= 0 || position.y - rect.rect.height <= top && position.y >= bottom;
                bool inHorizontal = vertical || viewRect.width <= 0 || position.x <= right && position.x + rect.rect.width >= left;
                child.gameObject.SetActive(inVertical && inHorizontal);
            }
        }
    }
}
