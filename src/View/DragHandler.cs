/*
 * Base for draggable UI widgets. A drag lifts the widget out of its parent into _dragParent and
 * lets it follow the pointer with a subclass-given offset. On release the widget returns to its
 * stored parent and anchored position, and subclasses resize it for the drag and restore its size
 * afterwards. Raycasts are off meanwhile, so drop targets under the pointer receive events.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;
using ELVABEX.MVCS.Model;
using strange.extensions.signal.impl;

namespace ELVABEX.MVCS.View {
	public abstract class DragHandler : ViewWidget, IBeginDragHandler, IDragHandler, IEndDragHandler {
		[SerializeField] RectTransform _dragParent;
		RectTransform _parentObject;
		Vector2 _returnPosition;
		bool _draggingAllowed = true;
		protected abstract Vector2 FObjectPositionOnDrag { get; }

		public void OnBeginDrag(PointerEventData eventData) {
			_returnPosition = RectTransform.anchoredPosition;
			_parentObject = (RectTransform)transform.parent;

			ResizeDragObject();
			transform.SetParent( _dragParent, false );
			CanvasGroup.blocksRaycasts = false;
		}

		public void OnDrag(PointerEventData eventData) {
			if(!_draggingAllowed) return;
			if(Camera.main != null) {
				var position = Input.mousePosition;
				position.x += FObjectPositionOnDrag.x;
				position.y += FObjectPositionOnDrag.y;
				// With a main camera, the screen point is converted at depth 100 in front of it;
				// without one, the pointer position is used as is.
				position.z = 100;
				transform.position = Camera.main.ScreenToWorldPoint( position );
			} else {
				transform.position = new Vector3( eventData.position.x + FObjectPositionOnDrag.x, eventData.position.y + FObjectPositionOnDrag.y, 0 );
			}
		}

		public void OnEndDrag( PointerEventData eventData ) {
            ResetObjectSize();
			transform.SetParent( _parentObject, false );
			RectTransform.anchoredPosition = _returnPosition;
            CanvasGroup.blocksRaycasts = true;
		}	

		protected abstract void ResizeDragObject();

        protected abstract void ResetObjectSize();

        /// <summary>
        /// Locking only stops OnDrag movement; DropHandler also checks IsDraggable before accepting
        /// a drop.
        /// </summary>
        protected void LockDragging() {
			_draggingAllowed = false;
		}

		protected void UnLockDragging() {
			_draggingAllowed = true;
		}

		public bool IsDraggable() {
			return _draggingAllowed;
		}

		public RectTransform GetReturnObject() {
			return _parentObject;
		}

		public void ResetParent() {
			transform.SetParent( _parentObject, false );
		}
	}
}
