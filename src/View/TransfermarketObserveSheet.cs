/*
 * Shows the watchlist as a scroll list of auction rows and passes on their clicks. BuildRows asks
 * the watchlist for its sorted aggregate for the current club and game time, then clones one row
 * per player. It hands each row the four texts and the club, starts a timer on each row whose
 * auction is still running, and listens for its clicks. A click is sent on through PlayerClicked,
 * together with the aggregate stored by the last build. UpdatePlayer refreshes one row without a
 * rebuild. The texts and UpdateClub must be set before BuildRows, because rows copy them only
 * then.
 */
using System;
using System.Collections.Generic;
using ELVABEX.Components;
using ELVABEX.MVCS.Controller;
using ELVABEX.MVCS.Model;
using strange.extensions.signal.impl;
using UnityEngine;

namespace ELVABEX.MVCS.View
{
    /// <summary>
    /// The watchlist tab of the transfer market: one auction row per observed player, sorted as
    /// the watchlist sorts them. Rows are rebuilt on every BuildRows.
    /// </summary>
    public class TransfermarketObserveSheet : ViewWidget
    {
        /// <summary>
        /// This field and the next three are not serialized. They are set from code and copied into
        /// each row only when BuildRows runs.
        /// </summary>
        [NonSerialized]
        public string AuctionEndedText;

        [NonSerialized]
        public string AuctionWonText;

        [NonSerialized]
        public string LocaTextForDays;

        [NonSerialized]
        public string LocaTextBidsLabel;

        public Signal<TransferPlayerEntity, TransfermarketAggregateVo> PlayerClicked = new Signal<TransferPlayerEntity, TransfermarketAggregateVo>();

        [Inject]
        public GameTime GameTime { get; set; }

        [Inject]
        public ViewController ViewController { get; set; }

        [SerializeField]
        private GameObject _prefabRowItem;

        [SerializeField]
        private ExtendedScrollRect _scrollRectItems;

        [SerializeField]
        private GameObject _txtNoResult;

        private readonly List<TransferSearchRowItem> _rowItems = new List<TransferSearchRowItem>();

        private TransfermarketAggregate _watchlistAggregate;

        public ClubEntity Club { get; private set; }

        protected override void Awake()
        {
            base.Awake();

            if (!_prefabRowItem)
            {
                _prefabRowItem = Resources.Load<GameObject>("Prefabs/TransferSearchRowItem");
            }
        }

        protected override void OnDestroy()
        {
            PlayerClicked.RemoveAllListeners();
            DestroyRowItems();

            base.OnDestroy();
        }

        public void UpdateClub(ClubEntity club)
        {
            // The club is only stored here. Rows that already exist keep the club they were given,
            // so a change shows only after the next BuildRows.
            Club = club;
        }

        public void UpdatePlayer(TransferPlayerEntity transferPlayer)
        {
            if (transferPlayer == null)
            {
                return;
            }

            // Rows are matched by Id, not by reference, so a new entity object for the same player
            // still finds its row. Only the first match is updated, and a player who has no row is
            // ignored.
            foreach (var item in _rowItems)
            {
                if (item.Transferplayer.Id == transferPlayer.Id)
                {
                    item.UpdatePlayer(transferPlayer);
                    break;
                }
            }
        }

        public void BuildRows(TransferWatchlistEntity watchlist)
        {
            DestroyRowItems();

            // With no club, the watchlist gets a null id. The game time is read once, so the sort
            // uses the same moment for every player.
            _watchlistAggregate = watchlist.GetSortedWatchlistAsAggregate(Club != null ? Club.Id : null, GameTime.GetTime(false));
            var itemToClone = _prefabRowItem.GetComponent<TransferSearchRowItem>();

            int poolIndex = 0;
            foreach (var player in _watchlistAggregate)
            {
                TransferSearchRowItem rowItem = Instantiate(itemToClone);
                rowItem.name = "TransferObserveItemView" + poolIndex;
                rowItem.transform.SetParent(_scrollRectItems.content, false);
                ViewController.AddToContext(rowItem);
                // This uses the same top-down layout as the history sheet: the row at index n sits
                // n row heights below the top.
                rowItem.RectTransform.anchoredPosition = new Vector2(rowItem.RectTransform.anchoredPosition.x, -poolIndex * rowItem.RectTransform.rect.height);

                rowItem.AuctionEndedText = AuctionEndedText;
                rowItem.AuctionWonText = AuctionWonText;
                rowItem.LocaTextForDays = LocaTextForDays;
                rowItem.LocaTextBidsLabel = LocaTextBidsLabel;
                rowItem.SetClub(Club);
                rowItem.SetPlayer(player, poolIndex);
                // Only rows whose auction is still running get a timer. The check comes after
                // SetClub and SetPlayer, so it sees this row's player and club.
                if (!rowItem.AuctionEnded())
                {
                    rowItem.StartTimer();
                }

                rowItem.OnPlayerClicked.AddListener(OnPlayerClick);
                _rowItems.Add(rowItem);
                poolIndex++;
            }

            _txtNoResult.SetActive(_rowItems.Count == 0);
            if (_rowItems.Count > 0)
            {
                _scrollRectItems.content.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, _rowItems.Count * _rowItems[0].RectTransform.rect.height);
            }
        }

        private void DestroyRowItems()
        {
            foreach (var item in _rowItems)
            {
                if (item == null)
                {
                    continue;
                }

                // The listener and the timer are removed right away, because Destroy takes effect
                // only at the end of the frame. Until then the row still exists.
                item.OnPlayerClicked.RemoveAllListeners();
                item.StopTimer();
                Destroy(item.gameObject);
            }

            _rowItems.Clear();
        }

        private void OnPlayerClick(TransferPlayerEntity transferPlayer)
        {
            // Each click wraps the aggregate from the last BuildRows in a new value object, so
            // listeners get the whole sorted list that the clicked player came from. The flag
            // passed here is always true.
            PlayerClicked.Dispatch(transferPlayer, new TransfermarketAggregateVo(_watchlistAggregate, true));
        }
    }
}
