using System.Collections.Generic;
using ELVABEX.MVCS.Controller;
using ELVABEX.MVCS.Model;
using strange.extensions.mediation.impl;

namespace ELVABEX.MVCS.View
{
    /// <summary>
    /// Shows the popups asked for through ShowPopupSignal one at a time, with the card info and
    /// daily login bonus popups as messages of their own. Queueable popups wait for the ones before
    /// them; a popup that is not queueable is shown at once and the one it covers waits first in
    /// line. Closing a popup calls its CloseCallback, then the next one is shown. A card info popup
    /// from a deck opened to use a card offers the card for selection through SelectedCardSignal.
    /// </summary>
    [Mediates(typeof(PopupView))]
    public class PopupViewMediator : Mediator
    {
        private readonly LinkedList<ShowPopupVo> _queue = new LinkedList<ShowPopupVo>();

        private ShowPopupVo _current;

        [Inject]
        public GameLoca Loca { get; set; }

        [Inject]
        public ShowCardInfoPopupSignal ShowCardInfoPopupSignal { get; set; }

        [Inject]
        public ShowDailyLoginBonusSignal ShowDailyLoginBonusSignal { get; set; }

        [Inject]
        public SelectedCardSignal SelectedCardSignal { get; set; }

        [Inject]
        public ShowPopupSignal ShowPopupSignal { get; set; }

        [Inject]
        public PopupView View { get; set; }

        public override void OnRegister()
        {
            View.OnClose.AddListener(OnPopupClosed);
            View.OnSelect.AddListener(OnCardSelected);
            ShowPopupSignal.AddListener(OnShowPopup);
            ShowCardInfoPopupSignal.AddListener(OnShowCardInfoPopup);
            ShowDailyLoginBonusSignal.AddListener(OnShowDailyLoginBonus);
        }

        public override void OnRemove()
        {
            View.OnClose.RemoveListener(OnPopupClosed);
            View.OnSelect.RemoveListener(OnCardSelected);
            ShowPopupSignal.RemoveListener(OnShowPopup);
            ShowCardInfoPopupSignal.RemoveListener(OnShowCardInfoPopup);
            ShowDailyLoginBonusSignal.RemoveListener(OnShowDailyLoginBonus);
        }

        private void OnShowPopup(ShowPopupVo vo)
        {
            if (_current == null)
            {
                Show(vo);
            }
            else if (vo.IsQueueable)
            {
                _queue.AddLast(vo);
            }
            else
            {
                _queue.AddFirst(_current);
                Show(vo);
            }
        }

        /// <summary>
        /// Shows the card's name and description; with a context (the deck was opened to use a
        /// card) the card's rarity is named too.
        /// </summary>
        private void OnShowCardInfoPopup(CardEntity card, bool withContext)
        {
            string message = Loca.GetText("text_card_" + card.Name, new Dictionary<string, object> {{"0", card.DescriptionReplacementValue}});
            if (withContext)
            {
                message += "\n" + Loca.GetText("label_rarity_" + card.Rarity);
            }

            OnShowPopup(new CardPopupVo
                        {
                            Header = Loca.GetText("label_card_" + card.Name + "_short"),
                            Message = message,
                            Card = withContext ? card : null
                        });
        }

        private void OnShowDailyLoginBonus()
        {
            OnShowPopup(new ShowPopupVo
                        {
                            Header = Loca.GetText("label_bonus"),
                            Message = Loca.GetText("text_daily_login_bonus")
                        });
        }

        private void Show(ShowPopupVo vo)
        {
            _current = vo;
            View.SetData(vo);
            View.SetSelectable(vo is CardPopupVo && ((CardPopupVo) vo).Card != null);
            View.BringToFront();
            View.Show();
        }

        /// <summary>
        /// The card is handed on after its popup has closed, so the one choosing it takes over.
        /// </summary>
        private void OnCardSelected()
        {
            var cardPopup = _current as CardPopupVo;
            if (cardPopup == null || cardPopup.Card == null)
            {
                return;
            }

            OnPopupClosed();
            SelectedCardSignal.Dispatch(cardPopup.Card);
        }

        private void OnPopupClosed()
        {
            ShowPopupVo closed = _current;
            _current = null;
            View.Hide();

            // The callback may ask for a popup of its own, which is then shown at once.
            if (closed != null && closed.CloseCallback != null)
            {
                closed.CloseCallback();
            }

            if (_current == null && _queue.Count > 0)
            {
                ShowPopupVo next = _queue.First.Value;
                _queue.RemoveFirst();
                Show(next);
            }
        }

        /// <summary>A card info popup; Card is set when the card may be chosen.</summary>
        private class CardPopupVo : ShowPopupVo
        {
            public CardEntity Card;
        }
    }
}
