/*
 * Counts down seconds in Update and shows them through GameConversion, using a days format once
 * more than 86400 seconds remain.
 */
using UnityEngine;
using UnityEngine.UI;
using ELVABEX.MVCS.Model;
using ELVABEX.Tools;
using ELVABEX.MVCS.Controller;
using strange.extensions.signal.impl;
using ArabicSupport;
using Ease = DG.Tweening.Ease;
using DG.Tweening;

namespace ELVABEX.MVCS.View.Elements {
	public class CountdownWidget : ViewWidget {
		[Inject]
		public GameConversion Conversion { get; set; }

		public Signal OnComplete = new Signal();

		float _remainingTime = 0;
		[SerializeField] Text _txtTime = null;

		/// <summary>
		/// StartTimer(0) only draws the label and never fires OnComplete.
		/// </summary>
		public void StartTimer( int timeInSeconds ) {
			_remainingTime = timeInSeconds;
			UpdateTimerLabel();
		}

		// Update is called once per frame
		protected void Update() {
			if(_remainingTime > 0) {
				_remainingTime = Mathf.Max( 0, _remainingTime - Time.deltaTime );
				UpdateTimerLabel();
				// Fires once the truncated time reaches 0, meaning less than one second is left
				// (for example at 0.7 s); zeroing the time stops further updates.
				if((int)_remainingTime==0) {
					_remainingTime = 0;
					OnComplete.Dispatch();
				}
			}
		}

		void UpdateTimerLabel() {
			 if((_remainingTime / 86400f) > 1f) {
				_txtTime.text = Conversion.StampToDaysHoursMinutesSeconds( Mathf.Max( 0, (int)_remainingTime ) );
			} else {
				_txtTime.text = Conversion.StampToHourMinutesSeconds( Mathf.Max( 0, (int)_remainingTime ) );
			}		
		}
	}
}
