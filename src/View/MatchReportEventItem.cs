/*
 * Shows one key match event as a row. The event icon and the player name go into either the home
 * or the away column, and the other column is hidden. The minute is written as a rounded number
 * followed by a dot.
 */
using ELVABEX.MVCS.Controller;
using ELVABEX.MVCS.Model;
using System;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace ELVABEX.MVCS.View
{
	public class MatchReportEventItem : AbstractView
	{
	        [FormerlySerializedAs("ImgActionAway")] [SerializeField] private Image _imgActionAway;
	        [FormerlySerializedAs("ImgActionHome")] [SerializeField] private Image _imgActionHome;
	        [FormerlySerializedAs("TxtActorAway")] [SerializeField] private Text _txtActorAway;
	        [FormerlySerializedAs("TxtActorHome"), SerializeField] private Text _txtActorHome;
	        [FormerlySerializedAs("TxtMinute"), SerializeField] private Text _txtMinute;

	        [Inject]
        public IAssetManager AssetManager { get; set; }

        internal void SetData(KeyEventEntity keyEvent)
        {
            // Only Side 1 counts as home. Every other value, including 0 or 2, falls through to
            // the away branch.
            if (keyEvent.Side == 1)
            {
                _imgActionHome.enabled = true;
                _imgActionHome.sprite = AssetManager.GetSprite(keyEvent.EventIconName);
                // Resizes the image to the loaded sprite's pixel size, so icons of different sizes
                // keep their own proportions.
                _imgActionHome.SetNativeSize();
                _txtActorHome.enabled = true;
                _txtActorHome.text = keyEvent.PlayerName;

                _imgActionAway.enabled = false;
                _txtActorAway.enabled = false;
            }
            else
            {
                _imgActionAway.enabled = true;
                _imgActionAway.sprite = AssetManager.GetSprite(keyEvent.EventIconName);
                _imgActionAway.SetNativeSize();
                _txtActorAway.enabled = true;
                _txtActorAway.text = keyEvent.PlayerName;

                _imgActionHome.enabled = false;
                _txtActorHome.enabled = false;
            }
            // Math.Round rounds half to even, so 44.6 shows "45." and 44.5 shows "44.".
            _txtMinute.text = Math.Round(keyEvent.Playtime) + ".";
        }
	}
}
