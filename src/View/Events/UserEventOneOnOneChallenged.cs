/*
 * Shows an incoming one-on-one challenge from the event's Loca dictionary: the challenger club on
 * the home side, the user's club on the away side, the winning-points range and four option
 * toggles. If the challenge is already paid, only accept and deny are offered. Otherwise stars and
 * match-point payment panels appear, with their buttons enabled by the club's current resources,
 * and the widget and button-panel heights change to fit. Every button raises OnDecision with the
 * event Param, a decision string and a payment type, then raises OnView. The mediator forwards
 * each decision to ProcessOneOnOneRequestSignal and, while the view is active, rechecks the
 * payment buttons when club resources change.
 */
using FluorineFx;
using ELVABEX.MVCS.Controller;
using ELVABEX.MVCS.Model;
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace ELVABEX.MVCS.View.Events
{
	public class UserEventOneOnOneChallenged : ViewWidget
	{
		#region Injecteds

		[Inject] public IAssetManager AssetManager { get; set; }

		[Inject] public IDataStorage DataStorage { get; set; }

		[Inject] public GameLoca Loca { get; set; }

		#endregion Injecteds

		#region Fields

		[SerializeField] private Button _btnAccept;
		[SerializeField] private Button _btnDeny;
		[SerializeField] private Button _btnPayMatchPoints;
		[SerializeField] private Button _btnPayStars;

		[SerializeField] private ClubAvatar _clubAvatarAway;
		[SerializeField] private ClubAvatar _clubAvatarHome;

		[SerializeField] private RectTransform _pnlAccept;
		[SerializeField] private RectTransform _pnlButtons;
		[SerializeField] private RectTransform _pnlMatchPointsPayment;
		[SerializeField] private RectTransform _pnlStarsPayment;

		[SerializeField] private Toggle _tglCupMatch;
		[SerializeField] private Toggle _tglExtension;
		[SerializeField] private Toggle _tglHandicap;
		[SerializeField] private Toggle _tglPenalty;

		[SerializeField] private Text _txtAvailableMatchPoints;
		[SerializeField] private Text _txtClubNameAway;
		[SerializeField] private Text _txtClubNameHome;
		[SerializeField] private Text _txtClubStrengthAway;
		[SerializeField] private Text _txtClubStrengthHome;
		[SerializeField] private Text _txtMatchPointsPrice;
		[SerializeField] private Text _txtPoints;
		[SerializeField] private Text _txtPrepaid;
		[SerializeField] private Text _txtStarsPrice;

		/// <summary>
		/// Set by SetData. UpdateWithResources returns early while this is null, and every button
		/// handler reads Param from it.
		/// </summary>
		private ClubUserEventEntity _userEvent;
		public Signal<uint, string, string> OnDecision = new Signal<uint, string, string>();
		/// <summary>
		/// Declared with new, so it hides the inherited member; code that holds this widget as its
		/// base type reaches the base OnView, not this signal.
		/// </summary>
		public new Signal OnView = new Signal();

		#endregion Fields

		#region Callbacks

		protected override void Start()
		{
			base.Start();

			_btnAccept.onClick.AddListener(OnAcceptClicked);
			_btnDeny.onClick.AddListener(OnDenyClicked);
			_btnPayMatchPoints.onClick.AddListener(OnPayWithMatchPoints);
			_btnPayStars.onClick.AddListener(OnPayWithStars);
		}

		protected override void OnDestroy()
		{
			_btnAccept.onClick.RemoveListener(OnAcceptClicked);
			_btnDeny.onClick.RemoveListener(OnDenyClicked);
			_btnPayMatchPoints.onClick.RemoveListener(OnPayWithMatchPoints);
			_btnPayStars.onClick.RemoveListener(OnPayWithStars);

			base.OnDestroy();
		}

		#endregion Callbacks

		#region Methods

		public void SetData(ClubUserEventEntity userEvent, bool isHistory)
		{
			_userEvent = userEvent;

			// Loca must hold "clubChallenger" and "club" as ASObjects, each with club_name,
			// strength11, club_db, club_id and a v_data_avatar object; the casts here require
			// those types.
			var clubChallenger = (ASObject)_userEvent.Loca["clubChallenger"];
			_txtClubNameHome.text = Convert.ToString(clubChallenger["club_name"]);
			// The strength text is the "label_base_short" text, a space, then the strength11
			// value.
			_txtClubStrengthHome.text = Loca.GetText("label_base_short") + " " + Convert.ToString(clubChallenger["strength11"]);
			var challengerAvatarData = (ASObject)clubChallenger["v_data_avatar"];
			// standard_logo_active equal to 1 sets IsActive; any other value leaves it false.
			var challengerAvatarVo = new StandardAvatarVo
			                         	{
			                         		Type = Convert.ToInt32(challengerAvatarData["v_logo_type_id"]),
			                         		Color1 = Convert.ToInt32(challengerAvatarData["v_logo_color1"]),
			                         		Color2 = Convert.ToInt32(challengerAvatarData["v_logo_color2"]),
			                         		IsActive = Convert.ToInt32(challengerAvatarData["standard_logo_active"]) == 1
			                         	};
			// club_db and club_id are combined into a single "club" id that the avatar widget
			// receives as ClubId.
			string challengerClubId = Entity.CombineId("club",
			                                    Convert.ToString(clubChallenger["club_db"]),
			                                    Convert.ToUInt32(clubChallenger["club_id"]));
			_clubAvatarHome.Show(new ViewParams(GetType())
			                     	{
			                     		{"ClubId", challengerClubId},
			                     		{"Avatar", challengerAvatarData["avatar"]},
			                     		{"AvatarVo", challengerAvatarVo}
			                     	});

			var clubUser = (ASObject)_userEvent.Loca["club"];
			_txtClubNameAway.text = Convert.ToString(clubUser["club_name"]);
			_txtClubStrengthAway.text = Loca.GetText("label_base_short") + " " + Convert.ToString(clubUser["strength11"]);
			var userAvatarData = (ASObject)clubUser["v_data_avatar"];
			var userAvatarVo = new StandardAvatarVo
			                   	{
			                   		Type = Convert.ToInt32(userAvatarData["v_logo_type_id"]),
			                   		Color1 = Convert.ToInt32(userAvatarData["v_logo_color1"]),
			                   		Color2 = Convert.ToInt32(userAvatarData["v_logo_color2"]),
			                   		IsActive = Convert.ToInt32(userAvatarData["standard_logo_active"]) == 1
			                   	};
			string userClubId = Entity.CombineId("club",
			                              Convert.ToString(clubUser["club_db"]),
			                              Convert.ToUInt32(clubUser["club_id"]));
			_clubAvatarAway.Show(new ViewParams(GetType())
			                     	{
			                     		{"ClubId", userClubId},
			                     		{"Avatar", userAvatarData["avatar"]},
			                     		{"AvatarVo", userAvatarVo}
			                     	});
			// The range is shown as "min - max", so 10 and 30 give "10 - 30".
			_txtPoints.text = Convert.ToString(_userEvent.Loca["minWinningPoints"]) + " - " +
			                  Convert.ToString(_userEvent.Loca["maxWinningPoints"]);
			// The options array is read by position: 0 handicap, 1 penalty, 2 extension, 3 cup
			// match, each on only when the value equals 1. An array with fewer than four entries
			// throws IndexOutOfRangeException.
			var options = (object[])_userEvent.Loca["options"];
			_tglHandicap.isOn = Convert.ToInt32(options[0]) == 1;
			_tglPenalty.isOn = Convert.ToInt32(options[1]) == 1;
			_tglExtension.isOn = Convert.ToInt32(options[2]) == 1;
			_tglCupMatch.isOn = Convert.ToInt32(options[3]) == 1;

			if (Convert.ToBoolean(_userEvent.Loca["isPaid"]))
			{
				// User already paid, he just needs to decline or accept.
				_pnlStarsPayment.gameObject.SetActive(false);
				_pnlMatchPointsPayment.gameObject.SetActive(false);
				_pnlAccept.gameObject.SetActive(true);
				// The whole Loca dictionary is passed as the parameter set for the prepaid text.
				_txtPrepaid.text = Loca.GetText("text_1on1_prepaid", _userEvent.Loca);
				// The paid layout uses a button panel 416 high and a widget 1430 high. The unpaid
				// branch uses 560 and 1585 to make room for both payment panels.
				_pnlButtons.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 416f);
				RectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 1430f);
			}
			else
			{
				// User needs to pay to accept challenge.
				_pnlAccept.gameObject.SetActive(false);

				var clubResources = DataStorage.Get<ClubResourcesEntity>();
				int starsPrice = Convert.ToInt32(_userEvent.Loca["stars"]);
				_pnlStarsPayment.gameObject.SetActive(true);
				_txtStarsPrice.text = starsPrice.ToString();
				// Each payment button is enabled only when the club has at least the price. For
				// example, 40 stars against a price of 50 disables the stars button, while the
				// match-point button is judged on its own.
				_btnPayStars.interactable = clubResources.Stars >= starsPrice;

				int matchpointsPrice = Convert.ToInt32(_userEvent.Loca["costsMatchPoints"]);
				_pnlMatchPointsPayment.gameObject.SetActive(true);
				_txtAvailableMatchPoints.text = clubResources.Matchpoints.ToString();
				_txtMatchPointsPrice.text = matchpointsPrice.ToString();
				_btnPayMatchPoints.interactable = clubResources.Matchpoints >= matchpointsPrice;

				_pnlButtons.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 560f);
				RectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 1585f);
			}

			// In history mode the deny button's parent is hidden, along with everything else under
			// that parent.
			_btnDeny.transform.parent.gameObject.SetActive(!isHistory);
		}

		/// <summary>
		/// Rechecks only whether the two payment buttons are interactable. It does nothing before
		/// SetData or when the challenge is already paid, and it leaves all texts unchanged.
		/// </summary>
		public void UpdateWithResources(ClubResourcesEntity clubResources)
		{
			if (_userEvent == null || Convert.ToBoolean(_userEvent.Loca["isPaid"]))
			{
				return;
			}

			int starsPrice = Convert.ToInt32(_userEvent.Loca["stars"]);
			_btnPayStars.interactable = clubResources.Stars >= starsPrice;

			int matchpointsPrice = Convert.ToInt32(_userEvent.Loca["costsMatchPoints"]);
			_btnPayMatchPoints.interactable = clubResources.Matchpoints >= matchpointsPrice;
		}

		#endregion Methods

		#region Actions

		private void OnAcceptClicked()
		{
			// Accept and deny pass an empty payment type, while the payment buttons send "accept"
			// with "mp" or "stars".
			OnDecision.Dispatch(_userEvent.Param, "accept", string.Empty);
			OnView.Dispatch();
		}

		private void OnDenyClicked()
		{
			OnDecision.Dispatch(_userEvent.Param, "deny", string.Empty);
			OnView.Dispatch();
		}

		private void OnPayWithMatchPoints()
		{
			OnDecision.Dispatch(_userEvent.Param, "accept", "mp");
			OnView.Dispatch();
		}

		private void OnPayWithStars()
		{
			OnDecision.Dispatch(_userEvent.Param, "accept", "stars");
			OnView.Dispatch();
		}

		#endregion Actions
	}

	[Mediates(typeof(UserEventOneOnOneChallenged))]
	public class UserEventOneOnOneChallengedMediator : Mediator
	{
		#region Injecteds

		[Inject] public ClubResourcesChangedSignal ClubResourcesChangedSignal { get; set; }

		[Inject] public ProcessOneOnOneRequestSignal ProcessOneOnOneRequestSignal { get; set; }

		[Inject] public UserEventOneOnOneChallenged View { get; set; }

		#endregion Injecteds

		#region Callbacks

		public override void OnRegister()
		{
			// Every decision from the view goes to this handler, whatever its decision string.
			View.OnDecision.AddListener(OnChallengeDenied);
			ClubResourcesChangedSignal.AddListener(OnClubResourcesChanged);
		}

		public override void OnRemove()
		{
			View.OnDecision.RemoveListener(OnChallengeDenied);
			ClubResourcesChangedSignal.RemoveListener(OnClubResourcesChanged);
		}

		#endregion Callbacks

		#region Methods

		private void OnChallengeDenied(uint id, string type, string paymentType)
		{
			// Packs the event id, the decision and the payment type into one request; this runs
			// for accept as well as deny.
			ProcessOneOnOneRequestSignal.Dispatch(new OneOnOneProcessRequestVo(id, type, paymentType));
		}

		private void OnClubResourcesChanged(ClubResourcesEntity clubResources)
		{
			// Resource changes are ignored while the view is inactive; the buttons are recomputed
			// on the next SetData.
			if (!View.isActiveAndEnabled)
			{
				return;
			}

			View.UpdateWithResources(clubResources);
		}

		#endregion Methods
	}
}
