/*
 * Drives the top HUD bar: it shows cash, premium stars or days left, and the career level, and
 * pulses each value with a DOTween scale and colour sequence when it changes. Button clicks either
 * toggle one of three callout bubbles, of which at most one is visible at a time, or are passed on
 * as signals. The listeners are added in Start and removed in OnDestroy. While a bubble is shown
 * the click-space object is active. The first UpdatePremium shows the premium days left and
 * schedules HidePanelPremium ten seconds later. HidePanelPremium switches the display to the star
 * count for good. ShowDefaultHud and ShowVisitorHud swap the bar between the player's own look and
 * a look for visiting another club.
 */
using System;
using DG.Tweening;
using strange.extensions.context.impl;
using UnityEngine;
using UnityEngine.UI;
using ELVABEX.MVCS.Model;
using ELVABEX.MVCS.Controller;
using ELVABEX.Tools;
using UnityEngine.EventSystems;
using UnityEngine.Serialization;

namespace ELVABEX.MVCS
{
namespace View
{
	public class MainHud : Screen, IPointerDownHandler
	{
		#region define
		/// <summary>
		/// {0} is the level, {1} the current points and {2} the points needed for the next level.
		/// The max-level variant leaves out the target, so level 5 with 1200 of 2000 points reads
		/// "LVL 5 (1200 / 2000)" before NumToString formatting.
		/// </summary>
		private const string LevelFormatStringDefault = "LVL {0} ({1} / {2})";
		private const string LevelFormatStringMaxLevel = "LVL {0} ({1})";
		#endregion

		#region signals
		/// <summary>
		/// Escape in Update dispatches BackSignal. A pointer press on this component dispatches
		/// OutsideClickSignal. The other three signals come from the card deck, home and main menu
		/// buttons.
		/// </summary>
		public strange.extensions.signal.impl.Signal BackSignal = new strange.extensions.signal.impl.Signal();
		public strange.extensions.signal.impl.Signal CardDeckClickSignal = new strange.extensions.signal.impl.Signal();
		public strange.extensions.signal.impl.Signal HomeClickSignal = new strange.extensions.signal.impl.Signal();
		public strange.extensions.signal.impl.Signal MainMenuClickSignal = new strange.extensions.signal.impl.Signal();
		public strange.extensions.signal.impl.Signal OutsideClickSignal = new strange.extensions.signal.impl.Signal();
		#endregion

		#region editor
		[SerializeField]
		protected NotificationBubble _boosterDecksBubble = default(NotificationBubble);
		[SerializeField]
		protected Button _btnCardDeck = default(Button);
		[SerializeField]
		protected Button _btnCash = default(Button);
		[SerializeField]
		protected Button _btnEvents = default(Button);
		[FormerlySerializedAs("BtnHome")] [SerializeField]
		protected Button _btnHome = default(Button);
		[SerializeField]
		protected Button _btnLevel = default(Button);
		[SerializeField]
		protected Button _btnMain = default(Button);
		[SerializeField]
		protected Button _btnPremium = default(Button);
		[SerializeField]
		protected NotificationBubble _eventsNotificationBubble = default(NotificationBubble);
		[SerializeField]
		protected GameObject _goClickspace = default(GameObject);
		[FormerlySerializedAs("ImgIcon")] [SerializeField]
		protected Image _imgIcon = default(Image);
		[FormerlySerializedAs("ImgLevelBar")] [SerializeField]
		protected Image _imgLevelBar = default(Image);
		[FormerlySerializedAs("ImgLevelBarBg")] [SerializeField]
		protected Image _imgLevelBarBg = default(Image);
		[SerializeField]
		protected Image _imgPremiumIcon = default(Image);
		[FormerlySerializedAs("ImgProgress")] [SerializeField]
		protected Image _imgProgress = default(Image);
		[SerializeField]
		protected CanvasGroup _pnlCalloutCash = default(CanvasGroup);
		[SerializeField]
		protected CanvasGroup _pnlCalloutLevel = default(CanvasGroup);
		[SerializeField]
		protected CanvasGroup _pnlCalloutPremium = default(CanvasGroup);
		[SerializeField]
		protected CanvasGroup _pnlExternalPlayerInfo = default(CanvasGroup);
		[SerializeField]
		protected CanvasGroup _pnlPlayerStats = default(CanvasGroup);
		[FormerlySerializedAs("TxtBubbleCash")] [SerializeField]
		protected Text _txtBubbleCash = default(Text);
		[FormerlySerializedAs("TxtBubbleCurrency")] [SerializeField]
		protected Text _txtBubbleCurrency = default(Text);
		[FormerlySerializedAs("TxtBubbleDays")] [SerializeField]
		protected Text _txtBubbleDays = default(Text);
		[FormerlySerializedAs("TxtBubbleLevel")] [SerializeField]
		protected Text _txtBubbleLevel = default(Text);
		[FormerlySerializedAs("TxtBubbleStars")] [SerializeField]
		protected Text _txtBubbleStars = default(Text);
		[FormerlySerializedAs("TxtButtonCurrency")] [SerializeField]
		protected Text _txtButtonCurrency = default(Text);
		[FormerlySerializedAs("TxtCash")] [SerializeField]
		protected Text _txtCash = default(Text);
		[FormerlySerializedAs("TxtExternalClubName")] [SerializeField]
		protected Text _txtExternalClubName = default(Text);
		[FormerlySerializedAs("TxtExternalManagerName")] [SerializeField]
		protected Text _txtExternalManagerName = default(Text);
		[FormerlySerializedAs("TxtLevel")] [SerializeField]
		protected Text _txtLevel = default(Text);
		[SerializeField]
		protected Text _txtPremium = default(Text);
		#endregion

		#region properties
		[Inject]
		public ELVABEX.MVCS.Controller.IAssetManager AssetManager { get; set; }

		[Inject]
		public ELVABEX.MVCS.Model.GameTime GameTime { get; set; }

		[Inject]
		public ELVABEX.MVCS.Model.GameLoca Loca { get; set; }
		[Inject]
		public ELVABEX.MVCS.Model.GameConversion Conversion { get; set;}

		public NotificationBubble BoosterDecksBubble { get { return _boosterDecksBubble; } }		
		public Button BtnEvents { get { return _btnEvents; } }
		public NotificationBubble EventsNotificationBubble { get { return _eventsNotificationBubble; } }
		public GameObject GoClickspace { get { return _goClickspace; } }
		#endregion

		#region private fields
		/// <summary>
		/// Stays false until HidePanelPremium runs. It decides whether UpdatePremium writes the
		/// days left or the star count into the premium text.
		/// </summary>
		private bool _showedPremiumDaysLeft;
		/// <summary>
		/// Cached so that HidePanelPremium, which Invoke calls with no arguments, can still write
		/// the latest star count.
		/// </summary>
		private int _starsAmount;
		#endregion

		#region event handlers
		/// <summary>
		/// Any press that reaches this component closes every callout before the signal goes out.
		/// </summary>
		public void OnPointerDown(PointerEventData eventData)
		{
			HideBubbles();
			OutsideClickSignal.Dispatch();
		}
		/// <summary>
		/// These are the same method groups that OnDestroy removes, so the two lists must be kept
		/// in step.
		/// </summary>
		protected override void Start()
		{
			base.Start();

			_btnCash		.onClick.AddListener(OnCashMenuClick);
			_btnCardDeck	.onClick.AddListener(OnCardDeckClick);
			_btnHome		.onClick.AddListener(OnHomeClick);
			_btnMain		.onClick.AddListener(OnMainMenuClick);
			_btnLevel		.onClick.AddListener(OnLevelMenuClick);
			_btnPremium		.onClick.AddListener(OnPremiumMenuClick);
		}
		protected override void OnDestroy()
		{
			_btnCash		.onClick.RemoveListener(OnCashMenuClick);
			_btnCardDeck	.onClick.RemoveListener(OnCardDeckClick);
			_btnHome		.onClick.RemoveListener(OnHomeClick);
			_btnMain		.onClick.RemoveListener(OnMainMenuClick);
			_btnLevel		.onClick.RemoveListener(OnLevelMenuClick);
			_btnPremium		.onClick.RemoveListener(OnPremiumMenuClick);

			base.OnDestroy();
		}
		/// <summary>
		/// dif is the fractional number of days from GameTime.GetTime(true) to premiumUntilDate,
		/// and it is negative once premium has expired. Invoke looks HidePanelPremium up by its
		/// name string, so renaming that method stops it from ever being called. Each call made
		/// before the flag is set schedules one more Invoke.
		/// </summary>
		private void UpdatePremium(int stars, DateTime premiumUntilDate)
		{
			_starsAmount = stars;

			var dif = (float) (premiumUntilDate - GameTime.GetTime(true)).TotalDays;

			if (_showedPremiumDaysLeft == false)
			{
				// Days left are rounded with Mathf.RoundToInt: dif 2.6 shows "3", and anything
				// below 1, including an expired date, shows "0".
				_txtPremium.text = dif >= 1 ? Mathf.RoundToInt(dif).ToString() : "0";
				Invoke("HidePanelPremium", 10);
			}
			else
			{
				_txtPremium.text = StringUtils.FormatGameCurrency(_starsAmount);
			}
			
			_txtBubbleStars.text = Conversion.NumToString(_starsAmount,0);

			// The first two branches write the same text, so a value above -7 shows the rounded
			// day count, for example -3.2 gives "-3" followed by the days label. Only at seven or
			// more days past expiry does the bubble switch to the no-premium text.
			if (dif >= 1) {
				_txtBubbleDays.text = string.Format("{0} {1}", Mathf.RoundToInt(dif), Loca.GetText("label_days"));
			} else if (dif < 1 && dif > -7) {
				_txtBubbleDays.text = string.Format("{0} {1}", Mathf.RoundToInt(dif), Loca.GetText("label_days"));
			} else if (dif <= -7) {
				_txtBubbleDays.text = Loca.GetText("label_nopremium");
			}

			// The text flashes to white and grows to 1.3 times its size over 0.5 s, then eases
			// back to premium yellow and normal size over 1 s. The OutQuad ease is set on the
			// whole sequence.
			Sequence premiumSequence = DOTween.Sequence();
			premiumSequence.Append(_txtPremium.DOColor(ViewGlobals.ColorWhite, 0.5f).Join(_txtPremium.rectTransform.DOScale(new Vector3(1.3f, 1.3f), 0.5f)))
				.Append(_txtPremium.DOColor(ViewGlobals.ColorPremiumYellow, 1).Join(_txtPremium.rectTransform.DOScale(new Vector3(1f, 1f), 1))).SetEase(Ease.OutQuad);
		}
		/// <summary>
		/// Besides the text, the icon becomes the star sprite at native size in premium yellow.
		/// Setting the flag makes every later UpdatePremium show stars straight away.
		/// </summary>
		protected void HidePanelPremium()
		{
			_txtPremium.text = StringUtils.FormatGameCurrency(_starsAmount);

			_imgPremiumIcon.sprite = AssetManager.GetSprite("hud_icon_stars_xs");
			_imgPremiumIcon.SetNativeSize();
			_imgPremiumIcon.color = ViewGlobals.ColorPremiumYellow;

			_showedPremiumDaysLeft = true;
		}
		/// <summary>
		/// The pulse returns to the colour the level text had before this call, which is captured
		/// into levelMeterColor.
		/// </summary>
		public void UpdateCareerLevel(int level, int maxLevel, int pointsCurrent, int pointsForNextLevel, float levelProgress)
		{
			_txtLevel.text = level.ToString();
			var levelMeterColor = _txtLevel.color;
			
			Sequence lvlSequence = DOTween.Sequence();
			lvlSequence.Append(_txtLevel.DOColor(ViewGlobals.ColorWhite, 0.5f).Join(_txtLevel.rectTransform.DOScale(new Vector3(1.3f, 1.3f), 0.5f)))
				.Append(_txtLevel.DOColor(levelMeterColor, 1).Join(_txtLevel.rectTransform.DOScale(new Vector3(1f, 1f), 1))).SetEase(Ease.OutQuad);
			
			// Below the cap, the background bar is sized to the width of the bubble text, and the
			// fill bar is sized to the clamped progress times that width. For example, 0.25 of a
			// 200-unit background gives 50, and a progress of 1.4 is treated as 1.
			if (level < maxLevel)
			{
				_txtBubbleLevel.text = string.Format(LevelFormatStringDefault, level, Conversion.NumToString(pointsCurrent,0), Conversion.NumToString(pointsForNextLevel,0));
				levelProgress = Mathf.Clamp(levelProgress, 0f, 1f);
				// This must run before the next line, which reads the background's new rect width.
				// It also has to follow the text assignment so that preferredWidth measures the
				// new string.
				_imgLevelBarBg.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, _txtBubbleLevel.preferredWidth);
				_imgLevelBar.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, levelProgress * _imgLevelBarBg.rectTransform.rect.width);
			}
			else
			{
				// At the cap, both bars are turned off and only the level and current points are
				// shown.
				_txtBubbleLevel.text = string.Format(LevelFormatStringMaxLevel, level, Conversion.NumToString(pointsCurrent,0));
				_imgLevelBar.enabled = false;
				_imgLevelBarBg.enabled = false;
			}
		}
		/// <summary>
		/// The cash pulse settles on white when money is zero or more and on red when it is
		/// negative. The bubble copies the cash text's colour as it stands when this line runs.
		/// </summary>
		private void UpdateIngameCurrency(int money)
		{
			_txtCash.text = StringUtils.FormatGameCurrency(money);

			Sequence moneySequence = DOTween.Sequence();
			moneySequence.Append(_txtCash.DOColor(ViewGlobals.ColorWhite, 0.5f).Join(_txtCash.rectTransform.DOScale(new Vector3(1.25f, 1.25f), 0.5f)))
				.Append(_txtCash.DOColor(money >= 0 ? ViewGlobals.ColorWhite : ViewGlobals.ColorRed, 1).Join(_txtCash.rectTransform.DOScale(new Vector3(1f, 1f), 1))).SetEase(Ease.OutQuad);

			_txtBubbleCash.text = Conversion.NumToString(money,0);
			_txtBubbleCash.color = _txtCash.color;
			
			// The same symbol is written to both the bubble and the button, so the two always
			// match.
			string currencySymbol = Conversion.SelectedCurrencySymbol;
			_txtBubbleCurrency.text = currencySymbol;
			_txtButtonCurrency.text = currencySymbol;
		}
		/// <summary>
		/// Cash is updated first and premium second. Each starts its own tween sequence.
		/// </summary>
		public void UpdateResources(int money, int stars, DateTime premiumUntil)
		{
			UpdateIngameCurrency(money);
			UpdatePremium(stars, premiumUntil);
		}
		private void OnCardDeckClick()
		{
			HideBubbles();
			CardDeckClickSignal.Dispatch();
		}
		public void OnHomeClick()
		{
			HomeClickSignal.Dispatch();
		}
		public void OnMainMenuClick()
		{
			HideBubbles();
			MainMenuClickSignal.Dispatch();
		}
		public void OnLevelMenuClick()
		{
			HandleBubbleMenuClick(_pnlCalloutLevel);
		}
		public void OnCashMenuClick()
		{
			HandleBubbleMenuClick(_pnlCalloutCash);
		} 
		public void OnPremiumMenuClick()
		{
			HandleBubbleMenuClick(_pnlCalloutPremium);
		}
		/// <summary>
		/// Only the clicked panel's alpha is tested. Clicking a different button while a bubble is
		/// open therefore switches straight to the new one, and clicking the same button again
		/// closes everything.
		/// </summary>
		private void HandleBubbleMenuClick(CanvasGroup panel)
		{
			if (panel.alpha <= 0)
				ShowBubble(panel);
			else
				HideBubbles();		
		}
		/// <summary>
		/// Exactly the passed panel gets alpha 1 and the other two get 0. Only alpha changes; the
		/// interactable and raycast settings are left as they are.
		/// </summary>
		private void ShowBubble(CanvasGroup panel)
		{
			_goClickspace.SetActive(true);

			_pnlCalloutCash.alpha = panel == _pnlCalloutCash ? 1 : 0;
			_pnlCalloutLevel.alpha = panel == _pnlCalloutLevel ? 1 : 0;
			_pnlCalloutPremium.alpha = panel == _pnlCalloutPremium ? 1 : 0;
		}
		public void HideBubbles()
		{
			_goClickspace.SetActive(false);

			_pnlCalloutCash.alpha = 0;
			_pnlCalloutLevel.alpha = 0;
			_pnlCalloutPremium.alpha = 0;
		}
		public void ShowMenuButton()
		{
			_imgIcon.sprite = AssetManager.GetSprite("hud_btn_menu");
		}
		public void ShowBackButton()
		{
			_imgIcon.sprite = AssetManager.GetSprite("hud_btn_back");
		}
		/// <summary>
		/// Restores the player's own look: the home button and the external info are hidden, and
		/// the stats are visible and interactable.
		/// </summary>
		public void ShowDefaultHud()
		{
			_btnHome.gameObject.SetActive(false);
			_pnlExternalPlayerInfo.alpha = 0;
			GetComponent<Image>().color = ViewGlobals.ColorWhite;
			_imgProgress.color = ViewGlobals.ColorGreen;
			_pnlPlayerStats.alpha = 1;
			_pnlPlayerStats.interactable = true;
			_btnEvents.gameObject.SetActive(true);
		}
		/// <summary>
		/// Clears the external names and makes the stats non-interactable. SetExternalManagerName
		/// then uses that non-interactable state as the sign of visitor mode.
		/// </summary>
		public void ShowVisitorHud()
		{
			HideBubbles();
			
			_btnHome.gameObject.SetActive(true);

			_txtExternalClubName.text = string.Empty;
			_txtExternalManagerName.text = string.Empty;

			GetComponent<Image>().color = ViewGlobals.HudBlue;
			_imgProgress.color = ViewGlobals.HudBlueLight;
			_pnlPlayerStats.alpha = 0;
			_pnlPlayerStats.interactable = false;
			_btnEvents.gameObject.SetActive(false);
		}
		/// <summary>
		/// The club must not be null, because its Name is read directly.
		/// </summary>
		public void SetExternalClubName(ClubEntity club)
		{
			_txtExternalClubName.text = club.Name;
		}
		/// <summary>
		/// The name is always written, but the external panel is revealed only while the stats are
		/// non-interactable, which is after ShowVisitorHud.
		/// </summary>
		public void SetExternalManagerName(string accountName)
		{
			_txtExternalManagerName.text = accountName;

			if (_pnlPlayerStats.interactable == false)
				_pnlExternalPlayerInfo.alpha = 1;
		}
		#endregion

		#region public methods
		/// <summary>
		/// Unity's Image clamps fillAmount to the range 0 to 1, so values outside it fill the bar
		/// fully or not at all.
		/// </summary>
		public void SetDownloadProgress(float progress)
		{
			_imgProgress.fillAmount = progress;
		}
		#endregion

		#region private methods
		/// <summary>
		/// Unity reports the Android back button as Escape. The bubbles are closed before
		/// BackSignal is dispatched.
		/// </summary>
		protected void Update()
		{
			if (Input.GetKeyDown(KeyCode.Escape))
			{
				HideBubbles();

				BackSignal.Dispatch();
			}
		}
		#endregion
	}

} // namespace View
} // namespace ELVABEX.MVCS
