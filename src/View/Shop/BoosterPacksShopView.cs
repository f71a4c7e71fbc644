/*
 * Shows booster pack offers as one slide per rarity, in a fixed rarity order, with a row of toggle
 * buttons that picks a stack size inside the shown slide. SetOffers groups the offers by rarity,
 * reuses or creates a slide for each group and selects a starting slide. A slide change rebuilds
 * the stack buttons for that rarity and shows the pack at the remembered stack index. That index
 * is shared across slides, so a stack picked on one rarity carries over and is clamped when the
 * next rarity has fewer offers. Slide selection events are forwarded through OnOfferSelect, and a
 * slide's offer ending can disable the buy button.
 */
using System.Collections.Generic;
using ELVABEX.Components;
using ELVABEX.MVCS.Controller;
using ELVABEX.MVCS.Model;
using ELVABEX.MVCS.View.Elements;
using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.UI;

namespace ELVABEX.MVCS.View.Shop {
    public class BoosterPacksShopView : ScreenView {
        private List<BoosterpackOfferEntity> _boosterOffers;
        [SerializeField]
        private Button _btnBuy;
        /// <summary>
        /// Stack position within the current rarity; it is kept when the slide changes and only
        /// lowered in OnSlideIndexChanged when the new rarity has too few offers.
        /// </summary>
        private int _currentStackIndex = 0;
        [SerializeField]
        private Image _imgStackSelectionLine;
        [SerializeField]
        private SlideShow _itemsSlideShow;
        [SerializeField]
        private GameObject _prefabBoosterPackSlide;
        [SerializeField]
        private GameObject _prefabStackSelectionButton;
        [SerializeField]
        private ShopPriceLabel _priceLabel;
        /// <summary>
        /// Slides follow RarityOrder, so a slide index is also an index into RarityOrder.
        /// </summary>
        private List<BoosterPackOfferSlide> _slides;
        /// <summary>
        /// Stack toggle buttons are reused by index; surplus ones are detached rather than
        /// destroyed, so they can be shown again for a later rarity.
        /// </summary>
        private List<StackSelectionButton> _stackSelectionButtons;
        [SerializeField]
        private ToggleGroup _stackSelectionToggleGroup;
        [SerializeField]
        private Text _txtShopTitle;

        /// <summary>
        /// Raised with the offer a slide reports as selected, or with null when the shown rarity
        /// has no offers.
        /// </summary>
        public Signal<BoosterpackOfferEntity> OnOfferSelect = new Signal<BoosterpackOfferEntity>();

        public BoosterPacksShopView() {
        }

        /// <summary>
        /// Slide order and rarity keys; each key is matched against an offer's Rarity and also
        /// forms the title text key label_booster_&lt;key&gt;.
        /// </summary>
        private static readonly string[] RarityOrder = {
                "misc",
                "uncommon",
                "rare",
                "ultrarare"
        };

        public Button BtnBuy {
            get { return _btnBuy; }
        }

        public SlideShow ItemsSlideShow {
            get { return _itemsSlideShow; }
        }

        [Inject]
        public GameLoca Loca {
            get;
            set;
        }

        [Inject]
        public ViewController ViewController {
            get;
            set;
        }

        /// <summary>
        /// The lists are created only if still null, so they exist before SetOffers or OnDestroy
        /// read them.
        /// </summary>
        protected override void Awake() {
            base.Awake();
            if (_slides == null) {
                _slides = new List<BoosterPackOfferSlide>();
            }
            if (_stackSelectionButtons == null) {
                _stackSelectionButtons = new List<StackSelectionButton>();
            }
        }

        protected override void Start() {
            base.Start();
            // Slide changes are handled only from Start onward.
            _itemsSlideShow.OnSlideIndexChanged.AddListener(OnSlideIndexChanged);
        }

        protected override void OnDestroy() {
            _itemsSlideShow.OnSlideIndexChanged.RemoveListener(OnSlideIndexChanged);
            // Removes every listener from each toggle, including the per-button lambda added in
            // OnSlideIndexChanged.
            foreach (StackSelectionButton t in _stackSelectionButtons) {
                t.ToogleComponent.onValueChanged.RemoveAllListeners();
            }
            foreach (BoosterPackOfferSlide t in _slides) {
                t.OnOfferEnd.RemoveListener(OnOfferEnded);
                t.OnOfferSelect.RemoveListener(OnOfferSelected);
            }
            base.OnDestroy();
        }

        /// <summary>
        /// Offers are filtered per rarity, so an offer whose Rarity is not in RarityOrder gets no
        /// slide. Example: if the uncommon and ultrarare groups each hold an offer with
        /// AdditionalAmount above zero, indexToSelect ends as 3, because later rarities overwrite
        /// earlier ones; misc at index 0 is never checked and 0 stays the default.
        /// </summary>
        public void SetOffers(List<BoosterpackOfferEntity> boosterOffers) {
            // Stored so OnSlideIndexChanged can regroup these offers by rarity.
            _boosterOffers = boosterOffers;
            int indexToSelect = 0;
            for (int i = 0; i < RarityOrder.Length; i++) {
                string rarity = RarityOrder[i];
                List<BoosterpackOfferEntity> offersForRarity = boosterOffers.FindAll(offer => offer.Rarity == rarity);
                if (i > 0) {
                    if (offersForRarity.FindIndex(offer => offer.AdditionalAmount > 0) != -1) {
                        indexToSelect = i;
                    }
                }
                BoosterPackOfferSlide slide;
                // Existing slides are reused by index; only missing ones are instantiated, wired
                // to this view's handlers, added to the context and appended to the slide show.
                if (i < _slides.Count) {
                    slide = _slides[i];
                } else {
                    slide = Instantiate(_prefabBoosterPackSlide).GetComponent<BoosterPackOfferSlide>();
                    slide.OnOfferEnd.AddListener(OnOfferEnded);
                    slide.OnOfferSelect.AddListener(OnOfferSelected);
                    ViewController.AddToContext(slide);
                    // The second argument is true only for the last rarity.
                    ItemsSlideShow.AddSlide(slide.RectTransform, i == RarityOrder.Length - 1);
                    _slides.Add(slide);
                }
                // Called even for an empty group, so a rarity with no offers still keeps its
                // slide.
                slide.SetData(offersForRarity);
            }
            // Runs after _boosterOffers is assigned, so a slide change handled from here regroups
            // the current offers.
            ItemsSlideShow.SelectSlideAt(indexToSelect, false, true);
            if (RarityOrder.Length < _slides.Count) {
                for (int i = _slides.Count; i > boosterOffers.Count; i++) {
                    BoosterPackOfferSlide slide = _slides[i];
                    _slides.Remove(slide);
                    ItemsSlideShow.RemoveSlide(slide.RectTransform, _slides.Count == boosterOffers.Count);
                    ViewController.RemoveFromContext(slide);
                    Destroy(slide.gameObject);
                }
            }
        }

        public void ShowPrice(string priceString, bool canAfford) {
            _priceLabel.SetPrice(priceString, true, null);
            _btnBuy.interactable = canAfford;
        }

        /// <summary>
        /// Rebuilds the stack buttons for the rarity at newIndex, one per offer in list order. Each
        /// label shows the amount plus any bonus: Amount 5 with AdditionalAmount 2 gives 5+2 with
        /// the bonus flag set, otherwise just 5.
        /// </summary>
        private void OnSlideIndexChanged(int newIndex, int oldIndex) {
            _txtShopTitle.text = Loca.GetText("label_booster_" + RarityOrder[newIndex]);
            List<BoosterpackOfferEntity> offersForRarity = _boosterOffers.FindAll(offer => offer.Rarity == RarityOrder[newIndex]);
            for (int i = 0; i < offersForRarity.Count; i++) {
                StackSelectionButton stackSelection;
                if (_stackSelectionButtons.Count > i) {
                    stackSelection = _stackSelectionButtons[i];
                } else {
                    // Copied into a local so the lambda captures this button's fixed position, not
                    // the loop variable.
                    int stackIndex = i;
                    stackSelection = Instantiate(_prefabStackSelectionButton).GetComponent<StackSelectionButton>();
                    stackSelection.ToogleComponent.group = _stackSelectionToggleGroup;
                    stackSelection.ToogleComponent.isOn = false;
                    // Only a toggle turning on selects a stack; toggles turning off as the group
                    // switches are ignored.
                    stackSelection.ToogleComponent.onValueChanged.AddListener(isOn => {
                        if (isOn) {
                            OnStackSelected(stackIndex);
                        }
                    });
                    _stackSelectionButtons.Add(stackSelection);
                }
                BoosterpackOfferEntity offer = offersForRarity[i];
                stackSelection.SetText(offer.AdditionalAmount > 0 ? offer.Amount + "+" + offer.AdditionalAmount : offer.Amount.ToString(), offer.AdditionalAmount > 0);
                // Buttons are reparented every time because surplus buttons are detached further
                // down.
                stackSelection.RectTransform.SetParent(_stackSelectionToggleGroup.transform, false);
            }
            _imgStackSelectionLine.enabled = true;
            // Buttons beyond this rarity's offer count are detached but kept for reuse.
            if (offersForRarity.Count < _stackSelectionButtons.Count) {
                for (int i = offersForRarity.Count; i < _stackSelectionButtons.Count; i++) {
                    _stackSelectionButtons[i].RectTransform.SetParent(null, false);
                }
            }
            // With no offers there is nothing to show or buy, so listeners receive null and no
            // pack is shown.
            if (offersForRarity.Count == 0) {
                OnOfferSelect.Dispatch(null);
                return;
            }
            // Example: stack index 3 with only 2 offers clamps the index to 1, turns that toggle
            // on and invokes its handler directly. The direct call makes OnStackSelected run even
            // when that toggle was already on, which would not raise onValueChanged.
            if (_currentStackIndex >= offersForRarity.Count) {
                _currentStackIndex = offersForRarity.Count - 1;
                _stackSelectionButtons[_currentStackIndex].ToogleComponent.isOn = true;
                _stackSelectionButtons[_currentStackIndex].ToogleComponent.onValueChanged.Invoke(true);
                return;
            }
            _slides[newIndex].ShowPackAtIndex(_currentStackIndex, true);
        }

        /// <summary>
        /// Remembers the chosen stack for later slide changes and shows it on the slide that is
        /// currently selected.
        /// </summary>
        private void OnStackSelected(int index) {
            _currentStackIndex = index;
            _slides[_itemsSlideShow.SelectedIndex].ShowPackAtIndex(_currentStackIndex, true);
        }

        private void OnOfferSelected(BoosterpackOfferEntity offer) {
            OnOfferSelect.Dispatch(offer);
        }

        /// <summary>
        /// Buying is disabled only when the ended offer belongs to the slide on screen; an offer
        /// ending on another slide changes nothing here.
        /// </summary>
        private void OnOfferEnded(BoosterPackOfferSlide slide) {
            if (_itemsSlideShow.SelectedIndex == _slides.IndexOf(slide)) {
                _btnBuy.interactable = false;
            }
        }
    }
}
