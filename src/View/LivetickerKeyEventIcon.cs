/*
 * A clickable marker for a live ticker key event that can show up to two stacked icons. When
 * tapped, it reports its event through ClickSignal. AddEventIcon fills the icon slots, and Reset
 * clears them and the event so the marker can be reused.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

using strange.extensions.signal.impl;

using ELVABEX.MVCS.Controller;
using ELVABEX.MVCS.Model;

namespace ELVABEX.MVCS.View {

	public class LivetickerKeyEventIcon : AbstractView, IPointerClickHandler {

		#region INJECTION
		
		[Inject]
		public IAssetManager AssetManager { get; set; }
		
		#endregion

		/// <summary>
		/// Listeners receive whatever Keyevent is set on this marker, which is null after Reset.
		/// </summary>
		public Signal<LivetickerKeyevent> ClickSignal = new Signal<LivetickerKeyevent>();
		
		#region PROPERTIES

		public LivetickerKeyevent Keyevent {
			get; set;
		}

		#endregion

		#region SERIALIZED_FIELD
		
		[SerializeField]
		private Image[] _imgIcons;
		
		#endregion

		/// <summary>
		/// Holds the icon name shown in slot 0 and, once a second icon arrives, the one shown in
		/// slot 1.
		/// </summary>
		private string[] _iconNames;
		
		#region EVENT_HANDLER
		
		public void OnPointerClick(PointerEventData eventData) {
			this.ClickSignal.Dispatch(this.Keyevent);
		}
		
		#endregion

		protected override void Awake() {
			base.Awake();

			if (this._iconNames == null)
				this._iconNames = new string[2];
		}

		public void AddEventIcon(string iconName) {
			Image imgIcon = this._imgIcons[0];

			// The first icon goes in slot 0, placed half the marker's height below its anchor.
			// Each later icon replaces slot 0 and moves it to the bottom edge, and the previous
			// slot 0 icon is copied into slot 1. So only the newest two remain: A, B, C leaves C
			// in slot 0 and B in slot 1.
			if (!imgIcon.enabled) {
				imgIcon.enabled = true;
				imgIcon.sprite = this.AssetManager.GetSprite(iconName);
				imgIcon.SetNativeSize();
				imgIcon.rectTransform.anchoredPosition = new Vector2(0.0f, -this.RectTransform.rect.height * 0.5f);
				this._iconNames[0] = iconName;
			}
			else {
				imgIcon.sprite = this.AssetManager.GetSprite(iconName);
				imgIcon.SetNativeSize();
				imgIcon.rectTransform.anchoredPosition = new Vector2(0.0f, -this.RectTransform.rect.height + imgIcon.rectTransform.rect.height * 0.5f);

				imgIcon = this._imgIcons[1];
				imgIcon.enabled = true;
				imgIcon.sprite = this.AssetManager.GetSprite(this._iconNames[0]);
				imgIcon.SetNativeSize();
				
				this._iconNames[1] = this._iconNames[0];
				this._iconNames[0] = iconName;
			}

		}

		/// <summary>
		/// Hides and clears both slots and the event. Awake must have run first, since _iconNames
		/// is created there.
		/// </summary>
		public void Reset() {
			foreach (Image img in this._imgIcons) {
				img.sprite = null;
				img.enabled = false;
			}
			
			this._iconNames[0] = null;
			this._iconNames[1] = null;
			this.Keyevent = null;
		}
	}
}
