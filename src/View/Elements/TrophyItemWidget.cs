/*
 * Shows a trophy as two stacked images, a base and a number overlay. Each image loads its sprite
 * by URL through the injected asset manager.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using ELVABEX.MVCS.Controller;
using ELVABEX.MVCS.Model;

namespace ELVABEX.MVCS.View.Elements
{
	public class TrophyItemWidget:ViewWidget
	{
        [SerializeField]
        Image _imgBase;

        [SerializeField]
        Image _imgNummer;

		public TrophyItemWidget()
		{
			
		}

        [Inject]
        public IAssetManager AssetManager { get; set; }

		public void SetData(TrophyTypeEntity trophy)
		{
			// Each layer is hidden when its URL is null or empty, so a trophy with only one URL
			// shows only that layer.
			if(!string.IsNullOrEmpty(trophy.NextPicUrl))
			{
                _imgBase.enabled = true;
                _imgBase.sprite = AssetManager.GetSprite(trophy.NextPicUrl);
				// Resizes the image to the sprite's own pixel size, so the layout follows the
				// loaded art.
				_imgBase.SetNativeSize();
			}
			else
			{
				_imgBase.enabled = false;
			}

            if (!string.IsNullOrEmpty(trophy.NextPicOverlayUrl))
			{
                _imgNummer.enabled = true;
                _imgNummer.sprite = AssetManager.GetSprite(trophy.NextPicOverlayUrl);
				_imgNummer.SetNativeSize();
			}
			else
			{
				_imgNummer.enabled = false;
			}
		}
	}
}
