/*
 * Dropdown list whose rows also show flag sprites. BuildRows turns the prefab's template row into
 * row 0 and clones it for every further item, stacking the rows one row-height apart. Row i gets
 * the sprite at CountryImages[i] when one exists.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;

namespace ELVABEX.MVCS.View {
	class CountryDropdownList : DropdownList {
		
        public List<Sprite> CountryImages { get; set; }

        protected override void BuildRows() {
			if (Items.Count == 0) return;

			int i = 0;
			var listItem = PnlListItem.GetComponent<CountryDropdownListItem>();
			if(listItem==null) return;

			ListItems = new DropdownListItem[Items.Count];
			foreach(var str in Items) {
				var item = i == 0 ? listItem : Object.Instantiate<CountryDropdownListItem>( listItem );
                item.OnSelected.AddListener(OnListItemSelected);
                item.OnMouseDown.AddListener(OnListItemPointerDown);

				item.name = listItem.name + i;
				item.transform.SetParent( PnlRows.transform, false );

				// Row i sits i heights down; for example, with 40-unit rows, row 2 lands at y =
				// -80.
				item.RectTransform.anchoredPosition = new Vector2( item.RectTransform.anchoredPosition.x, -i * item.RectTransform.rect.height );
				item.SetText( str );
                if(i<CountryImages.Count) {
                    item.SetSprite(CountryImages[i]);
                }
				item.Index = i;
				ListItems[i] = item;
				i++;
			}
		}
	}
}
