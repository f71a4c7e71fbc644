/*
 * Renders a league table as a scrolling list of row items, with coloured marker images placed at
 * the boundaries of the winner, ascender, relegation and descender zones. Awake loads the row
 * prefab and hides the no-table text. Start colours the markers and sizes the row array to
 * ClubsPerLeague. The first UpdateLivetableAggregate call creates the rows, and every call fills
 * them and moves the markers to positions taken from the layer config. Row clicks are forwarded as
 * club ids through OnTeamClicked, and OnDestroy detaches those listeners.
 */
using ELVABEX.MVCS.Controller;
using ELVABEX.MVCS.Model;
using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.UI;
// ReSharper disable CompareOfFloatsByEqualityOperator

namespace ELVABEX.MVCS.View
{
    public class LivetickerLeagueTableList : ViewWidget
    {
        /// <summary>
        /// Set once the rows exist, so rows are created only on the first update and later updates
        /// reuse them.
        /// </summary>
        bool _fieldsInitalized;

        [SerializeField] Image _imgAscenders;
        [SerializeField] Image _imgDescenders;
        [SerializeField] Image _imgRelegates;
        [SerializeField] Image _imgWinners;
        [SerializeField] CanvasGroup _pnlRows;

        /// <summary>
        /// Entries stay null until CreateLeagueItems fills them, which is why OnDestroy checks each
        /// one.
        /// </summary>
        LeagueViewItem[] _leagueItems;

        public Signal<string> OnTeamClicked = new Signal<string>();
        
        GameObject _prefabLeagueItem;

        [Inject]
        public ViewController ViewController { get; set; }

        [SerializeField] ScrollRect _scrollRectLeagueItems = null;
        [SerializeField] Text _txtNoLivetable;

        protected override void Awake()
        {
            base.Awake();

            if (_prefabLeagueItem == null)
            {
                _prefabLeagueItem = Resources.Load<GameObject>("Prefabs/LeagueViewRowItem");
            }

            _txtNoLivetable.enabled = false;
        }

        protected override void Start()
        {
            base.Start();
            _scrollRectLeagueItems.enabled = true;

            _imgAscenders.color = ViewGlobals.ColorLeagueAscenders;
            _imgDescenders.color = ViewGlobals.ColorLeagueDescenders;
            _imgRelegates.color = ViewGlobals.ColorLeagueRelegations;
            _imgWinners.color = ViewGlobals.ColorLeagueWinners;

            // The array length caps the row count, so CreateLeagueItems can only write as many
            // rows as ClubsPerLeague allows.
            _leagueItems = new LeagueViewItem[LivetableAggregate.ClubsPerLeague];
        }

        protected override void OnDestroy()
        {
            foreach (var item in _leagueItems)
            {
                if (item != null)
                {
                    item.OnClicked.RemoveListener(OnRowClicked);
                }
            }

            base.OnDestroy();
        }

        void CreateLeagueItems(int maxIndex)
        {
            for (var i = 0; i < maxIndex; i++)
            {
                var item = (LeagueViewItem) ViewController.CreateAndAddToContext(_prefabLeagueItem,
                    _scrollRectLeagueItems.content);
                item.name += i;

                // Rows stack downward by their own height. With 40-unit rows, row 3 sits at y =
                // -120.
                item.RectTransform.anchoredPosition = new Vector2(item.RectTransform.anchoredPosition.x,
                    -i * item.RectTransform.rect.height);

                item.OnClicked.AddListener(OnRowClicked);

                _leagueItems[i] = item;
            }

            // Sets the content height to all rows so the ScrollRect can scroll through them; it
            // reads the first row's height, so maxIndex must be at least 1.
            _scrollRectLeagueItems.content.sizeDelta = new Vector2(0, maxIndex * _leagueItems[0].RectTransform.rect.height);

            _fieldsInitalized = true;
        }

        public void NoLivetableSet()
        {
            _txtNoLivetable.enabled = true;
        }

        public void UpdateLivetableAggregate(LivetableAggregate aggregate, LayerConfigVo layerConfigVo)
        {
            if (!_fieldsInitalized)
            {
                // The table length at the first update decides how many rows exist.
                CreateLeagueItems(aggregate.Table.Length);
            }

            ShowList();

            _txtNoLivetable.enabled = false;

            for (var i = 0; i < aggregate.Table.Length; i++)
            {
                // Row i shows table entry i, and receives the winner and descender counts.
                _leagueItems[i].UpdateItem(aggregate.Table[i], layerConfigVo.Winners, layerConfigVo.Descenders);
            }

            // Each marker sits at the top edge of the first row of its zone. With ClubsPerLeague
            // 18, Winners 1, Ascenders 2, Descenders 3 and Relegations 2, the markers land at rows
            // 1, 3, 13 and 15.
            var ascenderIndexStart = layerConfigVo.Winners + layerConfigVo.Ascenders;
            var relegationIndexStart = LivetableAggregate.ClubsPerLeague - layerConfigVo.Descenders - layerConfigVo.Relegations;
            var descenderIndexStart = LivetableAggregate.ClubsPerLeague - layerConfigVo.Descenders;

            // The first row supplies the x position and row height for every marker.
            var refRectTransform = _leagueItems[0].RectTransform;

            // The winner marker is never disabled here; it marks the line below the winner rows.
            _imgWinners.rectTransform.anchoredPosition = new Vector2(refRectTransform.anchoredPosition.x,
                -layerConfigVo.Winners * refRectTransform.rect.height);

            if (layerConfigVo.Ascenders > 0)
            {
                _imgAscenders.enabled = true;
                _imgAscenders.rectTransform.anchoredPosition = new Vector2(refRectTransform.anchoredPosition.x,
                    -ascenderIndexStart * refRectTransform.rect.height);
            }
            else
            {
                _imgAscenders.enabled = false;
            }

            // The relegation and descender markers need a table longer than four rows.
            if (layerConfigVo.Relegations > 0 && aggregate.Table.Length > 4)
            {
                _imgRelegates.enabled = true;
                _imgRelegates.rectTransform.anchoredPosition = new Vector2(refRectTransform.anchoredPosition.x,
                    -relegationIndexStart * refRectTransform.rect.height);
            }
            else
            {
                _imgRelegates.enabled = false;
            }

            if (layerConfigVo.Descenders > 0 && aggregate.Table.Length > 4)
            {
                _imgDescenders.enabled = true;
                _imgDescenders.rectTransform.anchoredPosition = new Vector2(refRectTransform.anchoredPosition.x,
                    -descenderIndexStart * refRectTransform.rect.height);
            }
            else
            {
                _imgDescenders.enabled = false;
            }

            // Moving the markers to the end of the sibling order draws them above the rows, with
            // the winner marker drawn last.
            _imgAscenders.transform.SetAsLastSibling();
            _imgDescenders.transform.SetAsLastSibling();
            _imgRelegates.transform.SetAsLastSibling();
            _imgWinners.transform.SetAsLastSibling();
        }

        public void HideAllComponents()
        {
            _txtNoLivetable.enabled = false;

            // Hides the rows through the CanvasGroup without deactivating them, and also stops
            // them receiving clicks.
            _pnlRows.alpha = 0;
            _pnlRows.interactable = false;
            _pnlRows.blocksRaycasts = false;
        }

        public void ShowList()
        {
            _pnlRows.alpha = 1;
            _pnlRows.interactable = true;
            _pnlRows.blocksRaycasts = true;
        }

        void OnRowClicked(string clubId)
        {
            OnTeamClicked.Dispatch(clubId);
        }
    }
}
