// Stand-in for the engine's UnityEngine.UI.ScrollRect: holds its content, scroll position and
// velocity as plain state. Setting the position moves the content as the engine does and raises
// onValueChanged. A drag moves the content with the pointer along the scrolled axes; after it ends
// the content coasts on its velocity, which decays per frame by the deceleration rate, and content
// past its bounds springs back (the engine's elastic movement); each frame it moves the content,
// onValueChanged is raised.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        [Serializable]
        public class ScrollRectEvent : UnityEvent<Vector2>
        {
        }

        [SerializeField]
        private RectTransform m_Content;

        private RectTransform _viewport;

        [SerializeField]
        private bool m_Horizontal = true;

        [SerializeField]
        private bool m_Vertical = true;

        [SerializeField]
        private bool m_Inertia = true;

        [SerializeField]
        private float m_DecelerationRate = 0.135f;

        [SerializeField]
        private float m_Elasticity = 0.1f;

        [SerializeField]
        private ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();

        private Vector2 m_NormalizedPosition = new Vector2(0f, 1f);
        private Vector2 m_Velocity;
        private bool m_Dragging;
        private Vector2 m_PointerStartPosition;
        private Vector2 m_ContentStartPosition;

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
            if (eventData.button != PointerEventData.InputButton.Left || !IsActive() || m_Content == null)
                return;
            m_Velocity = new Vector2(0f, 0f);
            m_PointerStartPosition = eventData.position;
            m_ContentStartPosition = m_Content.anchoredPosition;
            m_Dragging = true;
        }

        /// <summary>The content follows the pointer from where the drag began. The engine measures the
        /// velocity in each frame's LateUpdate while dragging; the finger's drag comes within one frame,
        /// so the stand-in measures it here, over that frame, in the same way.</summary>
        public virtual void OnDrag(PointerEventData eventData)
        {
            if (!m_Dragging || eventData.button != PointerEventData.InputButton.Left || !IsActive())
                return;
            Vector2 previous = m_Content.anchoredPosition;
            Vector2 moved = eventData.position - m_PointerStartPosition;
            Vector2 position = m_ContentStartPosition + moved;
            // Past its bounds the content follows the pointer less and less (the engine's rubber band).
            Vector2 offset = Offset(position);
            MoveContent(new Vector2(position.x + offset.x - RubberDelta(offset.x, ViewRect().width),
                position.y + offset.y - RubberDelta(offset.y, ViewRect().height)));
            float deltaTime = Time.deltaTime;
            if (m_Inertia && deltaTime > 0f)
                m_Velocity += ((m_Content.anchoredPosition - previous) / deltaTime - m_Velocity) * Mathf.Clamp01(deltaTime * 10f);
        }

        public virtual void OnEndDrag(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left)
                return;
            m_Dragging = false;
        }

        /// <summary>Out of a drag, per axis as the engine does: content past its bounds springs back
        /// (its speed damped in about the elasticity's time), else it coasts on its velocity, which
        /// decays by the deceleration rate per second (below 1 it stops).</summary>
        protected virtual void LateUpdate()
        {
            if (m_Dragging || m_Content == null)
                return;
            float deltaTime = Time.deltaTime;
            Vector2 position = m_Content.anchoredPosition;
            Vector2 offset = Offset(position);
            if (deltaTime <= 0f || offset == new Vector2(0f, 0f) && m_Velocity == new Vector2(0f, 0f))
                return;
            float[] speed = { m_Velocity.x, m_Velocity.y }, at = { position.x, position.y }, off = { offset.x, offset.y };
            for (int axis = 0; axis < 2; axis++)
            {
                if (off[axis] != 0f)
                    at[axis] = SmoothDamp(at[axis], at[axis] + off[axis], ref speed[axis], m_Elasticity, deltaTime);
                else
                    speed[axis] *= m_Inertia ? Mathf.Pow(m_DecelerationRate, deltaTime) : 0f;
                if (Mathf.Abs(speed[axis]) < 1f)
                    speed[axis] = 0f;
                if (off[axis] == 0f)
                    at[axis] += speed[axis] * deltaTime;
            }
            m_Velocity = new Vector2(speed[0], speed[1]);
            MoveContent(new Vector2(at[0], at[1]));
        }

        private Rect ViewRect()
        {
            return (viewport != null ? viewport : (RectTransform)transform).rect;
        }

        /// <summary>What brings content at this position back into its bounds, on the scrolled axes:
        /// the part that overhangs the view lies off its left and top edges (0 where it fits).</summary>
        private Vector2 Offset(Vector2 position)
        {
            Rect view = ViewRect();
            Rect content = m_Content.rect;
            float minX = -Mathf.Max(0f, content.width - view.width), maxY = Mathf.Max(0f, content.height - view.height);
            return new Vector2(!m_Horizontal ? 0f : position.x > 0f ? -position.x : position.x < minX ? minX - position.x : 0f,
                !m_Vertical ? 0f : position.y < 0f ? -position.y : position.y > maxY ? maxY - position.y : 0f);
        }

        private static float RubberDelta(float overStretching, float viewSize)
        {
            return overStretching == 0f ? 0f : (1f - 1f / (Mathf.Abs(overStretching) * 0.55f / viewSize + 1f)) * viewSize * (overStretching < 0f ? -1f : 1f);
        }

        /// <summary>The engine's critically damped spring towards the target (Mathf.SmoothDamp).</summary>
        private static float SmoothDamp(float current, float target, ref float velocity, float smoothTime, float deltaTime)
        {
            float omega = 2f / smoothTime, x = omega * deltaTime;
            float exp = 1f / (1f + x + 0.48f * x * x + 0.235f * x * x * x);
            float change = current - target;
            float temp = (velocity + omega * change) * deltaTime;
            velocity = (velocity - omega * temp) * exp;
            float output = target + (change + temp) * exp;
            if (target - current > 0f == output > target)
            {
                output = target;
                velocity = 0f;
            }
            return output;
        }

        /// <summary>Moves the content, keeps the scroll position in step (where the content overhangs
        /// the view) and raises onValueChanged.</summary>
        private void MoveContent(Vector2 position)
        {
            Vector2 current = m_Content.anchoredPosition;
            position = new Vector2(m_Horizontal ? position.x : current.x, m_Vertical ? position.y : current.y);
            if (position == current)
                return;
            m_Content.anchoredPosition = position;
            Rect view = ViewRect();
            Rect content = m_Content.rect;
            float overX = content.width - view.width, overY = content.height - view.height;
            m_NormalizedPosition = new Vector2(overX > 0f ? -position.x / overX : m_NormalizedPosition.x,
                overY > 0f ? 1f - position.y / overY : m_NormalizedPosition.y);
            m_OnValueChanged.Invoke(m_NormalizedPosition);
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
                Rect view = ViewRect();
                Rect content = m_Content.rect;
                m_Content.anchoredPosition = new Vector2(-value.x * Mathf.Max(0f, content.width - view.width),
                    (1f - value.y) * Mathf.Max(0f, content.height - view.height));
            }
            m_OnValueChanged.Invoke(m_NormalizedPosition);
        }
    }
}
