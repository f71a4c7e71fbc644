/*
 * Shows a league table as one row widget per club slot, stacked top to bottom inside a scroll
 * view, plus four marker images that set off the winner, ascender, relegation and descender bands.
 * Awake makes sure a row prefab is present, and Start tints the markers and builds every row once.
 * Each row's click is relayed through OnTeamClicked. UpdateLeagueAggregate fills the rows from an
 * aggregate and moves the markers using a layer config, so it needs Start to have created the rows
 * first. HideList and ShowList switch the row panel off and on while data is being fetched.
 */
using ELVABEX.MVCS.Model;
using ELVABEX.MVCS.Controller;
using strange.extensions.signal.impl;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace ELVABEX.MVCS.View
{
    public class LeagueView : ScreenView
    {
        [SerializeField]
        Image _imgAscenders;

        [SerializeField]
        Image _imgDescenders;

        [SerializeField]
        Image _imgRelegates;

        [SerializeField]
        Image _imgWinners;

        LeagueViewItem[] _leagueItems;

        [SerializeField]
        CanvasGroup _pnlRows;

        GameObject _prefabLeagueItem;

        [SerializeField]
        ScrollRect _scrollRectLeagueItems;

        [SerializeField]
        Text _txtNoLeague;

        public Signal<string> OnTeamClicked = new Signal<string>();

        public Text TxtNoLeague { get { return _txtNoLeague; } }

        [Inject]
        public ViewController ViewController { get; set; }

        protected override void Awake()
        {
            base.Awake();
            // The field has no SerializeField, so in the shown code the row prefab is only ever
            // set by this Resources load.
            if(!_prefabLeagueItem)
            {
                _prefabLeagueItem = Resources.Load<GameObject>("Prefabs/LeagueViewRowItem");
            }
        }

        protected override void Start()
        {
            base.Start();
            // Scrolling is turned off only when the width/height ratio is within 0.01 of 9:16, so
            // 1080x1920 (0.5625) cannot scroll, while 1080x2340 (about 0.46) can.
            var ratio = (float)UnityEngine.Screen.width / (float)UnityEngine.Screen.height;
            _scrollRectLeagueItems.enabled = (Math.Abs((ratio - 9.0f / 16.0f)) < 0.01f) ? false : true;

            _imgAscenders.color = ViewGlobals.ColorLeagueAscenders;
            _imgDescenders.color = ViewGlobals.ColorLeagueDescenders;
            _imgRelegates.color = ViewGlobals.ColorLeagueRelegations;
            _imgWinners.color = ViewGlobals.ColorLeagueWinners;

            // The array is sized to the fixed club slot count and is filled by CreateLeagueItems;
            // OnDestroy walks it to detach the listeners.
            _leagueItems = new LeagueViewItem[LivetableAggregate.ClubsPerLeague];

            CreateLeagueItems();
         }

        protected override void OnDestroy()
        {
            // Each row signal is unsubscribed before base teardown so that no row keeps calling
            // into this view.
            foreach(var item in _leagueItems)
            {
                item.OnClicked.RemoveListener(OnRowClicked);
            }
            base.OnDestroy();
        }

        void CreateLeagueItems()
        {
            for (int i = 0; i < LivetableAggregate.ClubsPerLeague; i++)
            {
                var item = (LeagueViewItem)ViewController.CreateAndAddToContext(_prefabLeagueItem, _scrollRectLeagueItems.content);
                // The index is appended to the name so the rows can be told apart.
                item.name += i;
                // Each row is placed one row height lower than the last; with 40-unit rows, row 3
                // sits at y = -120 and row 0 is at the top.
                item.RectTransform.anchoredPosition = new Vector2(item.RectTransform.anchoredPosition.x, -i * item.RectTransform.rect.height);
                item.OnClicked.AddListener(OnRowClicked);
                _leagueItems[i] = item;
                // Rows stay hidden until the first UpdateLeagueAggregate turns them on.
                item.gameObject.SetActive(false);
            }

            // Content height is the row count times the first row's height, which assumes all rows
            // are the same height. A zero width delta keeps the width set by the anchors.
            _scrollRectLeagueItems.content.sizeDelta = new Vector2(0, _leagueItems.Length * _leagueItems[0].RectTransform.rect.height);
        }

        /// <summary>
        /// Expects aggregate.Table to hold at least ClubsPerLeague entries in table order. A marker
        /// placed at -index * height lines up with the top edge of that row, which is the boundary
        /// above it.
        /// </summary>
        public void UpdateLeagueAggregate(LeagueAggregate aggregate, LayerConfigVo layerConfigVo)
        {
            for (int i = 0; i < LivetableAggregate.ClubsPerLeague; i++)
            {
                _leagueItems[i].gameObject.SetActive(true);
                _leagueItems[i].UpdateItem(aggregate.Table[i], layerConfigVo.Winners, layerConfigVo.Descenders);
            }

            // With 18 slots, Winners 1, Ascenders 2, Relegations 1 and Descenders 2, the indices
            // are 3, 15 and 16. The markers then fall below rows 1, 3, 15 and 16 (counting from
            // 1).
            var idxLastAscender = layerConfigVo.Winners + layerConfigVo.Ascenders;
            var idxFirstRelegate = LivetableAggregate.ClubsPerLeague - layerConfigVo.Descenders - layerConfigVo.Relegations;
            var idxFirstDescender = LivetableAggregate.ClubsPerLeague - layerConfigVo.Descenders;

            var template = _leagueItems[0].RectTransform;
            // The winners marker is always shown. With Winners 0 it sits at the top edge of the
            // table.
            _imgWinners.rectTransform.anchoredPosition = new Vector2(template.anchoredPosition.x, -layerConfigVo.Winners * template.rect.height);

            if (layerConfigVo.Ascenders > 0)
            {
                _imgAscenders.enabled = true;
                _imgAscenders.rectTransform.anchoredPosition = new Vector2(template.anchoredPosition.x, -idxLastAscender * template.rect.height);
            }
            else
            {
                _imgAscenders.enabled = false;
            }

            if (layerConfigVo.Relegations > 0)
            {
                _imgRelegates.enabled = true;
                _imgRelegates.rectTransform.anchoredPosition = new Vector2(template.anchoredPosition.x, -idxFirstRelegate * template.rect.height);
            }
            else
            {
                _imgRelegates.enabled = false;
            }

            if (layerConfigVo.Descenders > 0)
            {
                _imgDescenders.enabled = true;
                _imgDescenders.rectTransform.anchoredPosition = new Vector2(template.anchoredPosition.x, -idxFirstDescender * template.rect.height);
            }
            else
            {
                _imgDescenders.enabled = false;
            }

            // Each marker is moved to the end of its parent's children so it draws after the
            // earlier siblings. Doing this in sequence leaves the winners marker drawn last, on
            // top.
            _imgAscenders.transform.SetAsLastSibling();
            _imgDescenders.transform.SetAsLastSibling();
            _imgRelegates.transform.SetAsLastSibling();
            _imgWinners.transform.SetAsLastSibling();
        }

        void OnRowClicked(string clubId)
        {
            OnTeamClicked.Dispatch(clubId);
        }

        /// <summary>
        /// The panel stays active and only turns invisible and non-interactive, so the rows keep
        /// their state and cannot be clicked while hidden.
        /// </summary>
        public void HideList()
        {
            _pnlRows.alpha = 0f;
            _pnlRows.interactable = false;
            _pnlRows.blocksRaycasts = false;
        }

        public void ShowList()
        {
            _pnlRows.alpha = 1f;
            _pnlRows.interactable = true;
            _pnlRows.blocksRaycasts = true;
        }
    }
}
