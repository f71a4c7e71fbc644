/*
 * A click toggles the info overlay's CanvasGroup alpha: exactly 1 becomes 0, and any other value
 * becomes 1.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace ELVABEX.MVCS.View
{
	public class InfoClick : ViewWidget, IPointerClickHandler
	{
		[SerializeField]
		CanvasGroup _infoOverlay;

		public void OnPointerClick(PointerEventData eventData)
		{
			if (_infoOverlay.alpha == 1f)
			{
				_infoOverlay.alpha = 0f;
			}
			else
			{
				_infoOverlay.alpha = 1f;
			}
		}
	}
}
