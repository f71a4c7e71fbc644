// Stand-in for the engine's UnityEngine.UI.ScrollRect: holds its content, scroll position and
// velocity as plain state (no inertia). Setting the position moves the content as the engine does
// and raises onValueChanged.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour, IBeginDragHandler, IEndDragHandler
    {
        [Serializable]
        public class ScrollRectEvent : UnityEvent<Vector2>
        {
        }

        [SerializeField]
        private RectTransform m_Content;

        private RectTransform _viewport;

        [SerializeField]
        private bool m_Vertical = true;

        [SerializeField]
        private ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();

        private Vector2 m_NormalizedPosition = new Vector2(0f, 1f);
        private Vector2 m_Velocity;

        public RectTransform content
        {
            get { return m_Content; }
            set { m_Content = value; }
        }

        /// <summary>The visible area; unset (null) means the scroll rect's own rectangle.</summary>
        public RectTransform viewport
        {
            get { return _viewport; }
            set { _viewport = value; }
        }

        public bool vertical
        {
            get { return m_Vertical; }
            set { m_Vertical = value; }
        }

        public ScrollRectEvent onValueChanged
        {
            get { return m_OnValueChanged; }
        }

        public Vector2 velocity
        {
            get { return m_Velocity; }
            set { m_Velocity = value; }
        }

        /// <summary>Scroll position, normally 0..1 per axis (x: 0 = left; y: 0 = bottom, 1 = top).</summary>
        public Vector2 normalizedPosition
        {
            get { return m_NormalizedPosition; }
            set { SetNormalizedPosition(value); }
        }

        public float verticalNormalizedPosition
        {
            get { return m_NormalizedPosition.y; }
            set { SetNormalizedPosition(new Vector2(m_NormalizedPosition.x, value)); }
        }

        public virtual void StopMovement()
        {
            m_Velocity = new Vector2(0f, 0f);
        }

        public virtual void OnBeginDrag(PointerEventData eventData)
        {
        }

        public virtual void OnEndDrag(PointerEventData eventData)
        {
        }

        private void SetNormalizedPosition(Vector2 value)
        {
            if (value.x == m_NormalizedPosition.x && value.y == m_NormalizedPosition.y)
                return;
            m_NormalizedPosition = value;
            if (m_Content != null)
            {
                // The part of the content that doesn't fit the view lies off its left and top edges
                // in the position's share (x: 0 = left; y: 1 = top).
                Rect view = (viewport != null ? viewport : (RectTransform)transform).rect;
                Rect content = m_Content.rect;
                m_Content.anchoredPosition = new Vector2(-value.x * Mathf.Max(0f, content.width - view.width),
                    (1f - value.y) * Mathf.Max(0f, content.height - view.height));
            }
            m_OnValueChanged.Invoke(m_NormalizedPosition);
        }
    }
}
