/*
 * Drag behaviour for a special-role marker. While it is dragged, its background, role and drag
 * images grow by DragScaleFactor, and their earlier sizes are stored so they can be set back.
 * EnableObject and DisableObject show or hide the marker through image alpha and unlock or lock
 * dragging along with it.
 */
using ELVABEX.MVCS.Model;
using UnityEngine;
using UnityEngine.UI;

namespace ELVABEX.MVCS.View
{
	public class LineupRoleDragHandler :  DragHandler
	{
		/// <summary>
		/// For example, a 40 by 40 background becomes 100 by 100 during a drag.
		/// </summary>
		private const float DragScaleFactor 								= 2.5f; 
		protected override Vector2 FObjectPositionOnDrag 					{ get { return new Vector2(-30.0f, 30.0f); } }

		[SerializeField]
		private Image _imgBackground;
		[SerializeField]
		private Image _imgDrag;
		[SerializeField]
		private Image _imgRole;

		/// <summary>
		/// Filled only by ResizeDragObject; until it has run these hold zero vectors, so a
		/// ResetObjectSize call made first would shrink the images to zero size.
		/// </summary>
		private Vector2 _orgSizeBg;
		private Vector2 _orgSizeDrag;
		private Vector2 _orgSizeRole;

		[SerializeField]
		private FormationEntity.SpecialRoles _role;



		public void DroppedOnEventHandler()
		{
			LockDragging ();
		}

		protected override void ResizeDragObject ()
		{
			RectTransform rT = _imgBackground.transform as RectTransform;
			_orgSizeBg = rT.sizeDelta;
			rT.sizeDelta = new Vector2 (rT.sizeDelta.x * DragScaleFactor, rT.sizeDelta.y * DragScaleFactor);

			rT = _imgRole.transform as RectTransform;
			_orgSizeRole = rT.sizeDelta;
			rT.sizeDelta = new Vector2 (rT.sizeDelta.x * DragScaleFactor, rT.sizeDelta.y * DragScaleFactor);

			rT = _imgDrag.transform as RectTransform;
			_orgSizeDrag = rT.sizeDelta;
			rT.sizeDelta = new Vector2 (rT.sizeDelta.x * DragScaleFactor, rT.sizeDelta.y * DragScaleFactor);
		}

		protected override void ResetObjectSize ()
		{
			RectTransform rT = _imgBackground.transform as RectTransform;
			rT.sizeDelta = _orgSizeBg;

			rT = _imgRole.transform as RectTransform;
			rT.sizeDelta = _orgSizeRole;

			rT = _imgDrag.transform as RectTransform;
			rT.sizeDelta = _orgSizeDrag;
		}

		public FormationEntity.SpecialRoles GetRole()
		{
			return _role;
		}

		public void EnableObject()
		{
			// Only the background and role images change alpha; the drag image keeps its own.
			Color c = _imgBackground.color;
			c.a = 1.0f;
			_imgBackground.color = c;
			c = _imgRole.color;
			c.a = 1.0f;
			_imgRole.color = c;

			UnLockDragging ();
		}

		public void DisableObject()
		{
			Color c = _imgBackground.color;
			c.a = 0.0f;
			_imgBackground.color = c;
			c = _imgRole.color;
			c.a = 0.0f;
			_imgRole.color = c;

			LockDragging ();
		}
	}
}
