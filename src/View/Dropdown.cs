/*
 * Base dropdown widget. A button click opens a DropdownList built from a prefab under the context
 * view, filled with Items and opened at the current label's index. The list's selection then
 * updates SelectedIndex, the shown label and OnChanged, and every opening first sends
 * OnOpenDropdown so listeners can close other dropdowns. The widget can also show an order-number
 * badge, toggle its button, and swap the button symbol between the "add_filter" and
 * "checkmark_off_white" sprites.
 */
using System.Collections.Generic;
using ELVABEX.MVCS.Controller;
using ELVABEX.Tools;
using strange.extensions.context.api;
using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace ELVABEX.MVCS.View {
    public class Dropdown : ViewWidget {
        [FormerlySerializedAs("_imgBtn")]
        [SerializeField]
        protected Image ImgBtn;

        [FormerlySerializedAs("_imgBtnSymbol")]
        [SerializeField]
        protected Image ImgBtnSymbol;

        [FormerlySerializedAs("_imgOrder")]
        [SerializeField]
        protected Image ImgOrder;

        [FormerlySerializedAs("_txtSelected")]
        [SerializeField]
        protected Text TxtSelected;

        [FormerlySerializedAs("TxtOrder")]
        [SerializeField]
        private Text _txtOrder;

        private DropdownList _dropList;

        private List<string> _items;

        [Inject(ContextKeys.CONTEXT_VIEW)]
        public GameObject ContextView { get; set; }

        [Inject]
        public IAssetManager AssetManager { get; set; }

        public bool IsEnabled {
            get { return ImgBtn.enabled; }
        }

        /// <summary>
        /// The getter creates an empty list on first use, so reading Items never yields null.
        /// </summary>
        public List<string> Items {
            get { return GetItems(); }
            set { SetItems(value); }
        }

        /// <summary>
        /// Holds -1 when the shown label matches no item, and after ClearList.
        /// </summary>
        public int SelectedIndex { get; protected set; }

        public Text TextSelected {
            get { return TxtSelected; }
        }

        [Inject]
        public ViewController ViewController { get; set; }

        public Signal<int, string> OnChanged = new Signal<int, string>();

        public Signal<Dropdown> OnOpenDropdown = new Signal<Dropdown>();

        protected List<string> GetItems() {
            return _items ?? (_items = new List<string>());
        }

        protected void SetItems(List<string> items) {
            _items = items;
        }

        protected override void Start() {
            base.Start();
            if (Items == null)
                Items = new List<string>();
        }

        

        /// <summary>
        /// Detaches from an open list and drops every OnChanged and OnOpenDropdown listener, so no
        /// caller reaches this widget after destruction.
        /// </summary>
        protected override void OnDestroy() {
            base.OnDestroy();
            if (_dropList != null) {
                _dropList.OnSelectionChanged.RemoveListener( OnDropListSelected );
            }
            OnChanged.RemoveAllListeners();
            OnOpenDropdown.RemoveAllListeners();
        }

        public void SetButtonState(bool state) {
            ImgBtn.enabled = state;

        } 

        public void SetOrderValue(int value, bool enable = true) {
            _txtOrder.text = value.ToString();
            // One flag drives both the badge image and the number; for example, SetOrderValue(3,
            // false) stores "3" but keeps the badge hidden.
            ImgOrder.enabled = _txtOrder.enabled = enable;
        }

        public void EnableOrderValue() {
            ImgOrder.enabled = _txtOrder.enabled = true;
        }

        public void DisableOrderValue() {
            ImgOrder.enabled = _txtOrder.enabled = false;
        }

        public void SelectIndex( int index ) {
            // Out-of-range indexes are ignored, leaving the selection and label unchanged.
            if(Items == null || index < 0 || index >= Items.Count) {
                return;
            }
            SelectedIndex = index;
            TextSelected.text = Items[index];
        }

        public void SetSelectedText( string value ) {
            TxtSelected.text = value;
            if(Items != null) {
                // The index comes from the label text, so a label not in Items gives -1 and a
                // duplicate label resolves to its first occurrence.
                SelectedIndex = Items.IndexOf( TextSelected.text );
            }
        }

        public void AddToList( string value ) {
            if(Items == null) {
                Items = new List<string>();
            }
            Items.Add( value );
        }

        public void ClearList() {
            if (Items != null) {
                Items.Clear();
            }
            SelectedIndex = -1;
        }

        protected void SetBtnToDefault() {
            if(ImgBtnSymbol==null) return;

            ImgBtnSymbol.sprite=AssetManager.GetSprite("add_filter");
        }

        protected void SetBtnToDelete() {
            if (ImgBtnSymbol == null) return;

            ImgBtnSymbol.sprite = AssetManager.GetSprite("checkmark_off_white");
        }

        public virtual void OnButtonClick() {
            OpenDropList();
        }

        protected virtual void OpenDropList() {
            // A button disabled through SetButtonState(false) blocks opening before OnOpenDropdown
            // is sent.
            if(!ImgBtn.enabled) return;

            //Tell everyone that a dropdown was openend so it can be closed
            OnOpenDropdown.Dispatch(this);

            //Nothing to show!
            if (Items.Count < 1) {
                return;
            }

            //If it is still open close it down...
            if (_dropList != null) {
                _dropList.OnSelectionChanged.RemoveListener( OnDropListSelected );
                // An older list is unhooked and removed from the context before its object is
                // destroyed, so it cannot report selections to this widget afterwards.
                ViewController.RemoveFromContext( _dropList );
                Object.Destroy( _dropList.gameObject );
            }

            //...and create a new one
            _dropList = UnityUtils.CreateFromPrefab( ContextView, typeof (DropdownList) ) as DropdownList;
            if ( _dropList == null ) {
                return;
            }

            _dropList.Items = Items;
            _dropList.transform.SetAsLastSibling();
            _dropList.OnSelectionChanged.AddListener( OnDropListSelected );
            // The list opens at the entry matching the shown label, or at -1 when none matches.
            SelectedIndex = Items.IndexOf( TextSelected.text );
            _dropList.ShowItems( true, SelectedIndex );
        }

        protected virtual void OnDropListSelected( int index, string selected ) {
            // Empty selections leave the index, label and listeners untouched.
            if ( string.IsNullOrEmpty( selected ) ) {
                return;
            }
            SelectedIndex = index;
            TextSelected.text = Items[SelectedIndex];
            OnChanged.Dispatch( SelectedIndex, selected );
        }


        
    }
}
