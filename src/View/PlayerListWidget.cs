/*
 * Keeps the home page's squad rows in step with a club's team. UpdateTeam takes the players in
 * SortByType order, removes surplus rows from the end or creates missing ones, stacks each new row
 * below the others and sizes the container to fit. Row i always shows players[i], so _rows and the
 * sorted list share one index. UpdatePlayer refreshes only the rows whose player id matches. Row
 * clicks are forwarded through PlayerClicked.
 */
using System.Collections.Generic;
using ELVABEX.MVCS.Controller;
using ELVABEX.MVCS.Model;
using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.UI;

namespace ELVABEX.MVCS.View
{
    /// <summary>
    /// The club's squad on the home page, sorted by position, one TeamViewItem row per player with
    /// strength and age columns. A row click dispatches PlayerClicked.
    /// </summary>
    public class PlayerListWidget : ViewWidget
    {
        /// <summary>
        /// Column property indices of TeamViewItem.Properties: strength and age.
        /// </summary>
        private const int Column1PropIndex = 0;
        private const int Column2PropIndex = 1;

        public Signal<IPlayerMarketValuesEntity> PlayerClicked = new Signal<IPlayerMarketValuesEntity>();

        [Inject]
        public ViewController ViewController { get; set; }

        [SerializeField]
        private RectTransform _pnlRows;

        [SerializeField]
        private GameObject _prefabRowItem;

        [SerializeField]
        private Text _txtSquadSize;

        /// <summary>
        /// Rows are pooled across UpdateTeam calls and each carries an OnRowClicked listener, which
        /// is removed before the row is destroyed.
        /// </summary>
        private readonly List<TeamViewItem> _rows = new List<TeamViewItem>();

        protected override void OnDestroy()
        {
            foreach (var row in _rows)
            {
                row.OnPlayerClicked.RemoveListener(OnRowClicked);
            }

            base.OnDestroy();
        }

        /// <summary>
        /// Rebuilds the list; rows are reused and only added or removed to match the squad size.
        /// </summary>
        public void UpdateTeam(ClubEntity club, TeamAggregate team)
        {
            List<BasePlayerEntity> players = team.SortByType();

            // With no positive limit only the count shows, e.g. 18 players and MaxSquadSize 25
            // give "18/25", but MaxSquadSize 0 gives "18".
            _txtSquadSize.text = club.MaxSquadSize > 0
                                     ? string.Format("{0}/{1}", players.Count, club.MaxSquadSize)
                                     : players.Count.ToString();

            // Trimming from the end keeps every remaining row at its index and position, so reused
            // rows need no re-layout.
            while (_rows.Count > players.Count)
            {
                TeamViewItem last = _rows[_rows.Count - 1];
                _rows.Remove(last);
                last.OnPlayerClicked.RemoveListener(OnRowClicked);
                Destroy(last.gameObject);
            }

            var protoItem = _prefabRowItem.GetComponent<TeamViewItem>();
            for (int i = 0; i < players.Count; i++)
            {
                if (_rows.Count <= i)
                {
                    TeamViewItem row = Instantiate(protoItem);
                    row.name = "PlayerListRow" + i;
                    row.transform.SetParent(_pnlRows, false);
                    ViewController.AddToContext(row);
                    // Each new row stacks downward by its own height, e.g. with a height of 60 row
                    // 3 sits at y = -180.
                    row.RectTransform.anchoredPosition = new Vector2(0, -i * row.RectTransform.rect.height);
                    row.OnPlayerClicked.AddListener(OnRowClicked);
                    _rows.Add(row);
                }

                // The as-cast passes null for a player that is not an IPlayerMarketValuesEntity.
                _rows[i].SetPlayer(players[i] as IPlayerMarketValuesEntity, i);
                _rows[i].UpdateColumns(Column1PropIndex, Column2PropIndex);
            }

            if (_rows.Count > 0)
            {
                // Container height is the row count times the first row's height, e.g. 18 rows of
                // 60 give 1080; with no rows the height is left unchanged.
                float height = _rows.Count * _rows[0].RectTransform.rect.height;
                _pnlRows.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, height);
            }
        }

        public void UpdatePlayer(IPlayerMarketValuesEntity player)
        {
            if (player == null)
            {
                return;
            }

            foreach (var row in _rows)
            {
                // Rows without a player are skipped, and every row with the matching id is
                // refreshed, not just the first.
                if (row.Player != null && row.Player.Id == player.Id)
                {
                    row.UpdatePlayer(player);
                    row.UpdateColumns(Column1PropIndex, Column2PropIndex);
                }
            }
        }

        private void OnRowClicked(IPlayerMarketValuesEntity player)
        {
            PlayerClicked.Dispatch(player);
        }
    }
}
