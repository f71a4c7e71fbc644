/*
 * Renders one transfer-market auction row and keeps its countdown current. SetPlayer records the
 * pool index for the shading and goes through UpdatePlayer, which fills the jersey and every text;
 * calling UpdatePlayer alone refreshes a row with new auction data and keeps its shading.
 * StartTimer runs a coroutine that redraws the time left each second until AuctionEnded is true,
 * then draws the end state once. The loca strings and the club must be set before the first draw,
 * since UpdateTimeLeft reads them.
 */
using System;
using System.Collections;
using ELVABEX.MVCS.Model;
using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace ELVABEX.MVCS.View
{
    /// <summary>
    /// One auction row of the transfer market: jersey, name, age, strength, current bid, bid count
    /// and the time left, counted down each second while the timer runs. Clicking reports the
    /// row's player.
    /// </summary>
    public class TransferSearchRowItem : ViewWidget, IPointerClickHandler
    {
        /// <summary>
        /// These texts are set from outside at runtime; NonSerialized keeps them out of Unity's
        /// serialization.
        /// </summary>
        [NonSerialized]
        public string AuctionEndedText;

        [NonSerialized]
        public string AuctionWonText;

        [NonSerialized]
        public string LocaTextForDays;

        [NonSerialized]
        public string LocaTextBidsLabel;

        public Signal<TransferPlayerEntity> OnPlayerClicked = new Signal<TransferPlayerEntity>();

        [Inject]
        public GameConversion Conversion { get; set; }

        [Inject]
        public GameTime GameTime { get; set; }

        [SerializeField]
        private Image _imgBg;

        [SerializeField]
        private TransferplayerJersey _jersey;

        [SerializeField]
        private Text _txtName;

        [SerializeField]
        private Text _txtAge;

        [SerializeField]
        private Text _txtStrength;

        [SerializeField]
        private Text _txtActBid;

        [SerializeField]
        private Text _txtBids;

        [SerializeField]
        private Text _txtTimeLeft;

        /// <summary>
        /// Used only to ask whether this club leads an ended auction; without it an ended row
        /// always shows the ended text.
        /// </summary>
        private ClubEntity _club;

        private int _poolIndex;

        /// <summary>
        /// Handle of the running countdown, null while none runs.
        /// </summary>
        private Coroutine _timer;

        private TransferPlayerEntity _transferplayer;

        public TransferPlayerEntity Transferplayer
        {
            get { return _transferplayer; }
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            OnPlayerClicked.Dispatch(_transferplayer);
        }

        public void SetClub(ClubEntity club)
        {
            _club = club;
        }

        /// <summary>
        /// poolIndex only sets the row shading; UpdatePlayer keeps it.
        /// </summary>
        public void SetPlayer(TransferPlayerEntity item, int poolIndex)
        {
            _poolIndex = poolIndex;
            UpdatePlayer(item);
        }

        public void UpdatePlayer(TransferPlayerEntity item)
        {
            _transferplayer = item;

            _imgBg.color = _poolIndex % 2 == 0 ? ViewGlobals.ColorGreyLight : ViewGlobals.ColorWhite;
            _jersey.SetPlayer(item);
            _txtName.text = string.Format("{0} {1}", item.Firstname, item.Surname);
            _txtAge.text = Conversion.NumToString(item.Age, 0);
            _txtStrength.text = Conversion.NumToString(item.Strength, 1);
            // With no bid yet (ActualBid 0 or less) the start price is shown instead, e.g.
            // ActualBid 0 and StartPreis 500 show 500.
            int bid = item.ActualBid > 0 ? item.ActualBid : item.StartPreis;
            _txtActBid.text = string.Format("{0} {1}", Conversion.SelectedCurrencySymbol, Conversion.NumToString(bid, 0));
            _txtBids.text = string.Format("{0} {1}", Conversion.NumToString(item.BidCounter, 0), LocaTextBidsLabel);
            UpdateTimeLeft();
        }

        /// <summary>
        /// True once the auction is finished or its end has passed.
        /// </summary>
        public bool AuctionEnded()
        {
            // A row without a player counts as ended, so neither the countdown nor UpdateTimeLeft
            // reads a null player.
            return _transferplayer == null || _transferplayer.Finished || _transferplayer.IsEnded(GameTime.GetTime(false));
        }

        public void StartTimer()
        {
            // Stopping first keeps a repeated StartTimer from leaving two coroutines writing the
            // same text.
            StopTimer();
            _timer = StartCoroutine(RunTimer());
        }

        public void StopTimer()
        {
            if (_timer != null)
            {
                StopCoroutine(_timer);
                _timer = null;
            }
        }

        private IEnumerator RunTimer()
        {
            while (!AuctionEnded())
            {
                UpdateTimeLeft();
                yield return new WaitForSeconds(1f);
            }

            // One last draw replaces the countdown with the won or ended text; clearing the handle
            // lets StopTimer and StartTimer see that nothing runs.
            UpdateTimeLeft();
            _timer = null;
        }

        /// <summary>
        /// Shows the time left, with days as e.g. "2 days 04:10:00"; an ended auction shows the
        /// won text when this club leads, else the ended text.
        /// </summary>
        private void UpdateTimeLeft()
        {
            if (AuctionEnded())
            {
                bool won = _club != null && _transferplayer != null && _transferplayer.HighestBidder(_club.Id);
                _txtTimeLeft.text = won ? AuctionWonText : AuctionEndedText;
                return;
            }

            // Both this and AuctionEnded take the time from GetTime(false); e.g. 3 h 5 min 9 s
            // left shows "03:05:09".
            TimeSpan left = _transferplayer.TransferStamp - GameTime.GetTime(false);
            _txtTimeLeft.text = left.Days > 0
                                    ? string.Format("{0} {1} {2:00}:{3:00}:{4:00}", left.Days, LocaTextForDays, left.Hours, left.Minutes, left.Seconds)
                                    : string.Format("{0:00}:{1:00}:{2:00}", left.Hours, left.Minutes, left.Seconds);
        }
    }
}
