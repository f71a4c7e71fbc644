/*
 * A dropdown list whose rows each show two texts, taken from DoubleListVo entries. It declares its
 * own Items of DoubleListVo and keeps its rows in DoubleListItems, leaving the base ListItems
 * empty, so every method that touches rows is overridden to read the two-text row array. Layout in
 * ShowItems follows the same steps and numbers as the base: size the rows panel, centre a short
 * list, then scroll a preselected row towards the middle. The label sent with OnSelectionChanged
 * is the row's two texts joined by a space.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;
using UnityEngine.Serialization;
using strange.extensions.signal.impl;
using ArabicSupport;
using ELVABEX.MVCS.Model;
using Text = UnityEngine.UI.Text;

namespace ELVABEX.MVCS.View
{
    public class DropdownListDouble : DropdownList
    {
        /// <summary>
        /// Hides the base string Items; callers must fill this list, since BuildRows here reads
        /// only this one.
        /// </summary>
        public List<DoubleListVo> Items { get; set; }

        /// <summary>
        /// Rows in display order, or null until BuildRows has built at least one.
        /// </summary>
        protected DropdownListDoubleItem[] DoubleListItems;

        /// <summary>
        /// Same layout as the base ShowItems, but measured on DoubleListItems.
        /// </summary>
        public override void ShowItems(bool select = false, int selectedIndex = 0)
        {
            DestroyRows();
            BuildRows();

            // Nothing to lay out when BuildRows returned early, because DoubleListItems then stays null.
            if (DoubleListItems == null || DoubleListItems.Length == 0)
            {
                return;
            }

            // The last row's height stands for every row.
            var itemRt = (RectTransform)DoubleListItems[DoubleListItems.Length -1].transform;
            var totalItemsHeight = DoubleListItems.Length * itemRt.rect.height;

            var rows = (RectTransform)PnlRows.transform;
            rows.sizeDelta = new Vector2(0f, totalItemsHeight);

            var slideshow = (RectTransform)PnlSlideshow.transform;

            // if list is smaller than max height, place it in the middle
            if (rows.rect.height < slideshow.rect.height)
            {
                slideshow.anchoredPosition = new Vector2(slideshow.anchoredPosition.x,
                    -1 * ((slideshow.rect.height - rows.rect.height) / 2)
                );
            }

            // if selected item is further down, place select item in middle of the dropdown
            if (!select || selectedIndex < 0 || selectedIndex >= DoubleListItems.Length)
            {
                return;
            }

            DoubleListItems[selectedIndex].Select();
            var middle = slideshow.rect.height / 2;
            var selectedItemY = selectedIndex * itemRt.rect.height;
            if (selectedItemY < middle)
            {
                return;
            }
            var diffToBottom = selectedItemY + itemRt.rect.height - slideshow.rect.height; // if select item would move beyond the bottom -> limit
            var maxDiffToBottom = rows.rect.height - slideshow.rect.height;
            // As in the base: with 10 rows of 40 in a 200-high frame, index 3 scrolls by 60 and
            // index 8 scrolls by 200, to the end of the list.
            var moveFurther = rows.rect.height - selectedItemY > middle;
            var diff = moveFurther ? diffToBottom + middle : diffToBottom;
            // but at least center to the bottom (for last items with low height)
            if (!moveFurther && maxDiffToBottom > diffToBottom)
            {
                diff = maxDiffToBottom;
            }

            rows.anchoredPosition = new Vector2(rows.anchoredPosition.x, diff);
        }

        protected override void BuildRows()
        {
            if (Items.Count == 0)
            {
                return;
            }

            var itemIndex = 0;
            // The template must carry DropdownListDoubleItem; it becomes row 0 and every later row
            // is a clone.
            var itemPrefab = PnlListItem.GetComponent<DropdownListDoubleItem>();
            if (itemPrefab == null)
            {
                return;
            }
            DoubleListItems = new DropdownListDoubleItem[Items.Count];
            foreach (var item in Items)
            {
                var itemObj = itemIndex == 0 ? itemPrefab : Instantiate(itemPrefab);
                // These are removed again in DestroyRows so the reused template row does not
                // gather duplicate listeners.
                itemObj.OnSelected.AddListener(OnListItemSelected);
                itemObj.OnMouseDown.AddListener(OnListItemPointerDown);

                itemObj.SelectColor = SelectColor;

                // just to be able to know what each item is referring to
                itemObj.name = itemPrefab.name + itemIndex;
                itemObj.transform.SetParent(PnlRows.transform, false);
                itemObj.RectTransform.anchoredPosition = new Vector2(
                    itemObj.RectTransform.anchoredPosition.x,
                    -itemIndex * itemObj.RectTransform.rect.height
                );

                // Both values are shown, and the row's label becomes them joined by a space.
                itemObj.SetText(item.Value1, item.Value2);
                itemObj.Index = itemIndex;
                DoubleListItems[itemIndex] = itemObj;
                itemIndex++;
            }
        }

        /// <summary>
        /// Bounds are checked against DoubleListItems because the base array stays null in this
        /// class.
        /// </summary>
        protected override void OnListItemSelected(int index, string selected)
        {
            if (index < 0 || index >= DoubleListItems.Length)
            {
                return;
            }

            OnSelectionChanged.Dispatch(index, selected);
            Destroy(gameObject);
        }

        /// <summary>
        /// Clears the highlight of every row except the pressed one, which highlights itself.
        /// </summary>
        protected override void OnListItemPointerDown(int index)
        {
            if (index < 0 || index >= DoubleListItems.Length)
            {
                return;
            }

            for (var i = 0; i < DoubleListItems.Length; i++)
            {
                if (index != i)
                {
                    DoubleListItems[i].Reset();
                }
            }
        }

        /// <summary>
        /// Skips destroying the template row so it can be reused as row 0.
        /// </summary>
        protected override void DestroyRows()
        {
            if (DoubleListItems == null || DoubleListItems.Length == 0)
            {
                return;
            }

            foreach (var listItem in DoubleListItems)
            {
                listItem.OnSelected.RemoveListener(OnListItemSelected);
                listItem.OnMouseDown.RemoveListener(OnListItemPointerDown);
                if (listItem.gameObject != PnlListItem) Destroy(listItem.gameObject);
            }
        }
    }
}
