/*
 * Confirm button that carries a CardEntity set through SetCard; yes and cancel dispatch OnClicked
 * with that card and true or false, and the card is null before SetCard or after UnsetCard.
 */
using ELVABEX.MVCS.Model;
using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.UI;

namespace ELVABEX.MVCS.View
{
    public class CardConfirmButton : ConfirmButton
    {
        public readonly Signal<CardEntity, bool> OnClicked = new Signal<CardEntity, bool>();
        public CardEntity Card { get; private set; }

        public void SetCard(CardEntity card)
        {
            Card = card;
        }

        public void UnsetCard()
        {
            Card = null;
        }

        public override void OnYesClick()
        {
            OnClicked.Dispatch(Card, true);
        }

        public override void OnCancelClick()
        {
            OnClicked.Dispatch(Card, false);
        }
    }
}
