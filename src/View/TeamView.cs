/*
 * Screen view that lists a team's players as rows in a scroll rect, with two dropdowns choosing
 * the columns each row shows and sort buttons for default, column-1 and column-2 order. UpdateTeam
 * sorts the aggregate by the current _sortOrder and either instantiates a row per player from the
 * prefab or reuses the existing rows, recreating them when the player count changes. SortByProp
 * re-sorts the stored aggregate into the existing rows and moves the arrow indicator;
 * OnSortButtonClick flips the direction for the next click on the same button. UpdateClub supplies
 * the squad-size and spirit values, which are written only when rows are created.
 */
using System;
using System.Collections.Generic;
using ELVABEX.Components;
using ELVABEX.MVCS.Controller;
using ELVABEX.MVCS.Model;
using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace ELVABEX.MVCS.View
{
    public class TeamView : ScreenView
    {
        /// <summary>
        /// Current sort order: Prop is the key passed to SortByKey and Type its type. The default
        /// order is marked by Prop "default" and a null Type, and both are checked in different
        /// places.
        /// </summary>
        public struct StructSort
        {
            public bool Descending;
            public string Prop;
            public Type Type;

            public StructSort(string prop, Type type, bool descending)
            {
                Prop = prop;
                Type = type;
                Descending = descending;
            }
        }

        const string DefaultSortProp = "default";
        const bool DescendingDefault = true;

        [SerializeField, FormerlySerializedAs("Dropdown1")] Dropdown _dropdown1;
        [SerializeField, FormerlySerializedAs("Dropdown2")] Dropdown _dropdown2;
        [SerializeField, FormerlySerializedAs("ImgSort1")] Image _imgSort1;
        [SerializeField, FormerlySerializedAs("ImgSort2")] Image _imgSort2;
        [SerializeField, FormerlySerializedAs("ImgSortDefault")] Image _imgSortDefault;
        [SerializeField, FormerlySerializedAs("PnlRows")] GameObject _pnlRows;
        [SerializeField] GameObject _prefabRowItem;

        [SerializeField, FormerlySerializedAs("ScrollRectItems")]
        ExtendedScrollRect
            _scrollRectItems;

        List<string> _sortCriteria;
        StructSort _sortOrder;
        TeamAggregate _teamAggregate;
        /// <summary>
        /// Runtime-only rows, one per player in sorted order; null means no rows exist yet.
        /// </summary>
        [NonSerialized] TeamViewItem[] _teamItems;
        List<string> _translations;
        [SerializeField, FormerlySerializedAs("TxtSpirit")] Text _txtSpirit;
        [SerializeField, FormerlySerializedAs("TxtSquadSize")] Text _txtSquadSize;

        public Signal<IPlayerMarketValuesEntity> PlayerClicked = new Signal<IPlayerMarketValuesEntity>();

        /// <summary>
        /// Sort direction for the next click on each button: 0 is default order, 1 and 2 are the
        /// dropdown columns. These start as default ascending and columns descending, and
        /// OnSortButtonClick restores the same pattern for the buttons not clicked.
        /// </summary>
        readonly bool[] _descendings = new bool[]
        {
            false,
            true,
            true
        };

        public int MaxSquadSize { get; private set; }
        public StructSort SortOrder { get { return _sortOrder; } }
        public int TeamSpirit { get; private set; }

        [Inject] public IAssetManager AssetManager { get; set; }
        [Inject] public GameLoca Loca { get; set; }
        [Inject] public ViewController ViewController { get; set; }

        protected override void Awake()
        {
            base.Awake();
            // Starts in default order, ascending. The dropdowns are wired only when both exist.
            _sortOrder = new StructSort(DefaultSortProp, null, false);
            if (_dropdown1 != null && _dropdown2 != null)
            {
                _dropdown1.SetOrderValue(1, true);
                _dropdown1.OnChanged.AddListener(OnDropdownChanged);
                _dropdown2.SetOrderValue(2, true);
                _dropdown2.OnChanged.AddListener(OnDropdownChanged);
            }
        }

        protected override void OnDestroy()
        {
            if (_dropdown1 != null)
                _dropdown1.OnChanged.RemoveListener(OnDropdownChanged);
            if (_dropdown2 != null)
                _dropdown2.OnChanged.RemoveListener(OnDropdownChanged);
            DestroyRowItems();
            base.OnDestroy();
        }

        /// <summary>
        /// The criteria are stored even when the dropdowns are missing. Translations are built only
        /// on the first call and then reused, so later calls with other criteria keep the first
        /// labels.
        /// </summary>
        public void Init(List<string> propSortCriteria)
        {
            _sortCriteria = propSortCriteria;

            if (_dropdown1 == null || _dropdown2 == null)
                return;

            if (_sortCriteria == null)
                return;

            if (_translations == null)
            {
                _translations = new List<string>();
                foreach (string t in _sortCriteria)
                {
                    _translations.Add(Loca.GetText(t));
                }
            }

            _dropdown1.Items = _translations;
            _dropdown2.Items = _translations;

            // Preselects the dropdowns by localized label text, so these labels must be among the
            // translated criteria.
            _dropdown1.SetSelectedText(Loca.GetText("label_strength"));
            _dropdown2.SetSelectedText(Loca.GetText("label_age"));
        }

        /// <summary>
        /// Only stores the values; the texts change at the next UpdateTeam that creates rows.
        /// </summary>
        public void UpdateClub(ClubEntity club)
        {
            MaxSquadSize = club.MaxSquadSize;
            TeamSpirit = club.Spirit;
        }

        /// <summary>
        /// Finds the row by player id and refreshes its data and columns; players without a row are
        /// ignored.
        /// </summary>
        public void UpdatePlayer(IPlayerMarketValuesEntity player)
        {
            if (_teamItems == null || player == null)
                return;

            foreach (var item in _teamItems)
            {
                if (item.Player.Id != player.Id)
                    continue;

                item.UpdatePlayer(player);
                item.UpdateColumns(_dropdown1.SelectedIndex, _dropdown2.SelectedIndex);
                break;
            }
        }

        /// <summary>
        /// Example: with 20 rows and an aggregate of 19 players, the rows are destroyed and 19 new
        /// ones are created; with the same count, the existing rows are reused and get the sorted
        /// players by position.
        /// </summary>
        public void UpdateTeam(TeamAggregate teamAggregate)
        {
            bool createRows = false;

            // Check whether rows need to be recreated
            if (_teamItems != null && teamAggregate.NumPlayers != _teamItems.Length)
            {
                DestroyRowItems();
                createRows = true;
            }

            // Create rows
            if (_teamItems == null || _teamItems.Length == 0)
            {
                // Reached on the first call, after DestroyRowItems has set the array to null, or
                // when the previous team was empty; an empty team therefore recreates the array on
                // every call.
                _teamItems = new TeamViewItem[teamAggregate.NumPlayers];
                createRows = true;
            }

            if (createRows)
            {
                // With MaxSquadSize 25 and 20 players this shows "20/25"; a size of 0 or less
                // shows just "20".
                _txtSquadSize.text = MaxSquadSize > 0
                                         ? string.Format("{0}/{1}", teamAggregate.NumPlayers, MaxSquadSize)
                                         : teamAggregate.NumPlayers.ToString();

                _txtSpirit.text = string.Format(@"{0}", TeamSpirit);
            }

            int i = 0;
            // A null Type selects the default sort by type, using only the direction.
            List<BasePlayerEntity> players = _sortOrder.Type == null
                                                 ? teamAggregate.SortByType(_sortOrder.Descending)
                                                 : teamAggregate.SortByKey(_sortOrder.Prop, _sortOrder.Type,
                                                                            _sortOrder.Descending);
            // The prefab must carry a TeamViewItem; without it, every player is skipped and no row
            // is created.
            var protoItem = createRows ? _prefabRowItem.GetComponent<TeamViewItem>() : null;
            foreach (BasePlayerEntity old in players)
            {
                if (createRows && protoItem == null)
                    continue;

                TeamViewItem entity;
                if (createRows)
                {
                    entity = Instantiate(protoItem);
                    entity.name = "TeamViewItemView" + i;
                    entity.transform.SetParent(_scrollRectItems.content, false);
                    ViewController.AddToContext(entity);
                    // Rows are stacked by hand: row i starts at -i × row height, e.g. 80 high puts
                    // row 3 at y = -240.
                    entity.RectTransform.anchoredPosition = new Vector2(entity.RectTransform.anchoredPosition.x,
                                                                        -i*entity.RectTransform.rect.height);
                    entity.enabled = true;
                }
                else
                    entity = _teamItems[i];

                // Row i always shows the i-th player of the sorted list, so reused rows change
                // players when the order changes.
                entity.SetPlayer(old as IPlayerMarketValuesEntity, i);
                entity.UpdateColumns(_dropdown1.SelectedIndex, _dropdown2.SelectedIndex);
                if (createRows)
                {
                    // The click listener is added only to new rows, so reusing rows adds no
                    // duplicate listeners.
                    entity.OnPlayerClicked.AddListener(OnPlayerClick);
                    _teamItems[i] = entity;
                }
                i++;
            }

            // Kept so SortByProp can re-sort without a new aggregate.
            _teamAggregate = teamAggregate;

            // Update scroller
            if (_teamItems.Length == 0)
                return;

            if (!createRows)
                return;

            // Content height is the row count times the last row's height, e.g. 19 × 80 = 1520; it
            // is only recomputed when rows are created.
            _scrollRectItems.content.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical,
                                                               _teamItems.Length*
                                                               _teamItems[_teamItems.Length - 1].RectTransform.rect.
                                                                   height);
        }

        /// <summary>
        /// The descending argument only chooses the arrow sprite; the sort direction itself comes
        /// from _descendings[index].
        /// </summary>
        void SortByProp(int index, bool descending = true)
        {
            if (_teamAggregate == null || _teamItems == null)
                return;

            // Skipped while the rows do not match the aggregate, since each row is filled by index
            // from the sorted list.
            if (_teamAggregate.NumPlayers != _teamItems.Length)
                return;

            if (index == 0)
                SetDefaultSortProps();
            else
            {
                // Buttons 1 and 2 sort by the column that the matching dropdown shows; the key and
                // type are read from the first row's property data.
                int propIndex = index == 1 ? _dropdown1.SelectedIndex : _dropdown2.SelectedIndex;
                _sortOrder.Prop = _teamItems[0].GetPropertyData(propIndex)["prop"].ToString();
                _sortOrder.Type = _teamItems[0].GetPropertyData(propIndex)["type"] as Type;
            }

            _sortOrder.Descending = _descendings[index];

            // Update team view item
            int i = 0;
            // Default order is detected by Prop here but by a null Type in UpdateTeam;
            // SetDefaultSortProps sets both, which keeps the two checks in agreement.
            List<BasePlayerEntity> players = _sortOrder.Prop == DefaultSortProp
                                                 ? _teamAggregate.SortByType(_sortOrder.Descending)
                                                 : _teamAggregate.SortByKey(_sortOrder.Prop, _sortOrder.Type,
                                                                             _sortOrder.Descending);
            foreach (BasePlayerEntity old in players)
            {
                _teamItems[i].SetPlayer(old as IPlayerMarketValuesEntity, i);
                _teamItems[i].UpdateColumns(_dropdown1.SelectedIndex, _dropdown2.SelectedIndex);
                i++;
            }

            // Update indicators
            string spriteName = descending ? "league_tendency_down" : "league_tendency_up";
            // The down arrow marks descending order. Any index other than 0 or 1 is treated as
            // column 2, and only the indicator for the clicked button stays visible.
            switch (index)
            {
                case 0:
                    _imgSortDefault.sprite = AssetManager.GetSprite(spriteName);
                    _imgSortDefault.enabled = true;
                    _imgSort1.enabled = _imgSort2.enabled = false;
                    break;
                case 1:
                    _imgSort1.sprite = AssetManager.GetSprite(spriteName);
                    _imgSort1.enabled = true;
                    _imgSortDefault.enabled = _imgSort2.enabled = false;
                    break;
                default:
                    _imgSort2.sprite = AssetManager.GetSprite(spriteName);
                    _imgSort2.enabled = true;
                    _imgSortDefault.enabled = _imgSort1.enabled = false;
                    break;
            }

            // Scroll to top
            var t = (RectTransform) _pnlRows.transform;
            // Setting the row panel's y position back to 0 scrolls the list to the top after
            // sorting.
            t.anchoredPosition = new Vector2(t.anchoredPosition.x, 0);
        }

        void OnPlayerClick(IPlayerMarketValuesEntity player)
        {
            PlayerClicked.Dispatch(player);
        }

        /// <summary>
        /// Index must be 0, 1 or 2 to fit _descendings. The sort uses the stored direction, which
        /// is then flipped for this button while the others are reset; e.g. button 1 sorts
        /// descending, then ascending, and a click on button 2 in between resets button 1 to
        /// descending.
        /// </summary>
        public void OnSortButtonClick(int index)
        {
            SortByProp(index, _descendings[index]);

            // Update indices and descending flags
            for (int i = 0; i < _descendings.Length; i++)
            {
                if (i == index)
                    _descendings[i] = !_descendings[index];
                else
                    _descendings[i] = i > 0;
            }
        }

        /// <summary>
        /// Both fields are reset because SortByProp checks Prop and UpdateTeam checks Type.
        /// </summary>
        void SetDefaultSortProps()
        {
            _sortOrder.Prop = DefaultSortProp;
            _sortOrder.Type = null;
        }

        /// <summary>
        /// Used when a dropdown changes the columns: the directions return to their starting
        /// pattern and every indicator is hidden.
        /// </summary>
        void ResetDescendingDefault()
        {
            for (int i = 0; i < _descendings.Length; i++)
            {
                _descendings[i] = i > 0;
            }
            _imgSortDefault.enabled = false;
            _imgSort1.enabled = _imgSort2.enabled = false;
        }

        /// <summary>
        /// Click listeners are removed before each row is destroyed; null entries are skipped.
        /// </summary>
        void DestroyRowItems()
        {
            if (_teamItems == null || _teamItems.Length <= 0)
                return;

            foreach (var item in _teamItems)
            {
                if (item == null)
                    continue;

                item.OnPlayerClicked.RemoveListener(OnPlayerClick);
                Destroy(item.gameObject);
            }

            // Setting the array to null makes the next UpdateTeam create the rows again.
            _teamItems = null;
        }

        /// <summary>
        /// The directions and indicators are reset even for a negative index. Only the columns are
        /// refreshed; _sortOrder keeps its property, so the rows stay in their current order.
        /// </summary>
        void OnDropdownChanged(int index, string selected)
        {
            ResetDescendingDefault();

            if (index < 0 || _teamItems == null) return;

            foreach (var item in _teamItems)
            {
                item.UpdateColumns(_dropdown1.SelectedIndex, _dropdown2.SelectedIndex);
            }
        }
    }
}
