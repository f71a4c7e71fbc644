/*
 * A two-state switch control. Left clicks and submit events flip isOn through InternalToggle,
 * which does nothing while the component is inactive or not interactable. Each change goes through
 * Set, which skips assignments that don't change the value, stores the flag, redraws through
 * PlayEffect and then raises onValueChanged. PlayEffect fades the background between the off and
 * on colours and snaps the knob graphic to the left or right edge. OnEnable and Start redraw
 * instantly so the look matches the serialized state.
 */
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [AddComponentMenu("UI/Toggle Switch", 37), RequireComponent(typeof(RectTransform))]
    public class ToggleSwitch : Selectable, IEventSystemHandler, IPointerClickHandler, ISubmitHandler, ICanvasElement
    {
        /// <summary>
        /// PlayEffect draws only when both graphics are assigned; if either is null the state still
        /// changes but the look stays the same.
        /// </summary>
        public Graphic graphicBg;
        public Graphic graphicButton;

        [SerializeField, Tooltip("Is the toggle currently on or off?")]
        private bool m_IsOn;

        public Color bgColorOff = Color.grey;
        public Color bgColorOn = Color.white;

        /// <summary>
        /// Raised with the new value after each real change; assigning the value the switch already
        /// has does not raise it.
        /// </summary>
        public ToggleSwitch.ToggleEvent onValueChanged = new ToggleSwitch.ToggleEvent();

        /// <summary>
        /// Only None makes state changes redraw instantly; with Fade the colour takes 0.1 seconds,
        /// while the knob always jumps at once.
        /// </summary>
        public ToggleSwitch.ToggleTransition toggleTransition = ToggleSwitch.ToggleTransition.Fade;

        protected ToggleSwitch()
        {
        }

        public bool isOn
        {
            get
            {
                return this.m_IsOn;
            }
            set
            {
                this.Set(value);
            }
        }

        /// <summary>
        /// The ICanvasElement callbacks are empty; all redrawing is done by PlayEffect.
        /// </summary>
        public virtual void Rebuild(CanvasUpdate executing)
        {
        }

        public void LayoutComplete()
        {
        }

        public void GraphicUpdateComplete()
        {
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            // Right and middle clicks are ignored, so only the primary button toggles.
            if (eventData.button != PointerEventData.InputButton.Left)
            {
                return;
            }
            this.InternalToggle();
        }

        public virtual void OnSubmit(BaseEventData eventData)
        {
            this.InternalToggle();
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            this.PlayEffect(true);
        }

        private void Set(bool value)
        {
            this.Set(value, true);
        }

        /// <summary>
        /// Passing false for sendCallback changes the state silently; the one-argument overload
        /// always passes true.
        /// </summary>
        private void Set(bool value, bool sendCallback)
        {
            if (this.m_IsOn == value)
            {
                return;
            }
            this.m_IsOn = value;
            // The redraw comes before the listeners are invoked, so a handler already sees the new
            // look.
            this.PlayEffect(this.toggleTransition == ToggleSwitch.ToggleTransition.None);
            if (sendCallback)
            {
                this.onValueChanged.Invoke(this.m_IsOn);
            }
        }

        private void PlayEffect(bool instant)
        {
            if (graphicBg == null || graphicButton == null)
                return;

            // ignoreTimeScale is true, so the fade runs in unscaled time; useAlpha is false, so
            // the alpha of the two colours is not faded.
            graphicBg.CrossFadeColor((this.m_IsOn ? this.bgColorOn : this.bgColorOff), (instant ? 0f : 0.1f), true, false);

            // Anchors and pivot share one x, and the anchored position is then zeroed, which puts
            // the knob flush against an edge: x = 1 puts it on the right edge when on, x = 0 on
            // the left edge when off, centred vertically in both cases.
            graphicButton.rectTransform.anchorMin = new Vector2(m_IsOn ? 1f : 0f, 0.5f);
            graphicButton.rectTransform.anchorMax = new Vector2(m_IsOn ? 1f : 0f, 0.5f);
            graphicButton.rectTransform.pivot = new Vector2(m_IsOn ? 1f : 0f, 0.5f);

            graphicButton.rectTransform.anchoredPosition = new Vector2(0f, 0f);
        }

        /// <summary>
        /// Redraws instantly once more before the first frame, matching the state restored from
        /// serialization.
        /// </summary>
        protected override void Start()
        {
            this.PlayEffect(true);
        }

        private void InternalToggle()
        {
            if (!this.IsActive() || !this.IsInteractable())
            {
                return;
            }
            // Setting through the property goes through Set, so listeners are notified.
            this.isOn = !this.isOn;
        }

        /// <summary>
        /// Explicit interface members that forward to the component's own transform and destroyed
        /// check.
        /// </summary>
        Transform ICanvasElement.transform
        {
            get
            {
                return base.transform;
            }
        }

        bool ICanvasElement.IsDestroyed()
        {
            return base.IsDestroyed();
        }

        public enum ToggleTransition
        {
            None,
            Fade
        }

        [Serializable]
        public class ToggleEvent : UnityEvent<bool>
        {
            public ToggleEvent()
            {
            }
        }
    }
}
