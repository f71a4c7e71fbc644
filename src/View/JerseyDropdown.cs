/*
 * A dropdown for filtering by player position, whose entries also tint a jersey image. Start fills
 * two parallel lists: Items with localized labels and PlayerTypes with position strings. Both
 * begin with an all-positions entry whose type is empty, followed by one entry per PositionType
 * value in enum order. OpenDropList builds a fresh JerseyDropdownList that shares both lists and
 * listens for its choice. OnDropListSelected then updates the shown text, the jersey colour and
 * the button state and raises OnChanged.
 */
using ELVABEX.MVCS.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using ELVABEX.Tools;
using UnityEngine.Serialization;
using Object = UnityEngine.Object;

namespace ELVABEX.MVCS.View
{
    public class JerseyDropdown : Dropdown
    {
        /// <summary>
        /// Localized text shown while no position is chosen; it is set in Start.
        /// </summary>
        private string _defaultText;

        /// <summary>
        /// Position strings parallel to Items, so entry i belongs to item i.
        /// </summary>
        protected List<string> PlayerTypes;

        /// <summary>
        /// The one open drop list, if any; it is replaced each time the list opens.
        /// </summary>
        private JerseyDropdownList _jerseyDropList;

        [SerializeField]
        private PlayerJersey _playerJersey;

        [Inject]
        public GameLoca Loca { get; set; }

        /// <summary>
        /// Loca is read here, so injection must have happened before Start.
        /// </summary>
        protected override void Start()
        {
            base.Start();

            if (Items == null)
            {
                Items = new List<string>();
            }

            _defaultText = Loca.GetText("label_position");

            if (PlayerTypes == null)
            {
                PlayerTypes = new List<string>();
            }

            if (_playerJersey != null)
            {
                _playerJersey.SetTypeColor();
            }

            SetSelectedText(_defaultText);

            FillItems();
        }

        public bool IsDefaultSelected()
        {
            return TextSelected.text == _defaultText;
        }

        public String GetSelectedPos()
        {
            return PlayerTypes == null || SelectedIndex < 0 ? string.Empty : PlayerTypes[SelectedIndex];
        }

        /// <summary>
        /// Both lists are cleared together so their indexes stay aligned.
        /// </summary>
        private void FillItems()
        {
            Items.Clear();
            PlayerTypes.Clear();

            Items.Add(Loca.GetText("label_all_pos"));
            // Index 0 gets an empty type to match the all-positions label.
            PlayerTypes.Add(string.Empty);

            var types = Enum.GetValues (typeof(BasePlayerEntity.PositionType));
            foreach (var type in types)
            {
                var positionType = (BasePlayerEntity.PositionType) type;
                var text = BasePlayerEntity.GetLabelForType(positionType);
                Items.Add(Loca.GetText(text));
                PlayerTypes.Add(BasePlayerEntity.GetPositionTypeAsString(positionType));
            }
        }

        protected override void OnDropListSelected(int index, string selected)
        {
            if (string.IsNullOrEmpty(selected))
            {
                return;
            }
            // The jersey below is optional, as Start allows _playerJersey to be
            // null.
            SelectedIndex = index;
            // SelectedIndex indexes both Items and PlayerTypes.
            TextSelected.text = index == 0 ? _defaultText : Items[SelectedIndex];
            if (_playerJersey != null)
            {
                _playerJersey.SetTypeColor(BasePlayerEntity.GetPositionFromString(PlayerTypes[index]));
            }
            if (index == 0)
            {
                SetBtnToDefault();
            }
            else
            {
                SetBtnToDelete();
            }

            OnChanged.Dispatch(SelectedIndex, selected);
        }

        public void Reset()
        {
            SetBtnToDefault();
            if (_playerJersey != null)
            {
                _playerJersey.SetTypeColor();
            }
            SetSelectedText(_defaultText);
        }

        /// <summary>
        /// Does nothing while the button image is disabled; listeners hear about the open attempt
        /// even when there are no items.
        /// </summary>
        protected override void OpenDropList()
        {
            if (!ImgBtn.enabled)
            {
                return;
            }

            OnOpenDropdown.Dispatch(this);

            if (Items.Count < 1)
            {
                return;
            }

            // create one instance of a drop list
            if (_jerseyDropList != null)
            {
                // The previous list is unhooked, removed from the context and destroyed so only
                // one exists and it cannot call back.
                _jerseyDropList.OnSelectionChanged.RemoveListener(OnDropListSelected);
                ViewController.RemoveFromContext(_jerseyDropList);
                Destroy(_jerseyDropList.gameObject);
            }

            _jerseyDropList = UnityUtils.CreateFromPrefab(ContextView, typeof(JerseyDropdownList)) as JerseyDropdownList;
            if (_jerseyDropList == null)
            {
                return;
            }
            // The list gets the same list objects, not copies, so its rows follow the current
            // entries.
            _jerseyDropList.Items = Items;
            _jerseyDropList.PlayerTypes = PlayerTypes;

            _jerseyDropList.transform.SetAsLastSibling(); // so that overlay renders on top

            _jerseyDropList.OnSelectionChanged.AddListener(OnDropListSelected);

            // If the shown text is not among Items, IndexOf gives −1 and ShowItems highlights no
            // row.
            SelectedIndex = Items.IndexOf(TextSelected.text);
            _jerseyDropList.ShowItems(true, SelectedIndex);
        }

        public override void OnButtonClick()
        {
            OpenDropList();
        }

        public void OnMiniButtonClick()
        {
            if (IsDefaultSelected())
            {
                OpenDropList();
            }
            else
            {
                Reset();
            }
        }
    }
}
