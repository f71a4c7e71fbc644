/*
 * Base class for UI views that show and hide themselves by driving a CanvasGroup's alpha,
 * interactable and raycast flags, rather than activating or deactivating the GameObject. Show and
 * Hide remember the alpha in between, so a view hidden at partial opacity comes back at that
 * opacity. Each fires its signal after the state has changed, and ViewParams changes are reported
 * through ViewParamsChangedSignal.
 */
using System;
using ELVABEX.Tools;
using strange.extensions.signal.impl;
using UnityEngine;

namespace ELVABEX.MVCS.View {
    public abstract class AbstractView : strange.extensions.mediation.impl.View {
        [HideInInspector]
        public bool IsShown;

        [NonSerialized]
        private CanvasGroup _canvasGroup;

        private float? _lastAlpha;

        public Signal HiddenSignal = new Signal();

        [NonSerialized]
        private RectTransform _rectTransform;

        public Signal ShownSignal = new Signal();

        private ViewParams _viewParams;

        public readonly Signal ViewParamsChangedSignal = new Signal();

        /// <summary>
        /// Uses the existing CanvasGroup, or adds one on first access, so callers never get null.
        /// </summary>
        public CanvasGroup CanvasGroup {
            get {
                if (_canvasGroup == null) {
                    CanvasGroup newGroup = GetComponent<CanvasGroup>();

                    _canvasGroup = newGroup != null ? newGroup : gameObject.AddComponent<CanvasGroup>();
                }

                return _canvasGroup;
            }
        }

        public RectTransform RectTransform {
            get { return _rectTransform ?? (_rectTransform = GetComponent<RectTransform>()); }
        }

        public ViewParams ViewParams {
            get { return _viewParams; }
            set {
                // Dispatches only on a real change: null to a value, a value to null, or two
                // values that are not equal. Assigning an equal object stays silent.
                if (value == null && _viewParams != null || value != null && _viewParams == null || value != null && _viewParams != null && !value.Equals(_viewParams)) {
                    _viewParams = value;

                    ViewParamsChangedSignal.Dispatch();
                }
            }
        }

        protected override void Start() {
            base.Start();

            useGUILayout = false;
        }

        public virtual void Show(ViewParams viewParams = null) {
            if (viewParams == null) {
                viewParams = new ViewParams();
            }

            // Skips a repeat call when the view is already shown with equal params and its alpha
            // is within 0.1 of 1.
            if (IsShown && viewParams.Equals(_viewParams) && Math.Abs(CanvasGroup.alpha - 1) < 0.1f) {
                return;
            }

            if (!viewParams.Equals(_viewParams)) {
                ViewParams = viewParams;
            }

            // No alpha has been stored before the first Hide, so the first Show uses full opacity.
            if (_lastAlpha == null) {
                _lastAlpha = 1.0f;
            }

            CanvasGroup.alpha = _lastAlpha.Value;
            CanvasGroup.interactable = true;
            CanvasGroup.blocksRaycasts = true;

            IsShown = true;

            ShownSignal.Dispatch();
        }

        public virtual void Hide() {
            // A view that is already hidden with alpha below 0.1 needs no further work.
            if (!IsShown && Math.Abs(CanvasGroup.alpha) < 0.1f) {
                return;
            }

            _lastAlpha = CanvasGroup.alpha;
            CanvasGroup.alpha = 0;
            CanvasGroup.interactable = false;
            CanvasGroup.blocksRaycasts = false;

            IsShown = false;

            HiddenSignal.Dispatch();
        }

        public void BringToFront() {
            // In Unity UI the last sibling draws on top and the first sibling draws underneath.
            transform.SetAsLastSibling();
        }

        public void SendToBack() {
            transform.SetAsFirstSibling();
        }
    }
}
