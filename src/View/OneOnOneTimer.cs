/*
 * Shows a once-per-second countdown for a 1on1 match in two phases: time left until the lineup
 * deadline, then time left until kickoff. StartTimer turns a kickoff stamp and deadline span into
 * local deadlines and starts the coroutine; TimerCoroutine compares them with GameTime and hands
 * the remaining seconds to WriteNewTime. The coroutine ends by itself once kickoff is reached, or
 * StopTimer ends it early.
 */
using System.Collections;
using ELVABEX.MVCS.Model;
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.UI;

namespace ELVABEX.MVCS.View
{
	public class OneOnOneTimer : ViewWidget
	{
		[Inject]
		public GameLoca GameLoca { get; set; }
		[Inject] 
		public GameTime Gametime { get; set; }
		[SerializeField] 
		private Text _txtTimer;

        private IEnumerator _coRoutineHandler;
        private System.DateTime _formationDeadline;
        private System.DateTime _kickoffStamp;

        /// <summary>
        /// Set on every tick, so it is only true after the coroutine has passed kickoff.
        /// </summary>
        public bool IsKickoffTimeReached = false;

        /// <summary>
        /// Dispatched on every tick of the second phase, not only once.
        /// </summary>
        public Signal FormationDeadlineReached = new Signal();
        
        /// <summary>
        /// Shows only the Minutes and Seconds parts of the span, so 3725 seconds is written as
        /// 02:05; a non-positive count always shows the preparing label with 00:00.
        /// </summary>
        private void WriteNewTime(int totalSeconds, bool isFormationTimer = true)
        {
            if (totalSeconds > 0)
            {
                if (isFormationTimer)
                {
                    System.TimeSpan timeSpan = new System.TimeSpan(0, 0, 0, totalSeconds);
                    _txtTimer.text = GameLoca.GetText("label_lineup_countdown");
                    _txtTimer.text += ": " + string.Format("{0:00}:{1:00}", timeSpan.Minutes, timeSpan.Seconds);
                }
                else
                {
                    System.TimeSpan timeSpan = new System.TimeSpan(0, 0, 0, totalSeconds);
                    _txtTimer.text = GameLoca.GetText("label_1on1_preparing");
                    _txtTimer.text += " " + string.Format("{0:00}:{1:00}", timeSpan.Minutes, timeSpan.Seconds);
                }
            }
            else
            {
                _txtTimer.text = GameLoca.GetText("label_1on1_preparing");
                _txtTimer.text += " " + string.Format("{0:00}:{1:00}", 0, 0);
            }
        }

		/// <summary>
		/// Example: kickoff 90 s away with a 60 s span shows the lineup countdown from 00:30, then
		/// the preparing text from 01:00, then 00:00 with IsKickoffTimeReached true, and stops.
		/// </summary>
		private IEnumerator TimerCoroutine()
		{
			while (true)
			{
				var actTime = Gametime.GetTime(true);
				System.TimeSpan timeSpanDeadline = _formationDeadline.Subtract(actTime);
				System.TimeSpan timeSpanKickoff = _kickoffStamp.Subtract(actTime);
                int secDeadline = (int)timeSpanDeadline.TotalSeconds;
                int secKickoff = (int)timeSpanKickoff.TotalSeconds;

                //Wenn man in der Anzeige leicht vorgeht, kann zwischen formationDeadLine und Kickoff eine paar Sekunden weiter runtergezählt werden
                if (secDeadline <= 0 && secKickoff > 0)
                {
                    WriteNewTime(secKickoff, false);
                    IsKickoffTimeReached = false;
                    FormationDeadlineReached.Dispatch();
                }
                else if (secDeadline <= 0 && secKickoff <= 0) 
				{
					WriteNewTime(0);
                    IsKickoffTimeReached = true;
                    yield break;
                }
				else
				{
					WriteNewTime(secDeadline);
                    IsKickoffTimeReached = false;
                }

				yield return new WaitForSeconds(1f);
			}
		}

        /// <summary>
        /// The deadline is the kickoff moved by GameTime.GetUtcOffset() seconds, minus
        /// deadlineSpan; both stamps get the same offset so they are comparable with GetTime(true).
        /// </summary>
        public void StartTimer(System.DateTime kickoffStamp, System.TimeSpan deadlineSpan)
        {
            _formationDeadline = kickoffStamp.AddSeconds(ELVABEX.MVCS.Model.GameTime.GetUtcOffset()).Subtract(deadlineSpan);
            _kickoffStamp = kickoffStamp.AddSeconds(ELVABEX.MVCS.Model.GameTime.GetUtcOffset());
            _coRoutineHandler = TimerCoroutine();
            StartCoroutine(_coRoutineHandler);
        }

        public void StopTimer()
        {
            if (_coRoutineHandler != null)
            {
                // Stops every coroutine on this component, not just the one stored in
                // _coRoutineHandler.
                StopAllCoroutines();
                _coRoutineHandler = null;
            }
        }
    }
}
