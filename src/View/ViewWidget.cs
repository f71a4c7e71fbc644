/*
 * Adds nothing to AbstractView; ViewWidgetWithCardButtons builds its card handling on it.
 */
using UnityEngine;

namespace ELVABEX.MVCS.View {
	public class ViewWidget : AbstractView
	{

	}
}
