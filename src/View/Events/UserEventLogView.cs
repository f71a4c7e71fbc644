/*
 * Lists a club's events as a scrolling column of pooled rows, with alternating background colors.
 * UpdateList reuses existing rows by index and creates new ones only when the list grows. It then
 * sets the content height to the sum of the row heights. Clicks select one row and report its
 * index through OnEventClick. SelectRowAt highlights a row and scrolls to it when the selection
 * comes from elsewhere. The log button raises OnCloseLog.
 */
using ELVABEX.Components;
using strange.extensions.signal.impl;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ELVABEX.MVCS.Controller;
using ELVABEX.MVCS.Model;

namespace ELVABEX.MVCS.View.Events
{
    public class UserEventLogView : ScreenView
    {
        [Inject] public ViewController ViewController { get; set; }

        public Signal OnCloseLog = new Signal();
        public Signal<int> OnEventClick = new Signal<int>();
        [SerializeField] private Button _btnLog;
        [SerializeField] private ExtendedScrollRect _scrollRect;
        private GameObject _prefabUserEventLogItems;
        private List<UserEventLogRowItem> _rowItems;
        /// <summary>
        /// The number of rows holding current data. Pooled rows beyond it still exist from a longer
        /// earlier list.
        /// </summary>
        private int _eventCount;

        protected override void Awake()
        {
            base.Awake();
            if (_prefabUserEventLogItems == null)
            {
                _prefabUserEventLogItems = Resources.Load<GameObject>("Prefabs/UserEventLogRowItem");
            }
            if (_rowItems == null)
            {
                _rowItems = new List<UserEventLogRowItem>();
            }
        }

        protected override void Start()
        {
            base.Start();            
            _btnLog.onClick.AddListener(OnLogClicked);            
        }

        protected override void OnDestroy()
        {
            _btnLog.onClick.RemoveListener(OnLogClicked);
            foreach (UserEventLogRowItem item in _rowItems)
            {
                item.OnClick.RemoveListener(OnEventClicked);
            }
            _rowItems.Clear();
            base.OnDestroy();
        }

        public void UpdateList(List<ClubUserEventEntity> userEvents)
        {
            float y = 0;
            int i = 0;
            foreach (ClubUserEventEntity userEvent in userEvents)
            {
                UserEventLogRowItem item;
                if (i < _rowItems.Count)
                {
                    item = _rowItems[i];
                }
                else
                {
                    // New rows are parented, positioned and hooked up only once. Reused rows keep
                    // the position and listener they got when created.
                    item = Instantiate(_prefabUserEventLogItems).GetComponent<UserEventLogRowItem>();
                    ViewController.AddToContext(item);
                    item.RectTransform.SetParent(_scrollRect.content, false);
                    item.RectTransform.anchoredPosition = new Vector2(0, -y);
                    item.OnClick.AddListener(OnEventClicked);
                    _rowItems.Add(item);
                }
                item.SetData(userEvent);
                // Even indices are white and odd ones light grey, for example rows 0, 1, 2 are
                // white, grey, white.
                item.GetComponent<Image>().color = (i % 2 == 0) ? ViewGlobals.ColorWhite : ViewGlobals.ColorGreyLight;
                // y sums the row heights. Three rows of height 40 give a content height of 120.
                y += item.RectTransform.rect.height;
                ++i;
            }
            _eventCount = userEvents.Count;
            _scrollRect.content.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, y);
            // Lets the scroll rect refresh which children are visible after the content changed.
            _scrollRect.UpdateVisibilityOfChildren();
        }

        public void SelectRowAt(int index)
        {
            for(int i = 0; i < _rowItems.Count; ++i)
            {
                _rowItems[i].SetSelected(i == index);
            }
            // Maps the index to a normalized scroll position counted from the top. For example,
            // index 5 of 20 rows gives 1 - 0.25 = 0.75.
            _scrollRect.verticalNormalizedPosition = 1f - (float)(index / (float)_rowItems.Count);
        }

        private void OnEventClicked(UserEventLogRowItem rowItem)
        {
            // Ignores clicks on leftover pooled rows that hold no current event.
            if (_rowItems.IndexOf(rowItem) >= _eventCount)
            {
                return;
            }
            foreach(UserEventLogRowItem item in _rowItems)
            {
                item.SetSelected(item == rowItem);
            }
            OnEventClick.Dispatch(_rowItems.IndexOf(rowItem));
        }

        private void OnLogClicked()
        {
            OnCloseLog.Dispatch();
        }
    }
}
