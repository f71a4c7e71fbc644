/*
 * Drives a circular match clock: a radial fill and a rotating handle show progress, and two text
 * fields show minutes and seconds. UpdateState picks the sprites and fill origin for regular or
 * overtime phases. UpdatePlaytime and UpdateCountdown read that origin to offset the handle, so
 * the state should be set before the time updates that follow it. Reset returns the fill, handle
 * and text to their empty look.
 */
namespace ELVABEX.MVCS.View
{
	using System;
	using Model;
	using UnityEngine;
	using UnityEngine.UI;

	public class LivetickerClockWidget : ViewWidget
	{
		[SerializeField] private Image _imgBg;
		[SerializeField] private Image _imgFill;
		[SerializeField] private Image _imgHandle;

		[SerializeField] private Sprite _spFillEmpty;
		[SerializeField] private Sprite _spFillExtra;
		[SerializeField] private Sprite _spFillRegular;

		[SerializeField] private Text _txtMinutes;
		[SerializeField] private Text _txtSeconds;

		// Debug
		protected Text DbgState;

		protected override void Awake()
		{
			base.Awake();
			_txtMinutes.text = "--";
			_txtSeconds.text = "--";

			// In debug builds an unassigned DbgState is looked up on a child named DbgState, and
			// UpdateState writes the state name into it.
			if (Debug.isDebugBuild && DbgState == null)
			{
				DbgState = transform.FindChild("DbgState").GetComponent<Text>();
			}
		}

		public void UpdatePlaytime(TimeSpan ts, int injuryTime, float progress)
		{
			_imgFill.fillAmount = progress;
			// Handle angle is the origin offset minus a full turn times progress; with a top
			// origin and progress 0.25 it is -90 degrees.
			_imgHandle.transform.rotation = Quaternion.Euler(0f, 0f, ((_imgFill.fillOrigin == (int)Image.Origin360.Right) ? -90 : 0) - progress * 360);

			// Minutes
			_txtMinutes.color = ViewGlobals.ColorGreySemiLight;
			// Hours are folded into minutes, so 1 h 5 min shows as 65.
			_txtMinutes.text = Convert.ToString(ts.Hours * 60 + ts.Minutes);

			// Secondes
			_txtSeconds.color = ViewGlobals.ColorGreySemiLight;
			if (injuryTime == 0)
			{
				_txtSeconds.text = string.Format("{0:00}", ts.Seconds);
			}
			else
			{
				// Injury time in seconds replaces the seconds text, so 95 becomes +1:35.
				TimeSpan injuryTimeTs = new TimeSpan(0, 0, injuryTime);
				_txtSeconds.text = string.Format("+{0}:{1:00}", injuryTimeTs.Minutes, injuryTimeTs.Seconds);
			}
		}

		public void UpdateCountdown(TimeSpan ts, float progress)
		{
			_imgFill.fillAmount = progress;
			_imgHandle.transform.rotation = Quaternion.Euler(0f, 0f, ((_imgFill.fillOrigin == (int)Image.Origin360.Right) ? -90 : 0) - progress * 360);

			// Minutes
			_txtMinutes.color = ViewGlobals.ColorRed;
			_txtMinutes.text = Convert.ToString(ts.Hours * 60 + ts.Minutes);

			// Secondes
			_txtSeconds.color = ViewGlobals.ColorRed;
			_txtSeconds.text = string.Format("{0:00}", ts.Seconds);
		}

		public void UpdateState(LivetickerState state)
		{
			if (Debug.isDebugBuild)
			{
				DbgState.text = state.ToString();		
			}

			if (state == LivetickerState.EndRegular || state == LivetickerState.End)
			{
				return; // The clock has ended, so we don't want to change the color
			}

			if (state == LivetickerState.PreOvertime || state == LivetickerState.OvertimeFirstHalf
					|| state == LivetickerState.OvertimeSecondHalf || state == LivetickerState.Penalty)
			{
				// Overtime and penalty phases use the right-hand fill origin, which the time
				// updates offset by -90 degrees.
				_imgBg.sprite = _spFillRegular;
				_imgFill.sprite = _spFillExtra;
				_imgFill.fillOrigin = (int)Image.Origin360.Right;
			}
			else
			{
				_imgBg.sprite = _spFillEmpty;
				_imgFill.sprite = _spFillRegular;
				_imgFill.fillOrigin = (int)Image.Origin360.Top;
			}
		}

		public void Reset()
		{
			_txtMinutes.text = "--";
			_txtSeconds.text = "--";

			_imgFill.fillOrigin = (int)Image.Origin360.Top;
			_imgFill.sprite = _spFillRegular;
			_imgFill.fillAmount = 0;
			_imgHandle.transform.rotation = Quaternion.Euler(0f, 0f, 0f);
		}
	}
}
