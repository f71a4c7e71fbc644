/*
 * Base for UI drop targets, which react only after SetDropTarget(true). While a draggable
 * DragHandler hovers and the subclass allows it, the target grows once by FResizeModifier, then
 * shrinks back when the pointer leaves. On drop it sends the dragged widget back to its parent
 * before calling OnDropHandler.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace ELVABEX.MVCS.View {
	public abstract class DropHandler : ViewWidget, IDropHandler, IPointerEnterHandler, IPointerExitHandler {

        private bool _isDropTarget;
        private bool _isResized;

        public void SetDropTarget(bool isDropTarget) {
            _isDropTarget = isDropTarget;
        }

        public void OnDrop(PointerEventData eventData) {
            if(_isDropTarget) {
                var dragHandler = eventData.pointerDrag.GetComponent<DragHandler>();
                if(dragHandler != null && dragHandler.IsDraggable()) {
                    dragHandler.ResetParent();
                    OnDropHandler(eventData);
                }
            }
            // Size is reset on every drop, whether or not this is a drop target.
            OriginalSize();
        }

        private void IncreaseSize() {
            var target = (RectTransform) transform;
            // For example, a modifier of (1.2, 1.2) from scale 1 gives 1.2; _isResized stops
            // repeated pointer entries from compounding it.
            target.localScale=new Vector3(target.localScale.x* FResizeModifier.x, target.localScale.y* FResizeModifier.y,target.localScale.z);
            _isResized = true;
        }

        private void OriginalSize() {
            var target = (RectTransform)transform;
            // Resets to unit scale rather than to the scale held before IncreaseSize.
            target.localScale = new Vector3(1,1,1);
            _isResized = false;
        }

        public void OnPointerEnter(PointerEventData eventData) {
            if (_isDropTarget) {
                if (eventData.pointerDrag != null) {
                    DragHandler handler = eventData.pointerDrag.GetComponent<DragHandler>();
                    if (handler != null && handler.IsDraggable()) {
                        if (IsResizeable(eventData)) {
                            if (!_isResized) {
                                IncreaseSize();
                            }
                        }
                    }
                }
            }
        }

        public void OnPointerExit(PointerEventData eventData) {
            if (_isDropTarget) {
                if (_isResized) {
                    OriginalSize();
                }
            }
        }

        protected abstract Vector2 FResizeModifier { get; }

        protected abstract void OnDropHandler(PointerEventData eventData);

        protected abstract bool IsResizeable(PointerEventData eventData);
	}
}
