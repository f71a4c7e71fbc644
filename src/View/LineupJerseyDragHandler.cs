/*
 * Drag behaviour for lineup jerseys: the drag offset is zero, and ResetObjectSize sets the scale
 * back to exactly 1 on all axes, whatever it was before.
 */
using UnityEngine;

namespace ELVABEX.MVCS.View
{
	public class LineupJerseyDragHandler :  DragHandler
	{
		protected override Vector2 FObjectPositionOnDrag { get { return new Vector2(0.0f, 0.0f); } }

		protected override void ResizeDragObject ()
		{
			RectTransform rT = transform as RectTransform;

			rT.localScale = new Vector3 (rT.localScale.x * 1.0f, rT.localScale.y * 1.0f, rT.localScale.z);
		}

		protected override void ResetObjectSize ()
		{
			RectTransform rT = transform as RectTransform;

			rT.localScale = new Vector3 (1.0f, 1.0f, 1.0f);
		}

	}
}
