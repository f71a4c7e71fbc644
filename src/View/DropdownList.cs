/*
 * Shows a scrolling list of text rows built from Items, lets the user press and pick one, and
 * reports the pick through OnSelectionChanged before destroying itself. ShowItems is the entry
 * point: it clears old rows, builds new ones from the PnlListItem template, sizes the rows panel
 * to fit them, centres a short list inside the slideshow frame and scrolls a preselected row into
 * view. Rows report presses and clicks back through their signals, and a press leaves only the
 * pressed row highlighted. Subclasses change the row type by overriding BuildRows and the row
 * handlers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.Serialization;
using strange.extensions.signal.impl;
using ArabicSupport;
using ELVABEX.MVCS.Controller;
using UnityEngine.UI;

namespace ELVABEX.MVCS.View
{
    public class DropdownList : ScreenView, IPointerClickHandler
    {
        [FormerlySerializedAs("PnlListItem")]
        [SerializeField] protected GameObject PnlListItem;
        [FormerlySerializedAs("PnlRows")]
        [SerializeField] protected GameObject PnlRows;
        /// <summary>
        /// Visible frame that the rows panel moves inside; its height is the most the list shows at
        /// once, and ShowItems shifts it down to centre short lists.
        /// </summary>
        [SerializeField, FormerlySerializedAs("PnlSlideshow")] private GameObject _pnlSlideshow;

        /// <summary>
        /// Raised with the chosen row's index and label just before the list destroys itself;
        /// OnDestroy removes every listener.
        /// </summary>
        public readonly Signal<int, string> OnSelectionChanged = new Signal<int, string>();

        [Inject] public ViewController ViewController { get; set; }

        public List<string> Items { get; set; }

        public Color SelectColor = ViewGlobals.ColorGreen;

        private bool _listItemClicked;
        /// <summary>
        /// Rows in display order, where entry i has Index i; stays null until BuildRows gets a
        /// non-empty Items list and a template with the row component.
        /// </summary>
        protected DropdownListItem[] ListItems;
        protected GameObject PnlSlideshow { get { return _pnlSlideshow; } }

        public void OnPointerClick(PointerEventData eventData)
        {
            // A click that lands on the list object itself closes it without a selection, unless
            // _listItemClicked is set.
            if (_listItemClicked)
            {
                return;
            }
            Destroy(gameObject);
        }

        /// <summary>
        /// With select set, also highlights selectedIndex and scrolls so that row sits near the
        /// middle of the frame.
        /// </summary>
        public virtual void ShowItems(bool select = false, int selectedIndex = 0)
        {
            // Old rows go first so the template row can be rebuilt as row 0.
            DestroyRows();
            BuildRows();

            // Nothing to lay out if BuildRows returned early on an empty Items list or a prefab
            // without the item component, because ListItems then stays null.
            if (ListItems == null || ListItems.Length == 0)
            {
                return;
            }

            // The last row's height stands for every row, so all rows are taken to be the same
            // height.
            var itemRt = (RectTransform)ListItems[ListItems.Length -1].transform;
            var totalItemsHeight = ListItems.Length * itemRt.rect.height;

            var rows = (RectTransform)PnlRows.transform;
            // A width delta of 0 keeps the panel's anchored width; the height becomes, for
            // example, 10 rows × 40 = 400.
            rows.sizeDelta = new Vector2(0f, totalItemsHeight);

            var slideshow = (RectTransform)_pnlSlideshow.transform;

            // if list is smaller than max height, place it in the middle
            if (rows.rect.height < slideshow.rect.height)
            {
                // For 3 rows of 40 in a 200-high frame, the rows need 120, so the frame moves down
                // by (200 − 120) / 2 = 40.
                slideshow.anchoredPosition = new Vector2(slideshow.anchoredPosition.x,
                    -1 * ((slideshow.rect.height - rows.rect.height) / 2)
                );
            }

            // if selected item is further down, place select item in middle of the dropdown
            if (!select || selectedIndex < 0 || selectedIndex >= ListItems.Length)
            {
                return;
            }

            ListItems[selectedIndex].Select();
            var middle = slideshow.rect.height / 2;
            // Top edge of the selected row, measured from the top of the rows panel.
            var selectedItemY = selectedIndex * itemRt.rect.height;
            // A row whose top lies in the upper half of the frame is already visible, so no scroll
            // is needed.
            if (selectedItemY < middle)
            {
                return;
            }
            var diffToBottom = selectedItemY + itemRt.rect.height - slideshow.rect.height; // if select item would move beyond the bottom -> limit
            var maxDiffToBottom = rows.rect.height - slideshow.rect.height;
            var moveFurther = rows.rect.height - selectedItemY > middle;
            // With a 200-high frame and 10 rows of 40 (400): index 3 gives Y 120 and diffToBottom
            // −40, and the 280 left below it is more than 100, so diff becomes −40 + 100 = 60.
            var diff = moveFurther ? diffToBottom + middle : diffToBottom;
            // but at least center to the bottom (for last items with low height)
            if (!moveFurther && maxDiffToBottom > diffToBottom)
            {
                // Index 8 gives Y 320 and diffToBottom 160; only 80 remains below, so diff takes
                // maxDiffToBottom 200 and the list scrolls to its very end.
                diff = maxDiffToBottom;
            }

            // A positive y moves the rows panel up inside the frame by diff.
            rows.anchoredPosition = new Vector2(rows.anchoredPosition.x, diff);
        }

        /// <summary>
        /// The first row reuses the prefab instance already in the scene; later rows are clones, so
        /// the prefab object is itself row 0 and is kept when the other rows are destroyed.
        /// </summary>
        protected virtual void BuildRows()
        {
            if (Items.Count == 0)
            {
                return;
            }

            var itemIndex = 0;
            // The template's own component doubles as row 0, so it must sit on PnlListItem;
            // without it no rows are built.
            var itemPrefab = PnlListItem.GetComponent<DropdownListItem>();
            if (itemPrefab == null)
            {
                return;
            }
            ListItems = new DropdownListItem[Items.Count];
            foreach (var item in Items)
            {
                var itemObj = itemIndex == 0 ? itemPrefab : Instantiate(itemPrefab);
                // DestroyRows removes these again; without that, the reused row 0 would gather
                // another pair of listeners on each rebuild and dispatch twice.
                itemObj.OnSelected.AddListener(OnListItemSelected);
                itemObj.OnMouseDown.AddListener(OnListItemPointerDown);

                itemObj.SelectColor = SelectColor;

                // just to be able to know what each item is referring to
                itemObj.name = itemPrefab.name + itemIndex;
                // Passing false keeps the row's local anchors and size rather than its world
                // position, so clones lay out like the template.
                itemObj.transform.SetParent(PnlRows.transform, false);
                // Stacks rows downwards: row 2 with a height of 40 sits at y −80.
                itemObj.RectTransform.anchoredPosition = new Vector2(
                    itemObj.RectTransform.anchoredPosition.x,
                    -itemIndex * itemObj.RectTransform.rect.height
                );

                itemObj.SetText(item);
                itemObj.Index = itemIndex;
                ListItems[itemIndex] = itemObj;
                itemIndex++;
            }
        }

        /// <summary>
        /// Indexes outside the built rows are ignored. Dispatching first lets listeners act while
        /// the list still exists; OnDestroy then clears them.
        /// </summary>
        protected virtual void OnListItemSelected(int index, string selected)
        {
            if (index < 0 || index >= ListItems.Length)
            {
                return;
            }

            OnSelectionChanged.Dispatch(index, selected);
            Destroy(gameObject);
        }

        /// <summary>
        /// Runs on press and clears the highlight of every other row, while the pressed row
        /// highlights itself right after raising this signal.
        /// </summary>
        protected virtual void OnListItemPointerDown(int index)
        {
            if (index < 0 || index >= ListItems.Length)
            {
                return;
            }

            for (var i = 0; i < ListItems.Length; i++)
            {
                if (index != i)
                {
                    ListItems[i].Reset();
                }
            }
        }

        /// <summary>
        /// Unhooks every row and destroys all but the template row, which stays in place to become
        /// the next row 0.
        /// </summary>
        protected virtual void DestroyRows()
        {
            if (ListItems == null || ListItems.Length == 0)
            {
                return;
            }

            foreach (var listItem in ListItems)
            {
                listItem.OnSelected.RemoveListener(OnListItemSelected);
                listItem.OnMouseDown.RemoveListener(OnListItemPointerDown);
                if (listItem.gameObject != PnlListItem) Destroy(listItem.gameObject);
            }
        }

        /// <summary>
        /// Parameterless overload for subclasses that clears the rows, then destroys the whole
        /// list.
        /// </summary>
        protected void Destroy()
        {
            DestroyRows();
            Destroy(gameObject);
        }

        /// <summary>
        /// Clears outside listeners and row hooks so that no row calls back into a destroyed list.
        /// </summary>
        protected override void OnDestroy()
        {
            OnSelectionChanged.RemoveAllListeners();
            DestroyRows();
            base.OnDestroy();
        }
    }
}
