using System.Collections.Generic;
using DG.Tweening;
using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace ELVABEX.Components
{
    /// <summary>
    /// A horizontally paged carousel. The slides are the children of the content panel, laid out
    /// side by side one slide width apart; selecting a slide moves the content so that slide is in
    /// view, and a row of stepper dots marks the selected one. A swipe drags the content and moves
    /// to the next slide in its direction.
    /// </summary>
    public class SlideShow : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        /// <summary>
        /// Seconds of the animated move to another slide.
        /// </summary>
        private const float SlideDuration = 0.3f;

        /// <summary>
        /// Dispatched with the new and the previous index when the selected slide changes.
        /// </summary>
        public Signal<int, int> OnSlideIndexChanged = new Signal<int, int>();

        [SerializeField]
        private RectTransform _content;

        [SerializeField]
        private RectTransform _pnlStepper;

        [SerializeField]
        private Sprite _spStepperActive;

        [SerializeField]
        private Sprite _spStepperInActive;

        private List<RectTransform> _slides;

        private readonly List<Image> _steppers = new List<Image>();

        private int _selectedIndex = -1;

        private float _dragStartX;

        public int Count
        {
            get { return Slides.Count; }
        }

        /// <summary>
        /// The selected slide, or -1 while none is selected.
        /// </summary>
        public int SelectedIndex
        {
            get { return _selectedIndex; }
        }

        public Sprite SpStepperActive
        {
            set
            {
                _spStepperActive = value;
                UpdateSteppers();
            }
        }

        public Sprite SpStepperInActive
        {
            set
            {
                _spStepperInActive = value;
                UpdateSteppers();
            }
        }

        /// <summary>
        /// The slides, taken from the content panel's children on first use.
        /// </summary>
        private List<RectTransform> Slides
        {
            get
            {
                if (_slides == null)
                {
                    _slides = new List<RectTransform>();
                    foreach (Transform child in _content)
                    {
                        _slides.Add((RectTransform) child);
                    }
                }

                return _slides;
            }
        }

        private float SlideWidth
        {
            get { return ((RectTransform) transform).rect.width; }
        }

        protected void Awake()
        {
            Relayout();
        }

        /// <summary>
        /// Appends a slide to the content panel; relayout places the slides and rebuilds the
        /// stepper at once (pass it with the last of several adds).
        /// </summary>
        public void AddSlide(RectTransform slide, bool relayout = false)
        {
            if (Slides.Contains(slide))
            {
                return;
            }

            slide.SetParent(_content, false);
            Slides.Add(slide);

            if (relayout)
            {
                Relayout();
            }
        }

        /// <summary>
        /// Takes a slide out of the show; the slide object itself is left to its owner.
        /// </summary>
        public void RemoveSlide(RectTransform slide, bool relayout = false)
        {
            if (!Slides.Remove(slide))
            {
                return;
            }

            if (_selectedIndex >= Slides.Count)
            {
                _selectedIndex = Slides.Count - 1;
            }

            if (relayout)
            {
                Relayout();
            }
        }

        /// <summary>
        /// Selects the slide at index (clamped to the slides there are). Animated moves the content
        /// with a tween; notify dispatches OnSlideIndexChanged when the index changed.
        /// </summary>
        public void SelectSlideAt(int index, bool animated = true, bool notify = true)
        {
            if (Slides.Count == 0)
            {
                return;
            }

            index = Mathf.Clamp(index, 0, Slides.Count - 1);
            int previousIndex = _selectedIndex;
            _selectedIndex = index;

            var target = new Vector2(-index * SlideWidth, _content.anchoredPosition.y);
            _content.DOKill();
            if (animated)
            {
                _content.DOAnchorPos(target, SlideDuration);
            }
            else
            {
                _content.anchoredPosition = target;
            }

            UpdateSteppers();

            if (notify && previousIndex != index)
            {
                OnSlideIndexChanged.Dispatch(index, previousIndex);
            }
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            _content.DOKill();
            _dragStartX = eventData.position.x;
        }

        public void OnDrag(PointerEventData eventData)
        {
            _content.anchoredPosition += new Vector2(eventData.delta.x, 0f);
        }

        /// <summary>
        /// A swipe longer than a fifth of the slide width goes to the neighbouring slide (leftwards
        /// to the next one); a shorter one moves back to the shown slide (the first while none is
        /// selected).
        /// </summary>
        public void OnEndDrag(PointerEventData eventData)
        {
            float distance = eventData.position.x - _dragStartX;
            int step = Mathf.Abs(distance) < SlideWidth * 0.2f ? 0 : (distance < 0 ? 1 : -1);
            SelectSlideAt(Mathf.Max(_selectedIndex, 0) + step);
        }

        private void Relayout()
        {
            for (int i = 0; i < Slides.Count; i++)
            {
                Slides[i].anchoredPosition = new Vector2(i * SlideWidth, Slides[i].anchoredPosition.y);
            }

            // One stepper dot per slide; surplus dots are removed.
            while (_steppers.Count < Slides.Count)
            {
                var dot = new GameObject("Stepper" + _steppers.Count);
                dot.transform.SetParent(_pnlStepper, false);
                _steppers.Add(dot.AddComponent<Image>());
            }

            while (_steppers.Count > Slides.Count)
            {
                Image last = _steppers[_steppers.Count - 1];
                _steppers.Remove(last);
                Destroy(last.gameObject);
            }

            UpdateSteppers();
        }

        private void UpdateSteppers()
        {
            for (int i = 0; i < _steppers.Count; i++)
            {
                _steppers[i].sprite = i == _selectedIndex ? _spStepperActive : _spStepperInActive;
            }
        }
    }
}
