/*
 * Shows a countdown to a lineup deadline. Once started, a coroutine checks game time each second.
 * It hides the panel while more than an hour remains and shows it with a minutes:seconds count in
 * the last hour. At the deadline it shows a fixed label, disables the change button and ends.
 */
using System;
using System.Collections;
using ELVABEX.MVCS.Model;
using UnityEngine;
using UnityEngine.UI;

namespace ELVABEX.MVCS.View
{
	public class LineupDeadline : ViewWidget
	{
		[Inject]
		public GameTime Gametime { get; set; }

		[Inject]
		public GameLoca GameLoca { get; set; }

		[SerializeField]
		private Button _btnChange;

		private IEnumerator _coRoutineHandler;
		private DateTime _deadlineTime;
		/// <summary>
		/// Tracks whether the panel is shown, so the image, text and button position change only
		/// when the state flips rather than on every tick.
		/// </summary>
		private bool _pnlActivated;

		[SerializeField]
		private Text _txtDeadline;


		private void ActivateDeadline()
		{
			var img = GetComponent<Image>();
			img.enabled = true;
			_txtDeadline.enabled = true;

			var btnRect = (RectTransform) _btnChange.transform;
			// With the panel visible the change button's x moves to 490 plus half its width;
			// DeactivateDeadline puts it back at 40 plus half its width.
			btnRect.anchoredPosition = new Vector2(490f + btnRect.rect.width * 0.5f, btnRect.anchoredPosition.y);
		}

		private void DeactivateDeadline()
		{
			var img = GetComponent<Image>();
			img.enabled = false;
			_txtDeadline.enabled = false;

			var btnRect = (RectTransform) _btnChange.transform;
			btnRect.anchoredPosition = new Vector2(40f + btnRect.rect.width * 0.5f, btnRect.anchoredPosition.y);
		}

		private void WriteNewTime(int totalSeconds)
		{
			if (totalSeconds > 0)
			{
				var span = new TimeSpan(0, 0, 0, totalSeconds);
				// For 125 seconds left, the text ends in "02:05".
				_txtDeadline.text = GameLoca.GetText("label_lineup_countdown_short") + " " + string.Format("{0:00}:{1:00}", span.Minutes, span.Seconds);
			}
			else
			{
				_txtDeadline.text = GameLoca.GetText("text_lineupphase_passed_short");
			}
		}

		private IEnumerator TimerCoroutine()
		{
			while (true)
			{
				var actTime = Gametime.GetTime(true);
				var relTime = _deadlineTime.Subtract(actTime);
				var totalSeconds = (int) relTime.TotalSeconds;
				// The cast truncates toward zero, so with 0.9 seconds left totalSeconds is 0 and
				// the deadline branch runs.
				if (totalSeconds <= 0)
				{
					// time's up, print static label and abort coroutine
					ActivateDeadline();
					_pnlActivated = true;
					_btnChange.interactable = false;
					WriteNewTime(0);

					yield break;
				}
				if (totalSeconds > 0 && totalSeconds <= 3600)
				{
					if (!_pnlActivated)
					{
						// panel was not yet shown
						ActivateDeadline();
						_pnlActivated = true;
						_btnChange.interactable = true;
					}
					WriteNewTime(totalSeconds);
				}
				else
				{
					if (_pnlActivated)
					{
						DeactivateDeadline();
						_pnlActivated = false;
					}
				}
				yield return new WaitForSeconds(1f);
			}
		}

		public void StartTimer(DateTime deadlineTime)
		{
			_deadlineTime = deadlineTime;
			_coRoutineHandler = TimerCoroutine();
			StartCoroutine(_coRoutineHandler);
		}

		public void StopTimer()
		{
			if (_coRoutineHandler != null)
			{
				// StopAllCoroutines ends every coroutine running on this component, not only the
				// timer.
				StopAllCoroutines();
				_coRoutineHandler = null;
			}
		}
	}
}
