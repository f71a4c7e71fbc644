/*
 * Shows one reward row: a title, an amount text and an optional icon whose Image is disabled when
 * no sprite is passed.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace ELVABEX.MVCS.View.Events
{
	public class UserEventMatchReward : ViewWidget
	{
		[SerializeField] private Image _imgIcon;
		[SerializeField] private Text _txtAmount;
		[SerializeField] private Text _txtTitle;

		public void SetData(string title, string amount, Sprite icon = null)
		{
			_txtTitle.text = title;
			_txtAmount.text = amount;
			_imgIcon.enabled = icon != null;
			_imgIcon.sprite = icon;
		}
	}
}
