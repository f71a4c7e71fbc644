/*
 * Fills the transfer history scroll list from a TransferHistoryAggregate. BuildRows clones the row
 * prefab once per entry, puts each clone under the scroll rect's content, registers it with the
 * ViewController, stacks it by its index and hands it its entry, then sizes the content to fit all
 * rows. The prefab comes from the inspector or from Resources in Awake, so BuildRows must run
 * after Awake.
 */
using System.Collections.Generic;
using ELVABEX.Components;
using ELVABEX.MVCS.Controller;
using ELVABEX.MVCS.Model;
using UnityEngine;

namespace ELVABEX.MVCS.View
{
    /// <summary>
    /// The transfer history tab: one TransferHistoryRowItem per bought or sold player. Rows are
    /// rebuilt on every BuildRows.
    /// </summary>
    public class TransfermarketHistorySheet : ViewWidget
    {
        [Inject]
        public ViewController ViewController { get; set; }

        [SerializeField]
        private GameObject _prefabRowItem;

        [SerializeField]
        private ExtendedScrollRect _scrollRectItems;

        [SerializeField]
        private GameObject _txtNoResult;

        private readonly List<TransferHistoryRowItem> _rowItems = new List<TransferHistoryRowItem>();

        protected override void Awake()
        {
            base.Awake();

            // Unity's bool check on a UnityEngine.Object is false both for an unset field and for
            // a destroyed object, so either case falls back to the prefab under Resources.
            if (!_prefabRowItem)
            {
                _prefabRowItem = Resources.Load<GameObject>("Prefabs/TransferHistoryRowItem");
            }
        }

        protected override void OnDestroy()
        {
            DestroyRowItems();

            base.OnDestroy();
        }

        public void BuildRows(TransferHistoryAggregate aggregate)
        {
            DestroyRowItems();

            var itemToClone = _prefabRowItem.GetComponent<TransferHistoryRowItem>();
            int listNum = 0;
            foreach (TransferHistoryEntity historyPlayer in aggregate)
            {
                TransferHistoryRowItem rowItem = Instantiate(itemToClone);
                rowItem.name = "TransferHistoryItemView" + listNum;
                rowItem.transform.SetParent(_scrollRectItems.content, false);
                ViewController.AddToContext(rowItem);
                // Rows are placed by hand from the top, each one row height lower than the last,
                // and the prefab's x is kept. For example, with 80-unit rows the third row (index
                // 2) gets y = -160.
                rowItem.RectTransform.anchoredPosition = new Vector2(rowItem.RectTransform.anchoredPosition.x, -listNum * rowItem.RectTransform.rect.height);
                rowItem.SetPlayer(historyPlayer, listNum);
                _rowItems.Add(rowItem);
                listNum++;
            }

            _txtNoResult.SetActive(_rowItems.Count == 0);
            if (_rowItems.Count > 0)
            {
                // The first row's height is used for every row, so all rows must be the same
                // height. For example, 5 rows of 80 give a content height of 400. When there are
                // no rows, the content keeps its old size.
                _scrollRectItems.content.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, _rowItems.Count * _rowItems[0].RectTransform.rect.height);
            }
        }

        private void DestroyRowItems()
        {
            foreach (var item in _rowItems)
            {
                // Unity's == is true for a row that has already been destroyed, for example with
                // its parent, so that row is skipped and not destroyed twice.
                if (item != null)
                {
                    Destroy(item.gameObject);
                }
            }

            _rowItems.Clear();
        }
    }
}
