/*
 * Runs the search tab of the transfer market. It fills the age, strength, personality and talent
 * dropdowns from player constants, the config and localized text. It turns the current selections
 * into a TransfermarketFilterVo sent on SearchBtnClicked, and shows a result aggregate as a pool
 * of row items in a scroll rect. Init needs the injected Loca and DataStorage. UpdateClub and
 * SetConfigTransfer store state that BuildRows and InitStrengthFilter read later. Rows are reused
 * when the result count is unchanged and rebuilt otherwise. UpdatePlayer changes one row and the
 * stored aggregate in place.
 */
using ELVABEX.Components;
using ELVABEX.MVCS.Controller;
using ELVABEX.MVCS.Model;
using strange.extensions.signal.impl;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace ELVABEX.MVCS.View
{
    public class TransfermarketSearchSheet : ViewWidget
    {
        /// <summary>
        /// Aggregate last given to BuildRows. Row clicks wrap it into the dispatched vo, and
        /// UpdatePlayer keeps it current.
        /// </summary>
        private TransfermarketAggregate _transfermarketAggregate;
        /// <summary>
        /// These texts are set from outside (TransfermarketView.Start sets the auction texts, Init
        /// the other two). BuildRows copies them into every row, so they must be set before rows
        /// are built.
        /// </summary>
        [NonSerialized]
        public string AuctionEndedText;
        [NonSerialized]
        public string AuctionWonText;
        [NonSerialized]
        public string LocaTextForDays;
        [NonSerialized]
        public string LocaTextBidsLabel;

        public struct StructSort
        {
            public string Prop;
            public Type Type;
            public bool Descending;
        }

        /// <summary>
        /// Raised for a clicked row with that player and a vo wrapping the currently shown
        /// aggregate.
        /// </summary>
        public Signal<TransferPlayerEntity, TransfermarketAggregateVo> PlayerClicked = new Signal<TransferPlayerEntity, TransfermarketAggregateVo>();
        public Signal<TransfermarketFilterVo> SearchBtnClicked = new Signal<TransfermarketFilterVo>();

        public ConfigTransferEntity ConfigTransfer { get; private set; }
        public ClubEntity Club { get; private set; }

        [SerializeField]
        private CountryDropdown _countryDropdown;
        [SerializeField]
        private JerseyDropdown _posDropdown;
        [SerializeField]
        private RangeDropdown _ageDropdown;
        [SerializeField]
        private RangeDropdown _strengthDropdown;
        [SerializeField]
        private ExtDropdown _personalityDropdown;
        [SerializeField]
        private ExtDropdown _talentDropdown;
        [SerializeField]
        private Button _btnSearch;
        [SerializeField]
        private GameObject _txtNoResult;
        [SerializeField]
        private GameObject _prefabRowItem;
        [SerializeField]
        private ExtendedScrollRect _scrollRectItems;

        /// <summary>
        /// Row pool. Its length equals NumPlayers of the aggregate that created it, and it is null
        /// when no rows exist. Slots stay null when the prefab has no TransferSearchRowItem.
        /// </summary>
        [NonSerialized]
        private TransferSearchRowItem[] _rowItems;

        [Inject]
        public GameLoca Loca { get; set; }
        [Inject]
        public IDataStorage DataStorage { get; set; }
        [Inject]
        public ViewController ViewController { get; set; }

        protected override void Awake()
        {
            base.Awake();

            // Unity's implicit bool treats an unassigned or destroyed reference as false, so the
            // prefab is loaded from Resources only then.
            if (!_prefabRowItem)
            {
                _prefabRowItem = Resources.Load<GameObject>("Prefabs/TransferSearchRowItem");
            }
        }

        protected override void OnDestroy()
        {
            // Listeners are dropped before the rows are torn down, so nothing from a dying row
            // reaches subscribers.
            PlayerClicked.RemoveAllListeners();
            SearchBtnClicked.RemoveAllListeners();

            DestroyRowItems();

            base.OnDestroy();
        }

        public void UpdateClub(ClubEntity club)
        {
            Club = club;
        }

        public void SetConfigTransfer(ConfigTransferEntity config)
        {
            ConfigTransfer = config;
        }

        /// <summary>
        /// Both labels are stored here and only copied into rows by BuildRows, so Init must precede
        /// the first BuildRows.
        /// </summary>
        public void Init()
        {
            LocaTextForDays = Loca.GetText("label_days");
            LocaTextBidsLabel = Loca.GetText("label_bids");

            InitFilters();
            ShowNoResultText(false);
        }

        public void InitFilters()
        {
            InitAgeFilter();
            InitStrengthFilter();
            InitPersonalityFilter();
            InitTalentFilter();
        }

        public void ResetFilters()
        {
            _countryDropdown.Reset();
            _posDropdown.Reset();
            _ageDropdown.Reset();
            _strengthDropdown.Reset();
            _personalityDropdown.Reset();
            _talentDropdown.Reset();
        }

        public void InitAgeFilter()
        {
            string txt = Loca.GetText("label_age");
            _ageDropdown.SetSelectedText(txt);
            // Zero decimals gives whole years. From/To (the current selection) start equal to
            // Min/Max (the bounds), so the filter begins by covering every age.
            _ageDropdown.DecimalDigits = 0;
            float from = BasePlayerEntity.MinAge;
            _ageDropdown.From = from;
            _ageDropdown.Min = from;
            float to = BasePlayerEntity.MaxAge;
            _ageDropdown.To = to;
            _ageDropdown.Max = to;
        }

        public void InitStrengthFilter()
        {
            string txt = Loca.GetText("label_strength");
            _strengthDropdown.SetSelectedText(txt);
            _strengthDropdown.DecimalDigits = 1;
            float max;
            float bound = BasePlayerEntity.MinStrength;
            _strengthDropdown.From = bound;
            _strengthDropdown.Min = bound;
            // The selectable range always stays MinStrength..MaxStrength. Only MaxAllowed follows
            // the config, falling back to MaxStrength before a config arrives. The view calls this
            // again once SetConfigTransfer has run.
            max = ConfigTransfer == null ? BasePlayerEntity.MaxStrength : ConfigTransfer.MaxPlayerStrength;
            bound = BasePlayerEntity.MaxStrength;
            _strengthDropdown.To = bound;
            _strengthDropdown.Max = bound;
            _strengthDropdown.MaxAllowed = max;
        }

        public void InitPersonalityFilter()
        {
            string txt = Loca.GetText("label_personality");
            _personalityDropdown.SetSelectedText(txt, true);

            // Clearing both lists keeps Items and Ids index-aligned and stops repeated calls from
            // duplicating entries. Entry 0 is the "all" option, whose id is its loca key.
            _personalityDropdown.Items.Clear();
            _personalityDropdown.Ids.Clear();

            _personalityDropdown.Items.Add(Loca.GetText("label_all_char"));
            _personalityDropdown.Ids.Add("label_all_char");

            foreach (var item in Enum.GetValues(typeof(BasePlayerEntity.NatureType)))
            {
                // None is skipped, so every other enum value gets an entry.
                var eNatureType = (BasePlayerEntity.NatureType)(int)item;
                if (eNatureType == BasePlayerEntity.NatureType.None)
                {
                    continue;
                }

                var value = BasePlayerEntity.GetNatureAsString(eNatureType);
                // The shown text comes from the config's tmx id for the nature string. The stored
                // id is the raw nature string, which OnSearchBtn sends as the filter value.
                var locaTxt = Loca.GetText(DataStorage.Get<ConfigPlayerEntity>().GetNatureTmxId(BasePlayerEntity.GetNatureAsString(eNatureType)));
                _personalityDropdown.Items.Add(locaTxt);
                _personalityDropdown.Ids.Add(value);
            }
        }

        public void InitTalentFilter()
        {
            string locaTitleTxt = Loca.GetText("label_talent");
            _talentDropdown.SetSelectedText(locaTitleTxt, true);

            _talentDropdown.Items.Clear();
            _talentDropdown.Ids.Clear();

            _talentDropdown.Items.Add(Loca.GetText("label_all_talents"));
            _talentDropdown.Ids.Add("label_all_talents");

            // Only talents listed in the config are offered, even though the loop walks every enum
            // value.
            var talents = DataStorage.Get<ConfigPlayerEntity>().Talents;

            foreach (var item in Enum.GetValues(typeof(BasePlayerEntity.TalentType)))
            {
                var eTalentType = (BasePlayerEntity.TalentType)(int)item;
                if (eTalentType == BasePlayerEntity.TalentType.None)
                {
                    continue;
                }

                var value = BasePlayerEntity.GetTalentAsString(eTalentType);
                if (!talents.Contains(value))
                {
                    continue;
                }

                // The loca key is "label_talent" joined directly to the talent string.
                var locaTxt = Loca.GetText("label_talent" + BasePlayerEntity.GetTalentAsString(eTalentType));
                _talentDropdown.Items.Add(locaTxt);
                _talentDropdown.Ids.Add(value);
            }
        }

        private void DestroyRowItems()
        {
            // Nothing to tear down when no pool exists.
            if (_rowItems == null || _rowItems.Length <= 0)
            {
                return;
            }

            foreach (TransferSearchRowItem item in _rowItems)
            {
                // Slots left null by a skipped instantiation are ignored.
                if (item == null)
                {
                    continue;
                }

                item.OnPlayerClicked.RemoveAllListeners();
                // Each row's timer is stopped and its listeners removed before destruction, so no
                // callback fires into this sheet afterwards.
                item.StopTimer();
                Destroy(item.gameObject);
            }

            // A null pool makes the next BuildRows allocate a fresh array and instantiate new
            // rows.
            _rowItems = null;
        }

        private void OnPlayerClick(TransferPlayerEntity traferplayer)
        {
            PlayerClicked.Dispatch(traferplayer, new TransfermarketAggregateVo(_transfermarketAggregate, false));
        }

        public void OnSearchBtn()
        {
            // A dropdown still on its default entry leaves its filter field unset, so only
            // narrowed criteria are sent.
            var filter = new TransfermarketFilterVo();

            if (!_countryDropdown.IsDefaultSelected())
            {
                filter.LCode = _countryDropdown.GetSelectedLCode();
            }

            if (!_posDropdown.IsDefaultSelected())
            {
                filter.Pos = _posDropdown.GetSelectedPos();
            }

            // Convert.ToInt32 rounds a float to the nearest integer, with ties to even: 17.5
            // becomes 18 and 18.5 also becomes 18.
            filter.AgeFrom = Convert.ToInt32(_ageDropdown.From);
            filter.AgeTo = Convert.ToInt32(_ageDropdown.To);

            // Strength is passed on as a float without rounding.
            filter.StrengthFrom = _strengthDropdown.From;
            filter.StrengthTo = _strengthDropdown.To;

            if (!_talentDropdown.IsDefaultSelected())
            {
                filter.Talent = _talentDropdown.GetSelectedId();
            }

            if (!_personalityDropdown.IsDefaultSelected())
            {
                filter.Personality = _personalityDropdown.GetSelectedId();
            }

            SearchBtnClicked.Dispatch(filter);
        }

        public void EnableSearchButton()
        {
            // This toggles the Button component itself. BuildRows turns it off at the start and on
            // again at every exit.
            _btnSearch.enabled = true;
        }

        public void DisableSearchButton()
        {
            _btnSearch.enabled = false;
        }

        public void ShowNoResultText(bool enable)
        {
            _txtNoResult.SetActive(enable);
        }

        public void UpdatePlayer(TransferPlayerEntity transferPlayer)
        {
            // Quietly ignores updates when no rows exist or no player is given.
            if (_rowItems == null || _rowItems.Length == 0 || transferPlayer == null)
            {
                return;
            }

            foreach (var item in _rowItems)
            {
                // Rows are matched by player Id. Only the first match is updated, and the stored
                // aggregate changes only when a row matched.
                if (item.Transferplayer.Id != transferPlayer.Id)
                {
                    continue;
                }

                item.UpdatePlayer(transferPlayer);

                if (_transfermarketAggregate != null)
                {
                    _transfermarketAggregate.UpdateOnly(transferPlayer);
                }

                break;
            }
        }

        /// <summary>
        /// Example: a pool of 10 with a new aggregate of 10 reuses the rows (recreatePool stays
        /// false). An aggregate of 7 destroys the pool and instantiates 7 new rows. An aggregate of
        /// 0 with an existing pool destroys it, shows the no-result text and returns early.
        /// </summary>
        public void BuildRows(TransfermarketAggregate aggregate)
        {
            DisableSearchButton();

            bool recreatePool = false;

            // A count change discards the old pool. An empty result exits here because there is
            // nothing to build.
            if (_rowItems != null && (aggregate.NumPlayers != _rowItems.Length))
            {
                DestroyRowItems();

                if (aggregate.NumPlayers == 0)
                {
                    ShowNoResultText(true);
                    EnableSearchButton();
                    return;
                }

                recreatePool = true;
            }

            // This also covers the first call. With NumPlayers 0 the array is empty and the length
            // check after the loop shows the no-result text.
            if (_rowItems == null || _rowItems.Length == 0)
            {
                _rowItems = new TransferSearchRowItem[aggregate.NumPlayers];
                recreatePool = true;
            }

            ShowNoResultText(false);

            int poolIndex = 0;

            // The prefab component is looked up once. If it is missing, every iteration below is
            // skipped.
            var itemToClone = (recreatePool) ? _prefabRowItem.GetComponent<TransferSearchRowItem>() : null;

            // Stored before the loop so clicks on rebuilt rows refer to the new aggregate.
            _transfermarketAggregate = aggregate;

            foreach (var item in aggregate)
            {
                if (recreatePool && itemToClone == null)
                {
                    continue;
                }

                TransferSearchRowItem rowItem;
                if (recreatePool)
                {
                    rowItem = Instantiate(itemToClone);
                    rowItem.name = "TransferSearchItemView" + poolIndex;
                    rowItem.transform.SetParent(_scrollRectItems.content, false);

                    ViewController.AddToContext(rowItem);
                    // Rows are stacked by hand: row n sits n row-heights below the top. With a
                    // height of 80, row 3 gets y = -240.
                    rowItem.RectTransform.anchoredPosition = new Vector2(rowItem.RectTransform.anchoredPosition.x, -poolIndex * rowItem.RectTransform.rect.height);
                    rowItem.enabled = true;
                }
                else
                {
                    rowItem = _rowItems[poolIndex];
                }

                // Texts and club are copied on every build, including reused rows.
                rowItem.AuctionEndedText = AuctionEndedText;
                rowItem.AuctionWonText = AuctionWonText;
                rowItem.LocaTextForDays = LocaTextForDays;
                rowItem.LocaTextBidsLabel = LocaTextBidsLabel;
                rowItem.SetClub(Club);
                rowItem.SetPlayer(item, poolIndex);

                // Only running auctions get a countdown timer.
                if (!rowItem.AuctionEnded())
                {
                    rowItem.StartTimer();
                }

                // Only new rows get the click listener. Reused rows already have it, and adding it
                // again would dispatch each click twice.
                if (recreatePool)
                {
                    rowItem.OnPlayerClicked.AddListener(OnPlayerClick);
                    _rowItems[poolIndex] = rowItem;
                }

                poolIndex++;
            }

            if (_rowItems.Length == 0)
            {
                ShowNoResultText(true);
                EnableSearchButton();
                return;
            }

            // A reused pool keeps its content size, so no resize is needed.
            if (!recreatePool)
            {
                EnableSearchButton();
                return;
            }

            // Content height is the row count times the last row's height, for example 7 rows of
            // 80 give 560.
            _scrollRectItems.content.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, _rowItems.Length * _rowItems[_rowItems.Length - 1].RectTransform.rect.height);

            EnableSearchButton();
        }
    }
}
