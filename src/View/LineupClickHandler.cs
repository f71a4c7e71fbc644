/*
 * Turns a pointer click on a lineup widget into one of three signals, chosen by the serialized
 * _type set per object in the editor. Jersey and quadrant clicks pass on the pressed GameObject,
 * while a role click passes the role of the nearest LineupRoleDragHandler on this object or above
 * it.
 */
using ELVABEX.MVCS.Model;
using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.EventSystems;

namespace ELVABEX.MVCS.View
{
	public class LineupClickHandler : ViewWidget, IPointerClickHandler
	{
		public Signal<GameObject> OnPositionClicked = new Signal<GameObject>();
		public Signal<GameObject> OnQuadrantClicked = new Signal<GameObject>();
		/// <summary>
		/// Raised only for a role whose IsDraggable reports false; a role that can still be dragged
		/// ignores clicks.
		/// </summary>
		public Signal<FormationEntity.SpecialRoles> OnRoleRemovedOnPosition = new Signal<FormationEntity.SpecialRoles>();

		public enum ClickObjectType
		{
			Role = 0,
			Jersey = 1,
			Quadrant = 2
		}

		[SerializeField]
		private ClickObjectType _type;

		#region Callbacks

		public void OnPointerClick(PointerEventData eventData)
		{
			switch (_type)
			{
				case ClickObjectType.Role:
					OnClickOnRole();
					break;
				case ClickObjectType.Jersey:
					OnClickOnJersey(eventData);
					break;
				case ClickObjectType.Quadrant:
					OnClickOnQuadrant(eventData);
					break;
			}
		}

		protected override void OnDestroy()
		{
			// Listeners are cleared here so nothing stays subscribed to a destroyed widget.
			OnPositionClicked.RemoveAllListeners();
			OnQuadrantClicked.RemoveAllListeners();
			OnRoleRemovedOnPosition.RemoveAllListeners();
			base.OnDestroy();
		}

		#endregion

		private void OnClickOnRole()
		{
			var role = GetComponentInParent<LineupRoleDragHandler>();
			// With no LineupRoleDragHandler on this object or any parent, a role click does
			// nothing.
			if (role != null)
			{
				if (role.IsDraggable()) return;

				OnRoleRemovedOnPosition.Dispatch(role.GetRole());
			}
		}

		private void OnClickOnJersey(PointerEventData eventData)
		{
			OnPositionClicked.Dispatch(eventData.pointerPress);
		}

		private void OnClickOnQuadrant(PointerEventData eventData)
		{
			OnQuadrantClicked.Dispatch(eventData.pointerPress);
		}
	}
}
