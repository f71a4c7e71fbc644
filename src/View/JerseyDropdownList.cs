/*
 * The jersey version of the dropdown list, where each row shows a position label and tints its
 * jersey from the matching PlayerTypes entry. It fills the base ListItems, so the base layout,
 * press handling and selection work unchanged.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.Serialization;
using strange.extensions.signal.impl;
using ArabicSupport;

namespace ELVABEX.MVCS.View
{
    internal class JerseyDropdownList : DropdownList
    {
        /// <summary>
        /// Position strings parallel to Items, assigned by the owning dropdown.
        /// </summary>
        public List<string> PlayerTypes { get; set; }

        protected override void BuildRows()
        {
            if (Items.Count == 0)
            {
                return;
            }

            var itemIndex = 0;
            var itemPrefab = PnlListItem.GetComponent<JerseyDropdownListItem>();
            if (itemPrefab == null)
            {
                return;
            }
            ListItems = new DropdownListItem[Items.Count];
            foreach (var item in Items)
            {
                // Rows here keep the SelectColor set on the template, since none is copied from
                // the list.
                var itemObj = itemIndex == 0 ? itemPrefab : Instantiate(itemPrefab);
                itemObj.OnSelected.AddListener(OnListItemSelected);
                itemObj.OnMouseDown.AddListener(OnListItemPointerDown);

                // just to be able to know what each item is referring to
                itemObj.name = itemPrefab.name + itemIndex;
                itemObj.transform.SetParent(PnlRows.transform, false);
                itemObj.RectTransform.anchoredPosition = new Vector2(
                    itemObj.RectTransform.anchoredPosition.x,
                    -itemIndex * itemObj.RectTransform.rect.height
                );

                itemObj.SetText(item);
                // Rows past the end of PlayerTypes keep their jersey as it is.
                if (itemIndex < PlayerTypes.Count)
                {
                    itemObj.SetJerseytype(PlayerTypes[itemIndex]);
                }
                itemObj.Index = itemIndex;
                ListItems[itemIndex] = itemObj;
                itemIndex++;
            }
        }
    }
}
