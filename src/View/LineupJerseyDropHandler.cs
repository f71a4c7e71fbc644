/*
 * Drop target for a lineup slot on the bench or the playfield. A dropped role is accepted only on
 * a playfield slot holding an enabled jersey; its drag handler is then locked and the role is
 * reported with this slot. A dropped jersey is reported as moving its player to this slot. If the
 * slot already held a player, that player is sent to the slot the dragged jersey gives as its
 * return object. It takes its captain, free-kick, corner and penalty roles along when that slot is
 * on the playfield.
 */
using ELVABEX.MVCS.Model;

using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.EventSystems;

namespace ELVABEX.MVCS.View
{
	public class LineupJerseyDropHandler : DropHandler
	{
		protected override Vector2 FResizeModifier 				{ get { return new Vector2 (1.4f, 1.4f); } }

		public enum DropArea
		{
			Bench = 0,
			Playfield = 1
		}
			
		public Signal<GameObject, IPlayerCardEntity> OnJerseyDraggedOnBench = new Signal<GameObject, IPlayerCardEntity>();
		public Signal<GameObject, IPlayerCardEntity> OnJerseyDraggedOnPlayfield = new Signal<GameObject, IPlayerCardEntity>();
		public Signal<FormationEntity.SpecialRoles, GameObject> OnRoleDroppedOnPosition = new Signal<FormationEntity.SpecialRoles, GameObject>();


		[SerializeField]
		private DropArea _dropArea = DropArea.Playfield;
		public DropArea GetDropArea															{ get { return _dropArea; } }

		protected override void OnDestroy()
		{
			OnJerseyDraggedOnBench.RemoveAllListeners();
			OnJerseyDraggedOnPlayfield.RemoveAllListeners();
			OnRoleDroppedOnPosition.RemoveAllListeners();
			base.OnDestroy();
		}

		private void OnRoleDropped(PointerEventData eventData)		
		{
			LineupRoleDragHandler roleDragHandler		= eventData.pointerDrag.GetComponent<LineupRoleDragHandler>();
			if (roleDragHandler != null)
			{
				if (_dropArea == DropArea.Bench) 
				{
					return;
				}

				PlayerJersey playerJersey	= GetComponentInChildren<PlayerJersey> ();
				if (playerJersey != null && playerJersey.IsEnabled == true) 
				{
					roleDragHandler.DroppedOnEventHandler ();

					OnRoleDroppedOnPosition.Dispatch (roleDragHandler.GetRole(), gameObject);
				}
			}
		}
		private void OnJerseyDropped(PointerEventData eventData)		
		{
			LineupJerseyDragHandler jerseyDragHandler		= eventData.pointerDrag.GetComponent<LineupJerseyDragHandler>();
			if (jerseyDragHandler != null)
			{
				// Locals describe the player already on this slot (pcEa and its role flags) and
				// the dragged one (pcEaOld); all stay empty or false when this slot has no enabled
				// jersey.
				IPlayerCardEntity pcEa = null;
				bool hCaptain = false;
				bool hFreekick = false;
				bool hCorner = false;
				bool hPenalty = false;
				IPlayerCardEntity pcEaOld = null;

				PlayerJersey draggedJersey	= eventData.pointerDrag.GetComponent<PlayerJersey> ();
				if (draggedJersey != null) {
					pcEaOld = draggedJersey.GetPlayer ();
				}
					
				PlayerJersey playerJersey	= GetComponentInChildren<PlayerJersey> ();
				if (playerJersey != null && playerJersey.IsEnabled == true) 
				{
					pcEa = playerJersey.GetPlayer ();
					hCaptain = playerJersey.CaptainEnabled;
					hFreekick = playerJersey.FreekickEnabled;
					hCorner = playerJersey.CornerEnabled;
					hPenalty = playerJersey.PenaltyEnabled;
				}

				// A dragged jersey that carries no player sends nothing, even if this slot is
				// occupied.
				if (pcEaOld != null) {
					// source player not empty and destination is bench
					if (_dropArea == DropArea.Bench) 
					{	
						OnJerseyDraggedOnBench.Dispatch (gameObject, pcEaOld);
					}
					// source player not empty and destination is playfield
					if (_dropArea == DropArea.Playfield) 
					{	
						OnJerseyDraggedOnPlayfield.Dispatch (gameObject, pcEaOld);
					}

					// set drag return object for new empty player
					if (pcEa != null) {
						RectTransform retObj	= jerseyDragHandler.GetReturnObject ();
						// When the return object has no LineupJerseyDropHandler, the displaced
						// player is not sent anywhere.
						LineupJerseyDropHandler returnDropHandler = retObj.gameObject.GetComponent<LineupJerseyDropHandler> ();
						if (returnDropHandler != null) 
						{
							// dropping card on bench
							if (returnDropHandler.GetDropArea == DropArea.Bench) 
							{	
								returnDropHandler.DispatchDraggedOnBench (returnDropHandler.gameObject, pcEa);
							}
							// dropping card on playfield
							if (returnDropHandler.GetDropArea == DropArea.Playfield) 
							{	
								returnDropHandler.DispatchDraggedOnPlayfield (returnDropHandler.gameObject, pcEa);
								// restore roles
								if (hCaptain == true)
								{
									OnRoleDroppedOnPosition.Dispatch (FormationEntity.SpecialRoles.Captain, returnDropHandler.gameObject);
								}
								if (hFreekick == true)
								{
									OnRoleDroppedOnPosition.Dispatch (FormationEntity.SpecialRoles.Freekick, returnDropHandler.gameObject);
								}
								if (hCorner == true)
								{
									OnRoleDroppedOnPosition.Dispatch (FormationEntity.SpecialRoles.Corner, returnDropHandler.gameObject);
								}
								if (hPenalty == true)
								{
									OnRoleDroppedOnPosition.Dispatch (FormationEntity.SpecialRoles.Penalty, returnDropHandler.gameObject);
								}
							}
						}
					}
				}
			}
		}

		public void DispatchDraggedOnBench(GameObject gameobject, IPlayerCardEntity playerEntity)
		{
			OnJerseyDraggedOnBench.Dispatch (gameObject, playerEntity);
		}

		public void DispatchDraggedOnPlayfield(GameObject gameobject, IPlayerCardEntity playerEntity)
		{
			OnJerseyDraggedOnPlayfield.Dispatch (gameObject, playerEntity);
		}

		protected override void OnDropHandler(PointerEventData eventData)
		{
			// Both checks run independently, so an object carrying both drag handlers goes through
			// both drop paths.
			LineupRoleDragHandler roleComponent = eventData.pointerDrag.GetComponent<LineupRoleDragHandler>();
			if (roleComponent != null)
			{
				OnRoleDropped (eventData);
			}
			LineupJerseyDragHandler jerseyComponent = eventData.pointerDrag.GetComponent<LineupJerseyDragHandler>();
			if (jerseyComponent != null)
			{
				OnJerseyDropped (eventData);
			}
		}

		/// <summary>
		/// Mirrors the drop rules: any jersey counts as resizeable, a role only over a playfield
		/// slot with an enabled jersey, and anything else not at all.
		/// </summary>
		protected override bool IsResizeable(PointerEventData eventData)
		{
			bool bRes = false;
			LineupJerseyDragHandler jerseyDragHandler	= eventData.pointerDrag.GetComponent<LineupJerseyDragHandler>();
			if (jerseyDragHandler != null)
			{
				return true;
			}
			LineupRoleDragHandler roleDragHandler	= eventData.pointerDrag.GetComponent<LineupRoleDragHandler>();
			if (roleDragHandler != null)
			{
				if (_dropArea == DropArea.Bench) 
				{
					return false;
				}
					
				// ONLY allow role drops onto jerseys!!!
				PlayerJersey playerJersey	= GetComponentInChildren<PlayerJersey> ();
				if (playerJersey != null && playerJersey.IsEnabled == true) 
				{
					bRes = true;
				}
				else
				{
					bRes = false;
				}
			}

			return bRes;
		}


	}
}
