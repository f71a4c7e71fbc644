/*
 * Yes/cancel widget where both buttons report through OnClicked, true for yes and false for
 * cancel. The yes button's interactability can be toggled, and without an assigned yes button the
 * toggles do nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using ELVABEX.MVCS.Controller;
using ELVABEX.MVCS.Model;
using strange.extensions.signal.impl;
using DG.Tweening.Core.Easing;
using Ease = DG.Tweening.Ease;

namespace ELVABEX.MVCS.View {
	public class ConfirmButton : ViewWidget {
		public readonly Signal<bool> OnClicked = new Signal<bool>();
		[SerializeField] private Button _btnYes;

		public virtual void OnYesClick() {
			OnClicked.Dispatch(true);
		}
		public virtual void OnCancelClick() {
			OnClicked.Dispatch(false);
		}
		virtual public void DisableYes() {
			if(_btnYes == null) return;

			_btnYes.interactable = false;
		}
		virtual public void EnableYes() {
			if(_btnYes == null) return;

			_btnYes.interactable = true;
		}
	}
}
