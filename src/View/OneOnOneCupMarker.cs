/*
 * Draws one round marker of a one-on-one cup. SetStatus shows exactly one of red X, checkmark,
 * number or lock and sets the background for lost, won or other rounds. SetActive toggles the
 * outline.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ELVABEX.MVCS.View
{
	public class OneOnOneCupMarker : ViewWidget
	{
		[SerializeField]
		Text _txtNumber;

		[SerializeField]
		Image _imgCheckmark, _imgBg, _imgRedX, _imgOutline, _imgLock;

		/// <summary>
		/// Channel values on a 0–255 scale divided by 255; alpha defaults to 1.
		/// </summary>
		static readonly Color _colorMatchLost = new Color(233.0f / 255.0f, 61.0f / 255.0f, 61.0f / 255.0f);
		static readonly Color _colorMatchWon = new Color(161.0f / 255.0f, 172.0f / 255.0f, 76.0f / 255.0f);
		static readonly Color _colorOtherMatch = new Color(69.0f / 255.0f, 69.0f / 255.0f, 69.0f / 255.0f);

		/// <summary>
		/// number is shown only for ActMatch; a status with no case leaves the marker unchanged.
		/// </summary>
		public void SetStatus(MarkerStatus status, string number = "")
		{
			switch (status)
			{
				case MarkerStatus.OldMatchLost:
					_txtNumber.enabled = false;
					_imgCheckmark.enabled = false;
					_imgRedX.enabled = true;
					_imgLock.enabled = false;
					_imgBg.color = _colorMatchLost;
					break;

				case MarkerStatus.OldMatchWon:
					_txtNumber.enabled = false;
					_imgCheckmark.enabled = true;
					_imgRedX.enabled = false;
					_imgLock.enabled = false;
					_imgBg.color = _colorMatchWon;
					break;

				// Current and future rounds share the neutral background.
				case MarkerStatus.ActMatch:
					_txtNumber.enabled = true;
					_txtNumber.text = number;
					_imgCheckmark.enabled = false;
					_imgRedX.enabled = false;
					_imgLock.enabled = false;
					_imgBg.color = _colorOtherMatch;
					break;

				case MarkerStatus.FutureMatch:
					_txtNumber.enabled = false;
					_imgCheckmark.enabled = false;
					_imgRedX.enabled = false;
					_imgLock.enabled = true;
					_imgBg.color = _colorOtherMatch;
					break;
			}
		}

		public void SetActive(bool active)
		{
			if (active)
			{
				_imgOutline.enabled = true;
			}
			else
			{
				_imgOutline.enabled = false;
			}
		}
	}
}
