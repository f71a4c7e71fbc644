/*
 * Shows a match's key events as a striped list stacked top to bottom in a scroll view, plus a
 * small booster card and a short localized card name for each side. Awake builds the two card
 * instances and the row list once. SetData takes rows from an injected pool, registers each with
 * the view controller and lays them out. Reset undoes that by unregistering each row and handing
 * it back to the pool, then restores the placeholder card text. SetData appends to the list and
 * the content without clearing them, so calling it twice without Reset in between keeps the
 * earlier rows on screen.
 */
using System.Collections.Generic;
using ELVABEX.MVCS.Controller;
using ELVABEX.MVCS.Model;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace ELVABEX.MVCS.View
{
    public class MatchReportInfoSheet : AbstractView
    {
        [UnityEngine.Serialization.FormerlySerializedAs("TxtCardNameAway")] [SerializeField]
        private Text _txtCardNameAway;
        [FormerlySerializedAs("TxtCardNameHome")]
        [SerializeField]
        private Text _txtCardNameHome;
        [SerializeField]
        private RectTransform _anchorCardAway;
        [SerializeField]
        private RectTransform _anchorCardHome;
        [SerializeField]
        private ScrollRect _eventItemsScrollRect;

        /// <summary>
        /// Index 0 holds the home card placed under the home anchor and index 1 the away card;
        /// SetCardHome, SetCardAway and Reset all rely on that order.
        /// </summary>
        private BoosterCard[] _boosterCards;
        /// <summary>
        /// Rows currently taken from the pool, kept so that Reset can give each one back.
        /// </summary>
        private List<MatchReportEventItem> _eventItems;

        [Inject]
        public ViewController ViewController { get; set; }

        [Inject(ViewElementType.MatchReportEventItems)]
        public strange.extensions.pool.api.IPool<GameObject> MatchEventItemsPool { get; set; }

        [Inject]
        public GameLoca Loca { get; set; }

        protected override void Awake()
        {
            base.Awake();

            // The null checks keep a repeated Awake from creating a second pair of cards or
            // dropping the rows already tracked.
            if (_boosterCards == null)
            {
                _boosterCards = new BoosterCard[2];

                GameObject boosterCardPrefab = Resources.Load<GameObject>("Prefabs/BoosterCardSmall");
                GameObject boosterCard;

                boosterCard = Instantiate(boosterCardPrefab);
                RectTransform boosterCardRectTransform = (RectTransform) boosterCard.transform;
                boosterCardRectTransform.SetParent(_anchorCardHome, false);
                _boosterCards[0] = boosterCard.GetComponent<BoosterCard>();

                boosterCard = Instantiate(boosterCardPrefab);
                boosterCardRectTransform = (RectTransform) boosterCard.transform;
                boosterCardRectTransform.SetParent(_anchorCardAway, false);
                _boosterCards[1] = boosterCard.GetComponent<BoosterCard>();
            }

            if (_eventItems == null)
            {
                _eventItems = new List<MatchReportEventItem>();
            }
        }

        internal void SetData(KeyEventEntity[] keyEvents)
        {
            // Top edge of the next row. It goes down by each row's height, so rows stack downward
            // from the content's top.
            float offsetY = 0;

            for (var i = 0; i < keyEvents.Length; i++)
            {
                MatchReportEventItem eventItem = MatchEventItemsPool.GetInstance().GetComponent<MatchReportEventItem>();
                ViewController.AddToContext(eventItem);

                eventItem.SetData(keyEvents[i]);

                // Even indices get white and odd ones light grey, which gives the list alternating
                // stripes.
                eventItem.GetComponent<Image>().color = i%2 == 0 ? ViewGlobals.ColorWhite : ViewGlobals.ColorGreyLight;

                eventItem.RectTransform.SetParent(_eventItemsScrollRect.content, false);
                eventItem.RectTransform.localScale = Vector3.one;
                eventItem.RectTransform.anchoredPosition = new Vector2(0, offsetY);

                _eventItems.Add(eventItem);

                // Example: three rows of height 40 are placed at 0, -40 and -80, and offsetY ends
                // at -120.
                offsetY -= eventItem.RectTransform.rect.height;
            }

            // The content height becomes the sum of the row heights, 120 in the example above, so
            // the scroll range matches the list.
            _eventItemsScrollRect.content.sizeDelta = new Vector2(0, -offsetY);
            _eventItemsScrollRect.verticalNormalizedPosition = 1; // scroll to top!
        }

        public void SetCardAway(CardEntity card)
        {
            // The localization key is built from the card's Name between a fixed prefix and
            // suffix.
            _txtCardNameAway.text = Loca.GetText("label_card_"+card.Name+"_short");
            _boosterCards[1].SetData(card);
        }

        public void SetCardHome(CardEntity card)
        {
            _txtCardNameHome.text = Loca.GetText("label_card_"+card.Name+"_short");
            _boosterCards[0].SetData(card);
        }

        public void Reset()
        {
            // Each row is unregistered and detached before it goes back to the pool, so a pooled
            // instance does not stay parented under this list's content.
            foreach (MatchReportEventItem eventItem in _eventItems)
            {
                ViewController.RemoveFromContext(eventItem);

                eventItem.RectTransform.SetParent(null, false);
                MatchEventItemsPool.ReturnInstance(eventItem.gameObject);
            }
            _eventItems.Clear();

            // Guards the case where Awake has not yet created the cards.
            if (_boosterCards != null)
            {
                _boosterCards[0].Reset();
                _boosterCards[1].Reset();
            }

            _txtCardNameAway.text = Loca.GetText("text_nocardinfo");
            _txtCardNameHome.text = Loca.GetText("text_nocardinfo");
        }
    }
}
