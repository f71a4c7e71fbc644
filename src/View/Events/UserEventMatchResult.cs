/*
 * Fills a match-result event card from a ClubUserEventEntity. SetData draws both clubs, the score
 * and the match type, or "?" placeholders when there is no match entity. It then branches on the
 * event category: "match" gets the visitor bar and reward rows built from the event's "fields"
 * list, and every other category gets one reward item plus a ladder-points row. Reward rows come
 * from a prefab loaded in Awake and are pooled in _matchRewards. Each refresh reuses rows by
 * index, instantiates only when the pool runs short, and unparents leftovers instead of destroying
 * them. The collect button disables itself and raises OnCollect; the matches button raises
 * OnAction with the event's GoTo and Param.
 */
using FluorineFx;
using ELVABEX.MVCS.Controller;
using ELVABEX.MVCS.Model;
using ELVABEX.Tools;
using strange.extensions.signal.impl;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace ELVABEX.MVCS.View.Events
{
	public class UserEventMatchResult : ViewWidget
	{
		#region Injecteds

		[Inject] public IAssetManager AssetManager { get; set; }

		[Inject] public GameConversion Conversion { get; set; }

		[Inject] public IDataStorage DataStorage { get; set; }

		[Inject] public GameLoca Loca { get; set; }

		#endregion Injecteds

		#region Fields

		[SerializeField] private Button _btnCollect;
		[SerializeField] private Button _btnGotoMatches;

		[SerializeField] private ClubAvatar _clubAvatarAway;
		[SerializeField] private ClubAvatar _clubAvatarHome;

		private ClubUserEventEntity _currentUserEvent;

		/// <summary>
		/// Pool of reward rows kept across SetData calls, in display order; rows beyond the count
		/// used in the last refresh stay in the list but are unparented.
		/// </summary>
		private List<UserEventMatchReward> _matchRewards;

		[SerializeField] private RectTransform _pnlRewards;
		/// <summary>
		/// Loaded once in Awake; every reward row added to the pool is instantiated from this
		/// prefab.
		/// </summary>
		private GameObject _prefabMatchReward;

		[SerializeField] private ProgressBar _progBarVisitors;

		[SerializeField] private RewardItemWidget _rewardItem;

		[SerializeField] private Text _txtClubNameAway;
		[SerializeField] private Text _txtClubNameHome;
		[SerializeField] private Text _txtGoalsAway;

		[SerializeField] private Text _txtGoalsHome;
		[SerializeField] private Text _txtMatchType;
		[SerializeField] private Text _txtStadiumUtilizationPercentage;
		[SerializeField] private Text _txtVisitorsAmount;
		public Signal<string, uint> OnAction = new Signal<string, uint>();
		public Signal OnCollect = new Signal();

		#endregion Fields

		#region Callbacks

		protected override void Awake()
		{
			base.Awake();

			// The null checks keep an existing pool and prefab, so neither is replaced if Awake
			// runs again.
			if (_matchRewards == null)
			{
				_matchRewards = new List<UserEventMatchReward>();
			}

			// Load common match reward prefab.
			if (_prefabMatchReward == null)
			{
				_prefabMatchReward = Resources.Load<GameObject>("Prefabs/UserEventMatchReward");
			}
		}

		protected override void Start()
		{
			base.Start();

			_btnCollect.onClick.AddListener(OnCollectClicked);
			_btnGotoMatches.onClick.AddListener(OnMatchesClicked);
		}

		protected override void OnDestroy()
		{
			_btnCollect.onClick.RemoveListener(OnCollectClicked);
			_btnGotoMatches.onClick.RemoveListener(OnMatchesClicked);

			// Only the list is emptied here; this code does not destroy the pooled row
			// GameObjects.
			_matchRewards.Clear();
			_matchRewards = null;

			base.OnDestroy();
		}

		#endregion Callbacks

		#region Methods

		/// <summary>
		/// Call after injection, since Loca, Conversion and the asset manager are used. When Entity
		/// is null the score block shows "?" placeholders, but Data must still be present.
		/// </summary>
		public void SetData(ClubUserEventEntity userEvent, bool isHistory)
		{
			// Kept for OnMatchesClicked, which reads GoTo and Param from it when the matches
			// button is pressed.
			_currentUserEvent = userEvent;

			// Club2 data feeds the away side and Club1 the home side, for avatars, names and goals
			// alike.
			if (_currentUserEvent.Entity != null)
			{
				var match = new MatchEntity(_currentUserEvent.Entity);

				_clubAvatarAway.Show(new ViewParams(GetType())
				                    	{
				                    		{"Avatar", match.Club2Avatar},
				                    		{"AvatarVo", match.GetStandardAvatar(false)},
				                    		{"ClubId", match.Club2Id}
				                    	});
				_clubAvatarHome.Show(new ViewParams(GetType())
				                    	{
				                    		{"Avatar", match.Club1Avatar},
				                    		{"AvatarVo", match.GetStandardAvatar()},
				                    		{"ClubId", match.Club1Id}
				                    	});

				_txtClubNameAway.text = match.Club2Name;
				_txtClubNameHome.text = match.Club1Name;
				_txtMatchType.text = Loca.GetMatchTypeLocaString(match.MatchType.ToString());
				_txtGoalsAway.text = match.Result.Goals2.ToString();
				_txtGoalsHome.text = match.Result.Goals1.ToString();
			}
			else
			{
				// Reset all match result elements.
				_clubAvatarAway.Reset();
				_clubAvatarHome.Reset();
				_txtClubNameAway.text = "?";
				_txtClubNameHome.text = "?";
				_txtMatchType.text = "?";
				_txtGoalsAway.text = "?";
				_txtGoalsHome.text = "?";
			}

			// Category picks the layout: "match" shows the visitor bar's parent and the generic
			// field rows; any other value hides that parent and uses the one-on-one layout.
			if (_currentUserEvent.Data.Category == "match")
			{
				_progBarVisitors.transform.parent.gameObject.SetActive(true);

				if (_currentUserEvent.Loca != null)
				{
					// Visitors falls back to 0 when the key is missing, while "utilization" is
					// read directly as a percentage number.
					int visitors = _currentUserEvent.Loca.ContainsKey("visitors")
						               ? Convert.ToInt32(_currentUserEvent.Loca["visitors"])
						               : 0;
					_txtVisitorsAmount.text = Loca.GetText("label_amountvisitor", new Dictionary<string, object> { { "0", visitors } });

					int utilization = Convert.ToInt32(_currentUserEvent.Loca["utilization"]);
					_txtStadiumUtilizationPercentage.text = Loca.GetText("label_percent_value", new Dictionary<string, object> { { "percent", utilization } });

					// The bar stays empty with no visitors, whatever utilization says. For
					// example, visitors 1200 and utilization 85 fill it to 0.85, while visitors 0
					// fills it to 0.
					_progBarVisitors.SetProgress(visitors > 0 ? utilization / 100f : 0f);
				}

				// This runs even when Loca is null; ShowStandardInfo then shows no reward rows.
				ShowStandardInfo(_currentUserEvent);
			}
			else
			{
				_progBarVisitors.transform.parent.gameObject.SetActive(false);
				Show1On1Info(_currentUserEvent);
			}

			// Re-enabled on every SetData because OnCollectClicked disables it after a click. In
			// history mode the button's parent is hidden instead.
			_btnCollect.interactable = true;
			_btnCollect.transform.parent.gameObject.SetActive(!isHistory);

			// Refreshes canvas layout right away after the active states and preferred heights
			// changed above.
			Canvas.ForceUpdateCanvases();
		}

		private void ShowStandardInfo(ClubUserEventEntity userEvent)
		{
			// The single reward item widget belongs to the one-on-one layout only, so it is hidden
			// here.
			_rewardItem.gameObject.SetActive(false);

			// Rewards are only checked for the "trophy" type and logged; they produce no rows in
			// this layout.
			foreach (var reward in userEvent.Rewards)
			{
				var matchResult = new MatchRewardEntity(reward as ASObject);
				if (matchResult.RewardType == "trophy")
				{
					Debug.Log("### UserEventMatchResult >>> Trophy reward available!!");
				}
			}

			// Show all available rewards.
			int usedRewards = 0;
			// The first row sits 40 units below the panel top, and each row moves posY down by its
			// height plus 40. With two rows of height 60 they land at -40 and -140, posY ends at
			// -240, and the panel's preferred height becomes 240.
			float posY = -40f;
			// A null Loca, a missing "fields" key or a value that isn't an object[] leaves fields
			// null, so no rows are placed, though leftovers are still detached below.
			var fields = userEvent.Loca != null && userEvent.Loca.ContainsKey("fields") ? userEvent.Loca["fields"] as object[] : null;
			if (fields != null)
			{
				foreach (ASObject field in fields)
				{
					UserEventMatchReward userEventReward;

					// Re-use existing or create new.
					if (usedRewards < _matchRewards.Count)
					{
						userEventReward = _matchRewards[usedRewards];
					}
					else
					{
						userEventReward = Instantiate(_prefabMatchReward).GetComponent<UserEventMatchReward>();
						_matchRewards.Add(userEventReward);
					}
					// Passing false keeps the row's local layout, so the anchoredPosition set
					// below is relative to the rewards panel.
					userEventReward.transform.SetParent(_pnlRewards, false);

					// Assign title, value and icon.
					userEventReward.SetData(Loca.GetText(Convert.ToString(field["label"])),
					                        Convert.ToString(field["type"]) == "currency"
						                        ? Conversion.NumToCurrency(Convert.ToInt32(field["value"]))
						                        : Conversion.NumToString(Convert.ToInt32(field["value"])),
					                        field.ContainsKey("icon")
						                        ? AssetManager.GetSprite(Convert.ToString(field["icon"]).Replace("icons/", string.Empty).Replace(".swf", string.Empty))
						                        : null);

					// Assign next position.
					userEventReward.RectTransform.anchoredPosition = new Vector2(0f, posY);
					posY -= userEventReward.RectTransform.rect.height + 40f;

					++usedRewards;
				}
			}

			// Detach the leftover rewards.
			for (int rewardIndex = usedRewards; rewardIndex < _matchRewards.Count; ++rewardIndex)
			{
				// Rows are unparented, not destroyed, so a later refresh with more fields can take
				// them back by index.
				_matchRewards[rewardIndex].transform.SetParent(null, false);
			}

			// Update parent panel height to prevent overlap with MPs/SPs.
			_pnlRewards.GetComponent<LayoutElement>().preferredHeight = -posY;
		}

		private void Show1On1Info(ClubUserEventEntity userEvent)
		{
			// Show all available rewards.
			int usedRewards = 0;
			// At -230 the rows sit beside the reward item. When the item is hidden, posX is reset
			// to 0 for the points row.
			float posX = -230f;
			float posY = -40f;
			UserEventMatchReward userEventReward = null;

			// Only event names containing "won" show the reward item and a reward row, and only
			// the first entry of Rewards is used.
			if (userEvent.Data.Name.Contains("won"))
			{
				_rewardItem.gameObject.SetActive(true);

				// A won event with no rewards shows the item widget but makes no Set call on it
				// and places no reward row.
				if (userEvent.Rewards != null && userEvent.Rewards.Length > 0)
				{
					// Re-use existing or create new.
					if (usedRewards < _matchRewards.Count)
					{
						userEventReward = _matchRewards[usedRewards];
					}
					else
					{
						userEventReward = Instantiate(_prefabMatchReward).GetComponent<UserEventMatchReward>();
						_matchRewards.Add(userEventReward);
					}
					userEventReward.transform.SetParent(_pnlRewards, false);
					userEventReward.RectTransform.anchoredPosition = new Vector2(posX, posY);
					posY -= userEventReward.RectTransform.rect.height + 40f;

					++usedRewards;

					var rewardResult = new MatchRewardEntity(userEvent.Rewards[0] as ASObject);
					var rewardItemResult = new United1On1RewardItemEntity(rewardResult.Entity);

					// Each case fills the row with a title and value and updates the item widget.
					// For a type not listed, the reused row's SetData is not called, so it keeps
					// its earlier texts.
					switch (rewardItemResult.RewardType)
					{
						case "booster":
							var boosterPack = new BoosterPackEntity(rewardItemResult.Entity);
							userEventReward.SetData(Loca.GetText("label_reward"),
							                        Loca.GetText("label_pack_" + boosterPack.BoosterPackName));
							_rewardItem.SetBoosterPack(boosterPack);
							break;
						case "card":
							CardEntity card = DataStorage.Get<CardsAggregate>().GetCardByRowId(rewardItemResult.ForeignId);
							userEventReward.SetData(Loca.GetText("label_card"),
							                        Loca.GetText("label_card_" + card.Name + "_short"));
							_rewardItem.SetCard(card);
							break;
						case "money":
							userEventReward.SetData(Loca.GetText("label_reward"),
							                        Conversion.NumToCurrency(rewardItemResult.Amount));
							_rewardItem.SetRewardImage(AssetManager.GetSprite("league_award_money_bottom"), ViewGlobals.ColorWhite);
							break;
						case "stars":
							userEventReward.SetData(Loca.GetText("label_reward"),
							                        rewardItemResult.Amount.ToString(), AssetManager.GetSprite("hud_icon_stars_xs"));
							_rewardItem.SetRewardImage(AssetManager.GetSprite("star_package_m_thumb"), ViewGlobals.ColorWhite);
							break;
						case "matchpoints":
							userEventReward.SetData(Loca.GetText("label_reward"),
							                        rewardItemResult.Amount.ToString(), AssetManager.GetSprite("match_point"));
							_rewardItem.SetRewardImage(AssetManager.GetSprite("match_point"), ViewGlobals.ColorGreyDark);
							break;
						case "premium":
							userEventReward.SetData(Loca.GetText("label_reward"),
							                        Loca.GetText("label_premium_plusx",
							                                     new Dictionary<string, object> { { "days", rewardItemResult.Amount } }));
							_rewardItem.SetRewardImage(AssetManager.GetSprite("gu_premium_14"), ViewGlobals.ColorWhite);
							break;
						case "skillup":
							// RewardContext builds the title key: a context of "speed" gives
							// "label_speed_plusx", with Amount as parameter "0". The player is
							// found in TeamAggregate by ForeignId and shown with the club's home
							// jersey sprite and colours.
							var playerVo = (PlayerEntity)DataStorage.Get<TeamAggregate>().GetPlayerByRowId(rewardItemResult.ForeignId);
							userEventReward.SetData(Loca.GetText("label_" + rewardItemResult.RewardContext + "_plusx",
							                                     new Dictionary<string, object> { { "0", rewardItemResult.Amount } }),
							                        playerVo.Surname);
							var club = DataStorage.Get<ClubEntity>();
							_rewardItem.SetPlayer(
								AssetManager.GetSprite(DataStorage.Get<ConfigGeneralEntity>().GetFaceUrl(playerVo.PicUrl)),
								AssetManager.GetSprite(club.GetJerseySpriteName(club.JerseyHomeUrl)),
								club.JerseyHomeColor1.IntToColor(),
								club.JerseyHomeColor2.IntToColor()
								);
							break;
						case "sponsor":
							userEventReward.SetData(Loca.GetText("label_sponsor_specialbonus"),
							                        Conversion.NumToCurrency(rewardItemResult.Amount));
							_rewardItem.SetRewardImage(AssetManager.GetSprite("league_award_money_bottom"), ViewGlobals.ColorWhite);
							break;
					}
				}
			}
			else
			{
				_rewardItem.gameObject.SetActive(false);
				posX = 0f;
			}

			// Create points reward.
			if (userEvent.Loca != null)
			{
				// Re-use existing or create new.
				if (usedRewards < _matchRewards.Count)
				{
					userEventReward = _matchRewards[usedRewards];
				}
				else
				{
					userEventReward = Instantiate(_prefabMatchReward).GetComponent<UserEventMatchReward>();
					_matchRewards.Add(userEventReward);
				}
				userEventReward.transform.SetParent(_pnlRewards, false);
				userEventReward.SetData(Loca.GetText("label_points_ladder"),
				                        Convert.ToString(userEvent.Loca["ladder_points"]),
				                        AssetManager.GetSprite("header_level"));
				userEventReward.RectTransform.anchoredPosition = new Vector2(posX, posY);
				posY -= userEventReward.RectTransform.rect.height + 40f;
				++usedRewards;
			}

			// Detach the leftover rewards.
			for (int rewardIndex = usedRewards; rewardIndex < _matchRewards.Count; ++rewardIndex)
			{
				_matchRewards[rewardIndex].transform.SetParent(null, false);
			}

			// Update parent panel height to prevent overlap with MPs/SPs.
			if (userEventReward != null)
			{
				// The height is the larger of 432 (only while the item widget is active and
				// enabled) and the rows' extent plus 20. With a reward row and a points row of
				// height 60, posY ends at -240, giving 260, so an active item makes it 432.
				_pnlRewards.GetComponent<LayoutElement>().preferredHeight = Mathf.Max(
					_rewardItem.isActiveAndEnabled ? 432f : 0f,
					-posY + 20f);
			}
		}

		#endregion Methods

		#region Actions

		private void OnCollectClicked()
		{
			// Stays disabled until the next SetData, so repeated clicks raise OnCollect once per
			// display.
			_btnCollect.interactable = false;

			OnCollect.Dispatch();
		}

		private void OnMatchesClicked()
		{
			OnAction.Dispatch(_currentUserEvent.Data.GoTo, _currentUserEvent.Param);
		}

		#endregion Actions
	}
}
