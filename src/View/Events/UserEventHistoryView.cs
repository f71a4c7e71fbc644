/*
 * Holds a club's event history and shows one event at a time in its UserEventWidget, with an
 * "n/count" position label and previous/next buttons that are enabled only where a neighbouring
 * event exists. SetData replaces the list and jumps to an index. Paging goes through Page, which
 * re-shows the clamped neighbour and dispatches OnSelectionChanged only when the index actually
 * moved. The buttons are wired in Start and unwired in OnDestroy.
 */
using System.Collections.Generic;
using ELVABEX.MVCS.Model;
using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.UI;

namespace ELVABEX.MVCS.View.Events
{
    /// <summary>
    /// Pages through the club's past user events one at a time, opened at the event picked in the
    /// log. Paging dispatches OnSelectionChanged with the new index.
    /// </summary>
    public class UserEventHistoryView : ScreenView
    {
        public Signal OnClose = new Signal();

        public Signal<int> OnSelectionChanged = new Signal<int>();

        [SerializeField]
        private Button _btnClose;

        [SerializeField]
        private Button _btnNext;

        [SerializeField]
        private Button _btnPrevious;

        [SerializeField]
        private Text _txtPosition;

        [SerializeField]
        private UserEventWidget _userEventWidget;

        /// <summary>
        /// Position of the shown event in _userEvents, kept within 0..Count-1 by ShowEventAt.
        /// </summary>
        private int _index;

        private List<ClubUserEventEntity> _userEvents;

        public UserEventWidget UserEventWidget
        {
            get { return _userEventWidget; }
        }

        protected override void Start()
        {
            base.Start();

            _btnClose.onClick.AddListener(OnCloseClicked);
            _btnNext.onClick.AddListener(OnNextClicked);
            _btnPrevious.onClick.AddListener(OnPreviousClicked);
        }

        protected override void OnDestroy()
        {
            _btnClose.onClick.RemoveListener(OnCloseClicked);
            _btnNext.onClick.RemoveListener(OnNextClicked);
            _btnPrevious.onClick.RemoveListener(OnPreviousClicked);

            base.OnDestroy();
        }

        /// <summary>
        /// Shows the event at index (clamped to the list) out of the given history.
        /// </summary>
        public void SetData(List<ClubUserEventEntity> userEvents, int index)
        {
            _userEvents = userEvents;
            ShowEventAt(index);
        }

        private void ShowEventAt(int index)
        {
            // With no events the label is cleared and both paging buttons are disabled, while
            // _index and the widget keep their last state.
            if (_userEvents == null || _userEvents.Count == 0)
            {
                _txtPosition.text = string.Empty;
                _btnNext.interactable = _btnPrevious.interactable = false;
                return;
            }

            // Clamping makes an out-of-range index safe: with 5 events, index 7 shows the fifth as
            // "5/5" and index -1 shows "1/5".
            _index = Mathf.Clamp(index, 0, _userEvents.Count - 1);
            _userEventWidget.SetData(_userEvents[_index]);
            _txtPosition.text = string.Format("{0}/{1}", _index + 1, _userEvents.Count);
            _btnPrevious.interactable = _index > 0;
            _btnNext.interactable = _index < _userEvents.Count - 1;
        }

        private void OnNextClicked()
        {
            Page(1);
        }

        private void OnPreviousClicked()
        {
            Page(-1);
        }

        private void Page(int step)
        {
            int previous = _index;
            ShowEventAt(_index + step);
            // At either end the clamp leaves _index unchanged, so no selection change is reported.
            if (_index != previous)
            {
                OnSelectionChanged.Dispatch(_index);
            }
        }

        private void OnCloseClicked()
        {
            OnClose.Dispatch();
        }
    }
}
