/*
 * Shows a premium shop offer event: a title, a package sprite looked up by the event's name, and a
 * countdown to the "end" timestamp in Loca. The shop button raises OnAction with the event's GoTo
 * and Param and is shown only while Passed is 0.
 */
using ELVABEX.MVCS.Controller;
using ELVABEX.MVCS.Model;
using ELVABEX.MVCS.View.Elements;
using strange.extensions.signal.impl;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace ELVABEX.MVCS.View.Events
{
	public class UserEventPremiumOffer : ViewWidget
	{
		#region Injecteds

		[Inject] public IAssetManager AssetManager { get; set; }

		[Inject] public GameLoca Loca { get; set; }

		[Inject] public GameTime Time { get; set; }

		#endregion Injecteds

		#region Fields

		[SerializeField] private Button _btnGotoShop;

		[SerializeField] private CountdownWidget _countDownWidget;
		[SerializeField] private Image _imgPackage;

		[SerializeField] private Text _txtName;

		private ClubUserEventEntity _userEvent;
		public Signal<string, uint> OnAction = new Signal<string, uint>();

		#endregion Fields

		#region Callbacks

		protected override void Start()
		{
			base.Start();

			_btnGotoShop.onClick.AddListener(OnActionClicked);
		}

		protected override void OnDestroy()
		{
			_btnGotoShop.onClick.RemoveListener(OnActionClicked);

			base.OnDestroy();
		}

		#endregion Callbacks

		#region Methods

		public void SetData(ClubUserEventEntity userEvent)
		{
			_userEvent = userEvent;

			_txtName.text = Loca.GetText("label_shop_premium_caps");
			_imgPackage.sprite = AssetManager.GetSprite(userEvent.Data.Name);
			_imgPackage.SetNativeSize();
			// "end" is a Unix timestamp, and the seconds left are end minus GameTime's current
			// time, truncated to int. An end 90.5 seconds ahead starts the timer at 90, and a past
			// end passes a negative value unchanged.
			DateTime endDate = GameConversion.UnixTimestampToDateTime(Convert.ToUInt32(_userEvent.Loca["end"]));
			int seconds = (int)endDate.Subtract(Time.GetTime()).TotalSeconds;
			_countDownWidget.StartTimer(seconds);

			// The button label key is "label_" plus GoToLabel.
			_btnGotoShop.GetComponentInChildren<Text>().text = Loca.GetText("label_" + _userEvent.Data.GoToLabel);

			_btnGotoShop.gameObject.SetActive(_userEvent.Passed == 0);
		}

		#endregion Methods

		#region Actions

		private void OnActionClicked()
		{
			OnAction.Dispatch(_userEvent.Data.GoTo, _userEvent.Param);
		}

		#endregion Actions
	}
}
