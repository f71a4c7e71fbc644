/*
 * Slot that holds at most one card, drawn by a child BoosterCard. SetCard shows the card, and a
 * null card goes to Clear, which hides it. SetInteractable and ShowLoading control the choose and
 * remove buttons through ShowButton, which does nothing while loading. Clicking the choose button,
 * or the body of an empty, interactable, non-loading slot, dispatches OnChoose; the remove button
 * dispatches OnRemove. The countdown shows time left in a 3000-second window.
 */
using ELVABEX.MVCS.Model;
using strange.extensions.signal.impl;
using System;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace ELVABEX.MVCS.View
{
    public class CardSlot : ScreenView, IPointerClickHandler
    {
        #region Private members
        /// <summary>
        /// The slot does not change its own card on these signals; listeners decide and call
        /// SetCard.
        /// </summary>
        public Signal OnChoose = new Signal();
        public Signal OnRemove = new Signal();

        [SerializeField]
        private Button _btnChoose;
        [SerializeField]
        private Button _btnRemove;
        [SerializeField]
        private BoosterCard _card;
        [SerializeField]
        private Text _txtCountdown;
        [SerializeField]
        private Image _imgCardSlotIcon;
        [SerializeField]
        private Image _imgConceal;
        
        private CardEntity _cardEntity;

        [SerializeField]
        private CanvasGroup _pnlCountdown;
        [SerializeField]
        private bool _showCountdown = true;

        [SerializeField]
        private bool _showChooseButton = true;

        /// <summary>
        /// Initial value comes from the inspector; at runtime it changes only through
        /// SetInteractable.
        /// </summary>
        [SerializeField]
        private bool _interactable;
        #endregion Private members

        #region Public members / properties
        public bool Interactable
        {
            get { return _interactable; }
        }
        #endregion Public members / properties

        #region Events
        public void OnPointerClick(PointerEventData eventData)
        {
            // A filled slot is not chosen by a body click; it uses the remove button instead.
            if (!Interactable || _isLoading || _cardEntity != null)
                return;

            OnChoose.Dispatch();
        }
        #endregion Events

        #region Overrides / mono behaviour
        protected override void Start()
        {
            base.Start();
            // The card stays hidden and non-interactable until SetCard supplies one.
            _card.CanvasGroup.alpha = 0f; // HIDE BOOSTER CARD
            _card.CanvasGroup.interactable = false;

            // Listeners added here are removed again in OnDestroy.
            _btnRemove.onClick.AddListener(OnRemoveClicked);
            _btnChoose.onClick.AddListener(OnChooseClicked);
        }

        protected override void OnDestroy()
        {
            _btnRemove.onClick.RemoveListener(OnRemoveClicked);
            _btnChoose.onClick.RemoveListener(OnChooseClicked);
            base.OnDestroy();
        }
        #endregion Overrides / mono behaviour

        private void OnRemoveClicked()
        {
            OnRemove.Dispatch();
        }

        private void OnChooseClicked()
        {
            OnChoose.Dispatch();
        }        

        #region Public methods & member functions

        public void SetCard(CardEntity card)
        {
            _cardEntity = card;
            if (_cardEntity == null)
            {
                Clear();
                return;
            }
            _card.SetData(_cardEntity);
            _card.CanvasGroup.alpha = 1f;
            // Card interactability is taken at the time of SetCard; a later SetInteractable does
            // not update it.
            _card.CanvasGroup.interactable = Interactable;

            _imgConceal.enabled = false;
            _imgCardSlotIcon.enabled = false;

            // Non-interactable slots keep both buttons hidden.
            if (Interactable)
            {
                ShowButton();
            }
        }

        public void UpdateRemainingAdjustmentTime(TimeSpan timeSpan)
        {
            // Remaining time is 3000 s minus whole elapsed seconds: 125.7 s elapsed gives 2875 s,
            // shown as "47:55". The Minutes component is enough because 3000 s is under an hour.
            var remainingPenaltyTime = new TimeSpan(0, 0, 0, 3000 - (int)timeSpan.TotalSeconds);
            _txtCountdown.text = $"{remainingPenaltyTime.Minutes:00}:{remainingPenaltyTime.Seconds:00}";
        }

        private void ShowButton()
        {
            // While loading both buttons stay hidden; ShowLoading(false) calls this again.
            if (_isLoading) return;
            if (_cardEntity == null)
            {
                // With _showChooseButton off, the choose button is left in whatever state it
                // already has.
                if (_showChooseButton)
                {
                    _btnChoose.gameObject.SetActive(true);
                }
                _btnRemove.gameObject.SetActive(false);
            }
            else
            {
                if (_showChooseButton)
                {
                    _btnChoose.gameObject.SetActive(false);
                }
                _btnRemove.gameObject.SetActive(true);
            }
        }

        public void SetInteractable(bool interactable = true)
        {
            // Turning interaction off hides the icon, the countdown and both buttons. Turning it
            // on shows the icon only for an empty slot and the countdown only when _showCountdown
            // is set.
            _interactable = interactable;
            if (!interactable)
            {
                _imgCardSlotIcon.enabled = false;
                _pnlCountdown.alpha = 0f;
                _btnRemove.gameObject.SetActive(false);
                _btnChoose.gameObject.SetActive(false);
            }
            else
            {
                if (_cardEntity == null)
                {
                    _imgCardSlotIcon.enabled = true;
                }
                if (_showCountdown)
                {
                    _pnlCountdown.alpha = 1f;
                }
                ShowButton();
            }
        }

        /// <summary>
        /// The overlay stays until the next SetCard with a card, or until Clear.
        /// </summary>
        public void Conceal()
        {
            _imgConceal.enabled = true;
        }

        private void Clear()
        {
            _cardEntity = null;
            _imgConceal.enabled = false;
            // The empty-slot icon shows only while the slot is interactable.
            _imgCardSlotIcon.enabled = Interactable;
            _card.CanvasGroup.alpha = 0f; // HIDE BOOSTER CARD
            _card.CanvasGroup.interactable = false;

            if (Interactable)
            {
                ShowButton();
            }            
        }
        
        private bool _isLoading;
        /// <summary>
        /// Loading hides both buttons; ending it restores them through ShowButton only if the slot
        /// is interactable.
        /// </summary>
        public void ShowLoading(bool loading = true)
        {
            _isLoading = loading;
            if (_isLoading)
            {
                _btnChoose.gameObject.SetActive(false);
                _btnRemove.gameObject.SetActive(false);
            }
            else if (Interactable)
            {
                ShowButton();
            }
        }
        #endregion Public methods & member functions        
    }
}
