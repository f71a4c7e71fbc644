/*
 * Switches a ToggleSwitch on or off by the horizontal direction of a drag, and ignores drags while
 * the toggle is not interactable.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace ELVABEX.MVCS.View
{
	public class DragToggle : ViewWidget, IDragHandler, IBeginDragHandler, IEndDragHandler
	{
		[SerializeField]
		ToggleSwitch _toggle;

		Vector2 _startPosition;

		public void OnBeginDrag(PointerEventData eventData)
		{
			if(_toggle.IsInteractable())
			{
				// The drag end is compared against the widget's own position, not the press point.
				// OnDrag stays empty because only the start and end of the drag matter.
				_startPosition = transform.position;
			}
		}

		public void OnDrag(PointerEventData eventData)
		{
		}

		public void OnEndDrag(PointerEventData eventData)
		{
			if (_toggle.IsInteractable())
			{
				if (eventData.position.x > _startPosition.x && !_toggle.isOn)
				{
					_toggle.isOn = true;
				}
				if (eventData.position.x < _startPosition.x && _toggle.isOn)
				{
					_toggle.isOn = false;
				}
			}
		}
	}
}
