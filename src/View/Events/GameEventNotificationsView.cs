/*
 * Shows a queue of club user events as a row of buttons, with one detail widget for the selected
 * event, and keeps one selected index into a list that mirrors the latest aggregate. SetData
 * rebuilds the list through UpdateQueue, which binds events to buttons in order and slides in any
 * button whose scale is below one. It re-enables the canvas group only when that slide sequence
 * ends, then reselects an event. Dismissing an event, from a button's check or from the widget,
 * scales its button to zero before OnEventViewed fires, and UpdateQueue later treats that shrunk
 * button as new. Offer-category events are reported as viewed when the player leaves them, either
 * by hiding the screen or by picking another button.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using ELVABEX.MVCS.Controller;
using ELVABEX.MVCS.Model;
using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace ELVABEX.MVCS.View.Events
{
  public class GameEventNotificationsView : ScreenView
  {
    /// <summary>
    /// The bool is false when an offer is left through Hide or a button click; on dismissal it
    /// carries the dontShow value from the widget or from the widget's DontShowAgain flag.
    /// </summary>
    public Signal<ClubUserEventEntity, bool> OnEventViewed = new Signal<ClubUserEventEntity, bool>();
    public Signal OnOpenLog = new Signal();

    [Inject]
    public IAssetManager AssetManager { get; set; }

    [Inject]
    public GameConversion Conversion { get; set; }

    [Inject]
    public GameLoca Loca { get; set; }

    public UserEventWidget UserEventWidget
    {
      get { return _userEventWidget; }
    }

    [SerializeField]
    private Button _btnLog;

    [SerializeField]
    private GameEventQueueButton[] _queueButtons;

    [SerializeField]
    private CanvasGroup _queueDots;

    /// <summary>
    /// Holds the slide-in tweens of one UpdateQueue call; its OnComplete clears it. SetData and
    /// OnDestroy complete it with callbacks off, so they null it themselves.
    /// </summary>
    private Sequence _seqFill;

    [SerializeField]
    private Text _txtEmpty;

    [SerializeField]
    private UserEventWidget _userEventWidget;

    /// <summary>
    /// Index into _queuedEvents of the event in the widget, which is also the index of its queue
    /// button; -1 means nothing is selected.
    /// </summary>
    private int _currentIndex = -1;

    /// <summary>
    /// Holds every event of the last aggregate, including events beyond the number of buttons, so
    /// indices follow the aggregate's order.
    /// </summary>
    private readonly List<ClubUserEventEntity> _queuedEvents = new List<ClubUserEventEntity>();

    protected override void Start()
    {
      base.Start();

      // Listeners added here are removed with the same handlers in OnDestroy.
      foreach (GameEventQueueButton button in _queueButtons)
      {
        button.OnCheck.AddListener(OnQueueButtonChecked);
        button.OnClick.AddListener(OnQueueButtonClicked);
      }

      _btnLog.onClick.AddListener(OnLogClicked);
      _userEventWidget.OnViewed.AddListener(OnUserEventViewed);
    }

    protected override void OnDestroy()
    {
      if (_seqFill != null)
      {
        _seqFill.Complete(false);
        _seqFill = null;
      }

      foreach (GameEventQueueButton button in _queueButtons)
      {
        button.OnCheck.RemoveListener(OnQueueButtonChecked);
        button.OnClick.RemoveListener(OnQueueButtonClicked);
      }

      _btnLog.onClick.RemoveListener(OnLogClicked);
      _userEventWidget.OnViewed.RemoveListener(OnUserEventViewed);

      base.OnDestroy();
    }

    public override void Hide()
    {
      base.Hide();

      // Only reports when something is selected and the queue is not empty, so a screen hidden in
      // its empty state dispatches nothing.
      if (_currentIndex >= 0 && _queuedEvents.Count > 0)
      {
        ClubUserEventEntity currentUserEvent = _queuedEvents[_currentIndex];

        // if the player has been visiting the offer then we can remove the offer
        if (currentUserEvent.Data.Category.Equals("offer", StringComparison.Ordinal))
        {
          OnEventViewed.Dispatch(currentUserEvent, false);
        }
      }
    }

    public void SetData(ClubUserEventAggregate userEvents)
    {
      if (_seqFill != null)
      {
        _seqFill.Complete(false);
        _seqFill = null;
      }

      // Null or empty data resets the view: the widget fades to alpha 0, the empty text shows, all
      // buttons hide and the selection is cleared.
      if (userEvents == null || userEvents.Count == 0)
      {
        CanvasGroup.interactable = true;
        _userEventWidget.CanvasGroup.alpha = 0;
        _txtEmpty.enabled = true;
        // The old selection's button is re-enabled before _currentIndex is reset, because
        // afterwards nothing would point at it.
        if (_currentIndex > -1)
        {
          _queueButtons[_currentIndex].Interactable = true;
        }
        _queuedEvents.Clear();
        _currentIndex = -1;
        foreach (GameEventQueueButton button in _queueButtons)
        {
          button.gameObject.SetActive(false);
        }
      }
      else
      {
        _txtEmpty.enabled = false;

        UpdateQueue(userEvents);

        if (_queuedEvents.Count > 0)
        {
          _userEventWidget.CanvasGroup.alpha = 1;
          // Keeps the selection where it was; if the queue shrank so the old index is past the
          // end, it moves to the last event. Example: index 3 of a queue now 3 long shows index 2.
          ShowEventAtIndex(_currentIndex == -1 ? 0 : Math.Min(_currentIndex, _queuedEvents.Count - 1));
        }
      }
    }

    /// <summary>
    /// Copies the aggregate into _queuedEvents and binds the first _queueButtons.Length events to
    /// buttons. When it finds a button scaled below one, such as one shrunk to zero on dismissal,
    /// it resets that button's scale. That button and each later bound button then start shifted
    /// right by their width plus 40 and slide back over 0.3 seconds inside _seqFill. This closes
    /// the gap left in the row.
    /// </summary>
    private void UpdateQueue(ClubUserEventAggregate userEvents)
    {
      // The dots show only when more than five events arrive, whatever the number of buttons.
      _queueDots.alpha = userEvents.Count > 5 ? 1 : 0;

      _queuedEvents.Clear();
      int i = 0;
      bool newEventAdded = false;
      foreach (ClubUserEventEntity userEvent in userEvents)
      {
        _queuedEvents.Add(userEvent);

        if (i < _queueButtons.Length)
        {
          GameEventQueueButton button = _queueButtons[i];
          // Finishes any running tween on the button, such as the dismissal scale-down, so the
          // scale read below is final.
          button.RectTransform.DOComplete();
          button.gameObject.SetActive(true);
          button.SetData(userEvent);

          if (button.RectTransform.localScale.x < 1)
          {
            newEventAdded = true;
            button.RectTransform.localScale = Vector3.one;
          }

          // newEventAdded stays true for the rest of the loop. Example: with four buttons and
          // button 1 shrunk, buttons 1, 2 and 3 slide in while button 0 stays put.
          if (newEventAdded)
          {
            if (_seqFill == null)
            {
              _seqFill = DOTween.Sequence();
            }

            // Keeps the resting position as the tween target before the button is moved off to the
            // right.
            Vector2 pos = button.RectTransform.anchoredPosition;
            button.RectTransform.anchoredPosition = new Vector2(button.RectTransform.anchoredPosition.x + button.RectTransform.rect.width + 40, button.RectTransform.anchoredPosition.y);
            _seqFill.Join(button.RectTransform.DOAnchorPos(pos, 0.3f));
          }
          ++i;
        }
      }

      if (newEventAdded)
      {
        // Input stays blocked, as set on dismissal, until every slide in the sequence has
        // finished.
        _seqFill.OnComplete(() =>
                            {
                              CanvasGroup.interactable = true;
                              _seqFill = null;
                            });
      }
      else
      {
        CanvasGroup.interactable = true;
      }

      // i is the number of bound buttons, so every button past the last event is hidden.
      for (int j = i; j < _queueButtons.Length; ++j)
      {
        _queueButtons[j].gameObject.SetActive(false);
      }
    }

    /// <summary>
    /// The selected event's button is made non-interactable as the selection cue. The previous
    /// button is re-enabled only when it differs from the new one, so reselecting the same index
    /// keeps it disabled.
    /// </summary>
    private void ShowEventAtIndex(int index)
    {
      _userEventWidget.SetData(_queuedEvents[index]);
      _queueButtons[index].Interactable = false;

      if (_currentIndex > -1 &&
          index != _currentIndex)
      {
        _queueButtons[_currentIndex].Interactable = true;
      }

      _currentIndex = index;
    }

    /// <summary>
    /// On dismiss, the current button shrinks to zero over 0.3 seconds when animate is set, and
    /// OnEventViewed fires afterwards. A "1on1_challenged" event dispatches nothing here. Without
    /// dismiss, the selection moves to the previous event, or to the next one when the current is
    /// first, or stays put when it is the only event. Example: index 0 of 3 moves to 1, and index 2
    /// moves to 1.
    /// </summary>
    private void OnUserEventViewed(bool dismiss, bool dontShow, bool animate = true)
    {
      if (dismiss)
      {
        if (animate)
        {
          // Blocks input until UpdateQueue's slide-in completes, or until the empty state
          // re-enables it.
          CanvasGroup.interactable = false;

          if (!string.Equals(_queuedEvents[_currentIndex].Data.Name, "1on1_challenged", StringComparison.Ordinal))
          {
            _queueButtons[_currentIndex].RectTransform.DOScale(Vector3.zero, 0.3f).OnComplete(() =>
                                                                                              {
                                                                                                OnViewedAnimationComplete(dontShow);
                                                                                              });
          } else
          {
            _queueButtons[_currentIndex].RectTransform.DOScale(Vector3.zero, 0.3f);
          }
        }
        else
        {
          if (!_queuedEvents[_currentIndex].Data.Name.Equals("1on1_challenged", StringComparison.Ordinal))
          {
            OnViewedAnimationComplete(dontShow);
          }
        }
      }
      else
      {
        ShowEventAtIndex(_currentIndex > 0 ? _currentIndex - 1 : _currentIndex < _queuedEvents.Count - 1 ? _currentIndex + 1 : _currentIndex);
      }
    }

    /// <summary>
    /// Reads _currentIndex when the tween ends, so it dispatches whatever is selected at that
    /// moment.
    /// </summary>
    private void OnViewedAnimationComplete(bool dontShow)
    {
      OnEventViewed.Dispatch(_queuedEvents[_currentIndex], dontShow);
    }

    private void OnLogClicked()
    {
      OnOpenLog.Dispatch();
    }

    /// <summary>
    /// Ignores the passed event and dismisses the current selection, using the widget's
    /// DontShowAgain value.
    /// </summary>
    private void OnQueueButtonChecked(ClubUserEventEntity userEvent)
    {
      OnUserEventViewed(true, _userEventWidget.DontShowAgain);
    }

    /// <summary>
    /// Reports the offer being left before switching. IndexOf locates the clicked event in the
    /// queue by its position.
    /// </summary>
    private void OnQueueButtonClicked(ClubUserEventEntity userEvent)
    {
      ClubUserEventEntity currentUserEvent = _queuedEvents[_currentIndex];

      // if the player has been visiting the offer then we can remove the offer
      if (currentUserEvent.Data.Category.Equals("offer", StringComparison.Ordinal))
      {
        OnEventViewed.Dispatch(currentUserEvent, false);
      }

      ShowEventAtIndex(_queuedEvents.IndexOf(userEvent));
    }
  }
}
