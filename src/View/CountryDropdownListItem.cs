/*
 * Dropdown row with an extra image; SetSprite replaces that image's sprite, which is used for the
 * country flag.
 */
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace ELVABEX.MVCS.View {
	public class CountryDropdownListItem : DropdownListItem {
        [FormerlySerializedAs("ImgPic")]
        [SerializeField]
        private Image _imgPic;

        public void SetSprite(Sprite sprite) {
            _imgPic.sprite = sprite;
        }
    }
}
