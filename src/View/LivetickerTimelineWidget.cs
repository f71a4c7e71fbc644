/*
 * Draws a match timeline with a progress scrubber, a shade over the unplayed part, a halftime
 * mark, and clickable key-event icons per team, plus a penalty-goal counter for each side. Icon x
 * positions are minute fractions of the timeline width, over 90 minutes normally and 120 once
 * UpdateState reports an overtime or penalty state. Events beyond minute 120 are counted as
 * penalties instead of being drawn. Icons come from a pool, and clicks on them are forwarded
 * through OnTimelineClicked. Reset returns the icons to the pool and restores the 90-minute
 * layout.
 */
using System;
using System.Collections.Generic;
using ELVABEX.MVCS.Controller;
using ELVABEX.MVCS.Model;
using strange.extensions.pool.api;
using strange.extensions.signal.impl;
using UnityEngine;
using Object = UnityEngine.Object;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

namespace ELVABEX.MVCS.View
{
	public class LivetickerTimelineWidget : ViewWidget
	{
		[SerializeField] private Image _imgHalftimeIndicator;
		[SerializeField] private Image _imgLivetickerScrubber;
		[SerializeField] private Image _imgLivetickerShade;
		[SerializeField] private Image _imgTimeline;
		[SerializeField] private Image _imgTimelineOvertime;
		private List<LivetickerKeyEventIcon> _keyEventIconsAway;
		private List<LivetickerKeyEventIcon> _keyEventIconsHome;
		/// <summary>
		/// Home penalty goals sit at index 0 and away goals at index 1.
		/// </summary>
		[NonSerialized] private int[] _penaltyGoals;
		private List<LivetickerKeyevent> _penaltyKeyEvents;
		/// <summary>
		/// Records every event already drawn as an icon, so the same event is not drawn twice.
		/// </summary>
		private List<LivetickerKeyevent> _iconKeyEvents;

		[SerializeField] private Transform _pnlKeyEventsAway;
		[SerializeField] private Transform _pnlKeyEventsHome;
		private LivetickerState _state;

		[SerializeField] private Text _txtPenaltiesAway;
		[SerializeField] private Text _txtPenaltiesHome;

		public Signal<LivetickerKeyevent> OnTimelineClicked = new Signal<LivetickerKeyevent>();

		[Inject(ViewElementType.LivetickerEventIcon)]
		public IPool<GameObject> LivetickerEventIconPool { get; set; }

		[Inject] public ViewController ViewController { get; set; }

		protected override void Awake()
		{
			base.Awake();

			if (_penaltyGoals == null)
			{
				_penaltyGoals = new int[2];
				_txtPenaltiesHome.text = "x" + _penaltyGoals[0];
				_txtPenaltiesAway.text = "x" + _penaltyGoals[1];
			}

			if (_keyEventIconsHome == null)
			{
				_keyEventIconsAway = new List<LivetickerKeyEventIcon>();
				_keyEventIconsHome = new List<LivetickerKeyEventIcon>();
				_penaltyKeyEvents = new List<LivetickerKeyevent>();
				_iconKeyEvents = new List<LivetickerKeyevent>();
			}
		}

		protected override void OnDestroy()
		{
			RemoveEventIcons();
			base.OnDestroy();
		}

		private void RemoveEventIcons()
		{
			foreach (var icon in _keyEventIconsAway)
			{
				icon.Reset();
				icon.ClickSignal.RemoveListener(OnKeyEventClicked);
				icon.RectTransform.SetParent(null, false);
				ViewController.RemoveFromContext(icon);
				LivetickerEventIconPool.ReturnInstance(icon.gameObject);
			}

			_keyEventIconsAway.Clear();

			foreach (var icon in _keyEventIconsHome)
			{
				icon.Reset();
				icon.ClickSignal.RemoveListener(OnKeyEventClicked);
				icon.RectTransform.SetParent(null, false);
				ViewController.RemoveFromContext(icon);
				LivetickerEventIconPool.ReturnInstance(icon.gameObject);
			}

			_keyEventIconsHome.Clear();
			_iconKeyEvents.Clear();
		}

		/// <summary>
		/// The overtime and penalty states switch the scale to 120 minutes. In the penalty state,
		/// the penalty panel is shown and the timeline's parent gives up that panel's width.
		/// </summary>
		public void UpdateState(LivetickerState state)
		{
			_state = state;

			if (_state == LivetickerState.PreOvertime ||
			    _state == LivetickerState.OvertimeFirstHalf ||
			    _state == LivetickerState.OvertimeSecondHalf ||
			    _state == LivetickerState.Penalty)
			{
				_imgTimelineOvertime.gameObject.SetActive(true);

				if (_state == LivetickerState.Penalty)
				{
					_txtPenaltiesHome.transform.parent.gameObject.SetActive(true);
					var rect = ((RectTransform) _txtPenaltiesHome.transform.parent).rect;
					((RectTransform) _imgTimeline.transform.parent).SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, RectTransform.rect.width - rect.width);
					SetProgress(1f);
				}
				else
				{
					// 0.75 is 90/120, so the scrubber stays at the end of regular time on the
					// longer scale.
					SetProgress(0.75f);
				}

				foreach (var icon in _keyEventIconsHome)
				{
					// Existing icons were placed on the 90-minute scale and are moved to the
					// 120-minute one. Example: with a width of 600, minute 30 moves from 200 to
					// 150.
					icon.RectTransform.anchoredPosition = new Vector2(_imgTimeline.rectTransform.rect.width * (icon.Keyevent.Minute / 120f), 0f);
				}

				foreach (var icon in _keyEventIconsAway)
				{
					icon.RectTransform.anchoredPosition = new Vector2(_imgTimeline.rectTransform.rect.width * (icon.Keyevent.Minute / 120f), 0f);
				}

				// 0.375 is 45/120, the halftime point on the overtime scale.
				_imgHalftimeIndicator.rectTransform.anchoredPosition = new Vector2(_imgTimeline.rectTransform.rect.width * 0.375f, 0f);
			}
		}

		public void UpdateMatchProgress(float progress)
		{
			SetProgress(progress);
		}

		public void UpdatePlaytime(TimeSpan ts, int injuryTime, float progress)
		{
			SetProgress(progress);
		}

		/// <summary>
		/// Example: with a width of 600 and progress 0.25, the scrubber sits at 150 and the shade
		/// is 450 wide.
		/// </summary>
		private void SetProgress(float progress)
		{
			var progressValue = _imgTimeline.rectTransform.rect.width * progress;

			_imgLivetickerScrubber.rectTransform.anchoredPosition = new Vector2(progressValue, 0f);

			var shadeWidth = _imgTimeline.rectTransform.rect.width * (1f - progress);

			_imgLivetickerShade.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, shadeWidth);
		}

		/// <summary>
		/// Incoming events are never shown. Events up to minute 120 become icons, and later ones
		/// add to the penalty count for their team.
		/// </summary>
		public void AddKeyEvent(LivetickerKeyevent keyEvent)
		{
			if (keyEvent.Type == KeyeventType.Incoming)
			{
				return;
			}

			if (keyEvent.Minute <= 120f)
			{
				// An event equal to one the icons already show is ignored, so its icon is not
				// added twice.
				if (_iconKeyEvents.Contains(keyEvent))
				{
					return;
				}

				// Events for the same team less than 0.1 minute apart share one icon, which gains
				// another symbol through AddEventIcon.
				var icon = GetEventIconForKeyevent(keyEvent);

				if (icon == null)
				{
					icon = LivetickerEventIconPool.GetInstance().GetComponent<LivetickerKeyEventIcon>();
					ViewController.AddToContext(icon);
					icon.RectTransform.SetParent(keyEvent.IsForHomeTeam ? _pnlKeyEventsHome : _pnlKeyEventsAway, false);
					icon.ClickSignal.AddListener(OnKeyEventClicked);

					if (keyEvent.IsForHomeTeam)
					{
						_keyEventIconsHome.Add(icon);
					}
					else
					{
						_keyEventIconsAway.Add(icon);
					}
				}

				_iconKeyEvents.Add(keyEvent);

				icon.Keyevent = keyEvent;
				icon.AddEventIcon(keyEvent.EventIconName);

				// The divisor follows the current scale. Example: with a width of 600, minute 60
				// is drawn at 400 on the 90-minute scale and at 300 on the 120-minute one.
				if (_state == LivetickerState.PreOvertime || _state == LivetickerState.OvertimeFirstHalf || _state == LivetickerState.OvertimeSecondHalf ||
				    _state == LivetickerState.Penalty)
				{
					icon.RectTransform.anchoredPosition = new Vector2(_imgTimeline.rectTransform.rect.width * (keyEvent.Minute / 120f), 0f);
				}
				else
				{
					icon.RectTransform.anchoredPosition = new Vector2(_imgTimeline.rectTransform.rect.width * (keyEvent.Minute / 90f), 0f);
				}
			}
			else
			{
				// Each distinct penalty event counts once, and its team's label shows the total as
				// "x" followed by the number.
				if (_penaltyKeyEvents.Contains(keyEvent))
				{
					return;
				}

				_penaltyKeyEvents.Add(keyEvent);

				if (keyEvent.IsForHomeTeam)
				{
					_penaltyGoals[0]++;
					_txtPenaltiesHome.text = "x" + _penaltyGoals[0];
				}
				else
				{
					_penaltyGoals[1]++;
					_txtPenaltiesAway.text = "x" + _penaltyGoals[1];
				}
			}
		}

		/// <summary>
		/// Returns the first icon of the same team within 0.1 minute of the event, or null when
		/// there is none.
		/// </summary>
		private LivetickerKeyEventIcon GetEventIconForKeyevent(LivetickerKeyevent keyEvent)
		{
			if (keyEvent.IsForHomeTeam)
			{
				foreach (var icon in _keyEventIconsHome)
				{
					if (Math.Abs(icon.Keyevent.Minute - keyEvent.Minute) < 0.1f)
					{
						return icon;
					}
				}
			}
			else
			{
				foreach (var icon in _keyEventIconsAway)
				{
					if (Math.Abs(icon.Keyevent.Minute - keyEvent.Minute) < 0.1f)
					{
						return icon;
					}
				}
			}

			return null;
		}

		private void OnKeyEventClicked(LivetickerKeyevent keyEvent)
		{
			OnTimelineClicked.Dispatch(keyEvent);
		}

		/// <summary>
		/// Does nothing before Awake has allocated the counters.
		/// </summary>
		public void ResetPenaltyCounter()
		{
			if (_penaltyGoals == null)
			{
				return;
			}

			_penaltyGoals[0] = 0;
			_penaltyGoals[1] = 0;
			_txtPenaltiesHome.text = "x" + _penaltyGoals[0];
			_txtPenaltiesAway.text = "x" + _penaltyGoals[1];
			_penaltyKeyEvents.Clear();
		}

		/// <summary>
		/// Clears the penalties and icons, hides the penalty panel and overtime bar, gives the
		/// timeline full width, and puts the halftime mark back at the middle (45/90).
		/// </summary>
		public void Reset()
		{
			ResetPenaltyCounter();
			RemoveEventIcons();
			_txtPenaltiesHome.transform.parent.gameObject.SetActive(false);
			_imgTimelineOvertime.gameObject.SetActive(false);
			((RectTransform) _imgTimeline.transform.parent).SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, RectTransform.rect.width);
			_imgHalftimeIndicator.rectTransform.anchoredPosition = new Vector2(_imgTimeline.rectTransform.rect.width * 0.5f, 0f);
			SetProgress(0f);
		}
	}
}
