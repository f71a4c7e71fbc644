/*
 * Forwards a pointer click on this widget as a SwitchContainer dispatch carrying the container
 * type set in the inspector.
 */
using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.EventSystems;

namespace ELVABEX.MVCS.View
{
	public class ButtonClick : ViewWidget, IPointerClickHandler
	{
		[SerializeField]
		ContainerType _target;

		public Signal<ContainerType> SwitchContainer = new Signal<ContainerType>();

		public void OnPointerClick(PointerEventData eventData)
		{
			SwitchContainer.Dispatch(_target);
		}
	}
}
