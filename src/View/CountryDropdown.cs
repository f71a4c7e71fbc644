/*
 * Country filter dropdown: a Dropdown whose entries come from a list of country codes that starts
 * with "INT" and continues with the configured nationalities. Each entry gets a localized label
 * and a flag sprite named after the lower-cased code. Items, CountryImages and _lCodes share
 * indices, so a selected index maps straight back to a code. Choosing entry 0 or resetting shows
 * the "label_nationality" prompt instead of the entry label, and the mini button switches between
 * opening the list and clearing the choice.
 */
using System.Collections.Generic;
using ELVABEX.MVCS.Model;
using ELVABEX.Tools;
using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace ELVABEX.MVCS.View {
    public class CountryDropdown : Dropdown {
        [FormerlySerializedAs("ImgPic")]
        [SerializeField]
        protected Image ImgPic;

        private string _defaultText;

        protected List<Sprite> CountryImages;

        private CountryDropdownList _countryDropList;

        public const string IntLCode = "INT";

        /// <summary>
        /// Index 0 is always "INT" and Start appends the nationalities after it; for example,
        /// ["INT","DE","FR"] yields the label keys "label_all_nations", "label_CC_DE" and
        /// "label_CC_FR".
        /// </summary>
        private readonly List<string> _lCodes = new List<string> { IntLCode };

        [Inject]
        public IDataStorage DataStorage { get; set; }

        [Inject]
        public GameLoca Loca { get; set; }

        protected override void Start() {
            base.Start();
            if (Items == null) {
                Items = new List<string>();
            }
            if (CountryImages == null) {
                CountryImages = new List<Sprite>();
            }

            List<string> nationalities = DataStorage.Get<ConfigGameEntity>().Nationalities;
            if (nationalities.Count > 0) {
                _lCodes.AddRange(nationalities);
            }
            _defaultText = Loca.GetText("label_nationality");
            SetSelectedText(_defaultText);
            ImgPic.sprite = AssetManager.GetSprite(IntLCode.ToLower());
            FillItems();
        }

        public bool IsDefaultSelected() {
            return TextSelected.text == _defaultText;
        }

        public string GetSelectedLCode() {
            // -1 from an unmatched label counts as "INT", the list's first entry.
            return SelectedIndex < 0 ? IntLCode : _lCodes[SelectedIndex];
        }

        private void FillItems() {
            Items.Clear();
            CountryImages.Clear();
            for (int index = 0; index < _lCodes.Count; index++) {
                string lCode = _lCodes[index];
                Items.Add(Loca.GetText(index==0 ? "label_all_nations" : "label_CC_" + lCode));
                CountryImages.Add(AssetManager.GetSprite(lCode.ToLower()));
            }
        }

        protected override void OnDropListSelected(int index, string selected) {
            if ( string.IsNullOrEmpty( selected ) ) {
                return;
            }
            SelectedIndex = index;
            // Entry 0 shows the prompt rather than its "all nations" label, which is the text
            // IsDefaultSelected compares against; the mini button symbol follows the same split.
            TextSelected.text = index == 0 ? _defaultText : Items[SelectedIndex];
            ImgPic.sprite = CountryImages[index] ?? CountryImages[index];
            if(index==0) {
                SetBtnToDefault();
            } else {
                SetBtnToDelete();
            }
            OnChanged.Dispatch( SelectedIndex, selected );
        }

        protected override void OpenDropList() {
            if(!ImgBtn.enabled) return;

            //Tell everyone that a dropdown was openend so it can be closed
            OnOpenDropdown.Dispatch(this);

            //Nothing to show!
            if (Items.Count < 1) {
                return;
            }

            //If it is still open close it down...
            if (_countryDropList != null) {
                _countryDropList.OnSelectionChanged.RemoveListener( OnDropListSelected );
                ViewController.RemoveFromContext( _countryDropList );
                Object.Destroy( _countryDropList.gameObject );
            }

            //...and create a new one
            _countryDropList = UnityUtils.CreateFromPrefab( ContextView, typeof (CountryDropdownList) ) as CountryDropdownList;
            if ( _countryDropList == null ) {
                return;
            }

            _countryDropList.Items = Items;
            _countryDropList.CountryImages = CountryImages;
            _countryDropList.transform.SetAsLastSibling();
            _countryDropList.OnSelectionChanged.AddListener( OnDropListSelected );
            // The list opens at the index of the shown label; while the prompt is shown it matches
            // no item, so the index is -1.
            SelectedIndex = Items.IndexOf( TextSelected.text );
            _countryDropList.ShowItems( true, SelectedIndex );
        }

        public void Reset() {
            SetBtnToDefault();
            // Relies on FillItems having filled CountryImages in Start; entry 0 holds the "INT"
            // flag.
            ImgPic.sprite = CountryImages[0] ?? CountryImages[0];
            SetSelectedText(_defaultText);
        }

        public  override void OnButtonClick() {
            OpenDropList();
        }

        public void OnMiniButtonClick() {
            // With the prompt shown the mini button opens the list; otherwise it returns to the
            // prompt without dispatching OnChanged.
            if(IsDefaultSelected()) {
                OpenDropList();
            } else {
                Reset();
            }
        }
    }
}
