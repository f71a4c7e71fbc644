/*
 * Shows a horizontal strip of player cards for one team, plus a set of tabbed detail sheets for
 * whichever card is selected. UpdateTeam builds the cards or reuses them. A card click, a slow
 * scroll and SetPlayer all lead to SelectPlayerAtIndex, which moves the strip, outlines one card
 * and pushes that player into every sheet. Once RegisterCardSelectorClicks has run, sheet events
 * are passed outward through the public signals. UpdateClub must run before UpdateTeam because
 * card jerseys read the stored club, and it also hides the transfer, position and name tabs when
 * the club is not the user's own. Card indices are 1-based throughout.
 */
using DG.Tweening;
using ELVABEX.Components;
using ELVABEX.MVCS.Controller;
using ELVABEX.MVCS.Model;
using ELVABEX.Tools;
using strange.extensions.mediation.api;
using strange.extensions.signal.impl;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Serialization;
namespace ELVABEX.MVCS.View {

	public class PlayerDetailView : ScreenView {
		[FormerlySerializedAs("TxtName")]
		[SerializeField] private Text _txtName;

		[FormerlySerializedAs("PnlPlayerCards")]
		[SerializeField] private ScrollRect _pnlPlayerCards;

		[FormerlySerializedAs("TabSlideShow")]
		[SerializeField] private SlideShow _tabSlideShow;

		[FormerlySerializedAs("PnlSlideshow")]
		[SerializeField] private GameObject _pnlSlideshow;

		[FormerlySerializedAs("TabBtnPos")]
		[SerializeField] private Button _tabBtnPos;

		[FormerlySerializedAs("TabBtnTransfer")]
		[SerializeField] private Button _tabBtnTransfer;

		[FormerlySerializedAs("TabBtnName")]
		[SerializeField] private Button _tabBtnName;

		[SerializeField] private PlayerDetailInfoSheet _pnlInfo;

		[FormerlySerializedAs("PnlStateSheet")]
		[SerializeField] private PlayerDetailStateSheet _pnlState;

		[FormerlySerializedAs("PnlSkillsSheet")]
		[SerializeField] private PlayerDetailSkillsSheet _pnlSkills;

		[FormerlySerializedAs("PnlContractSheet")]
		[SerializeField] private PlayerDetailContractSheet _pnlContract;

		[FormerlySerializedAs("PnlHistorySheet")]
		[SerializeField] private PlayerDetailHistorySheet _pnlHistory;

		[FormerlySerializedAs("PnlTransferSheet")]
		[SerializeField] private PlayerDetailTransferSheet _pnlTransferSheet;

		[FormerlySerializedAs("PnlPosSheet")]
		[SerializeField] private PlayerDetailPositionSheet _pnlPosSheetSheet;

		[FormerlySerializedAs("PnlNameSheet")]
		[SerializeField] private PlayerDetailNameSheet _pnlNameSheet;

		/// <summary>
		/// Null until UpdateTeam runs and again after DestroyPlayerCards; holds cards in
		/// sorted-list order, so the card at 1-based index k sits at slot k - 1.
		/// </summary>
		private PlayerCard[] _playerCards;
		/// <summary>
		/// Set and cleared by the ExtendedScrollRect drag signals; while true, scrolling only moves
		/// the outline and never changes the selection.
		/// </summary>
		private bool _isDragActive;

		/// <summary>
		/// 1-based index of the selected card; stays 0 until a selection is made.
		/// </summary>
		private int _playerSelectedIndex;

		/// <summary>
		/// Set by UpdateClub and read by UpdateTeam for jersey sprite and colours.
		/// </summary>
		private ClubEntity _club;

		public readonly Signal<PlayerContractsVo> SetPlayerContractSignal = new Signal<PlayerContractsVo>();
		public readonly Signal<CardEntity, string> SetPlayerNicknameSignal = new Signal<CardEntity, string>();
		public readonly Signal<int> SetPlayerTrikotNumberSignal = new Signal<int>();
		public readonly Signal<PlayerPropsVo> SetPlayerTrainingTypeSignal = new Signal<PlayerPropsVo>();
		public readonly Signal<CardEntity> CardSelectedSignal = new Signal<CardEntity>();
		public readonly Signal<CardEntity> CardConfirmedSignal = new Signal<CardEntity>();
		public readonly Signal<IPlayerMarketValuesEntity> SellPlayerSignal = new Signal<IPlayerMarketValuesEntity>();
		public readonly Signal<PlayerEntity> OnPlayerSelectSignal = new Signal<PlayerEntity>();

		private List<int> _trikotNumbers;

		#region View setup

		public int PlayerCount => _playerCards?.Length ?? 0;

		public int PlayerSelectedIndex => _playerCards != null ? _playerSelectedIndex : 0;


		[Inject]
		public IAssetManager AssetManager { get; set; }

		[Inject]
		public GameTime GameTime { get; set; }

		[Inject]
		public ViewController ViewController { get; set; }

		public string ClubId { get; set; }

		/// <summary>
		/// Last selected player; null before any selection, which is why OnSellPlayer checks it.
		/// </summary>
		public IPlayerMarketValuesEntity Player { get; private set; }

		/// <summary>
		/// Rebuilds every card when the player count differs from the current card count (for
		/// example 11 cards and a 12-player team); otherwise it reuses the cards and refills them
		/// in the new sort order.
		/// </summary>
		public void UpdateTeam(TeamAggregate teamAggregate, Type sortPropType, string sortProp = "", bool sortDescending = true) {
			bool newPlayers = _playerCards != null && teamAggregate.NumPlayers != _playerCards.Length;

			if (newPlayers) {
				DestroyPlayerCards();
			}

			if (_playerCards == null) {
				_playerCards = new PlayerCard[teamAggregate.NumPlayers];
				newPlayers = true;
			}

			RectTransform rect;
			int i = 0;
			// One prefab instance: the first card uses it directly and later cards are cloned from
			// it. If creation returns null, every player in the loop is skipped.
			PlayerCard slide = newPlayers ? UnityUtils.CreateFromPrefab(_pnlSlideshow, typeof(PlayerCard)) as PlayerCard : null;

			List<BasePlayerEntity> list;
			// With no property type, the key "default" sorts by player type and any other key
			// sorts by strength; with a type, it sorts by the given key.
			if (sortProp == "default" && sortPropType == null) {
				list = teamAggregate.SortByType(sortDescending);
			}
			else if (sortPropType == null) {
				list = teamAggregate.SortByStrength(sortDescending);
			}
			else {
				list = teamAggregate.SortByKey(sortProp, sortPropType, sortDescending);
			}

			foreach (BasePlayerEntity basePlayer in list) {
				if (newPlayers && slide == null) {
					continue;
				}

				int ii = i + 1;

				PlayerCard entry;
				if (newPlayers) {
					entry = i == 0 ? slide : UnityEngine.Object.Instantiate(slide);

					entry.transform.SetParent(_pnlSlideshow.transform, false);
					entry.name = "PlayerCardFull" + i;

					rect = (RectTransform)entry.transform;

					// The slot width is card width plus 30. Because ii starts at 1, the first card
					// is offset by one slot: with width 200, card 0 sits at 25 + 230 = 255 and
					// card 1 at 485.
					float x = 25f + (ii * (rect.rect.width + 30f));

					rect.anchoredPosition = new Vector2(x, 38f);
					ViewController.AddToContext(entry);

				}
				else {
					entry = _playerCards[i];
				}

				// Players whose current type is NONE get black jersey colours instead of the
				// club's home colours.
				Color c1 = basePlayer.TypeCurrent == PlayerTypeCurrent.NONE ? Color.black : UnityUtils.IntToColor(_club.JerseyHomeColor1);
				Color c2 = basePlayer.TypeCurrent == PlayerTypeCurrent.NONE ? Color.black : UnityUtils.IntToColor(_club.JerseyHomeColor2);

				entry.SetJersey(AssetManager.GetSprite(_club.GetJerseySpriteName(_club.JerseyHomeUrl)), c1, c2);
				entry.SetPlayer(basePlayer as IPlayerMarketValuesEntity);
				entry.enabled = true;
				entry.UpdateFace();

				// Listeners are added only to newly created cards, so reused cards never get a
				// second click handler.
				if (newPlayers) {
					entry.OnPlayerClicked.AddListener(TweenSetPlayer);
					_playerCards[i] = entry;
				}

				i++;
			}

			if (_playerCards.Length == 0 || !newPlayers) {
				return;
			}

			// The strip width is the last card's x plus two more slots: three cards of width 200
			// put the last at 715, so the width is 715 + 460 = 1175.
			rect = (RectTransform)_playerCards[_playerCards.Length - 1].transform;
			float x2 = rect.anchoredPosition.x + (2f * (rect.rect.width + 30f));

			rect = (RectTransform)_pnlSlideshow.transform;
			rect.sizeDelta = new Vector2(x2, 0f);
		}

		/// <summary>
		/// Collects jersey numbers in card order for the name sheet; with no cards the list is left
		/// empty and the sheet is not updated.
		/// </summary>
		public void RebuildTrikotNumbers() {
			_trikotNumbers = new List<int>();

			if (_playerCards == null || _playerCards.Length < 1) {
				return;
			}

			foreach (PlayerCard playerCard in this._playerCards) {
				_trikotNumbers.Add(playerCard.Player.TrikotNumber);
			}
			_pnlNameSheet.SetTrikotNumbers(_trikotNumbers);
		}

		/// <summary>
		/// Does nothing if the scroll rect or its ExtendedScrollRect component is missing; pair it
		/// with UnregisterDragListeners.
		/// </summary>
		public void RegisterDragListeners() {
			if (_pnlPlayerCards == null) {
				return;
			}

			ExtendedScrollRect extended = _pnlPlayerCards.GetComponent<ExtendedScrollRect>();

			if (extended == null) {
				return;
			}

			extended.OnBeginDragSignal.AddListener(OnBeginDrag);
			extended.OnEndDragSignal.AddListener(OnEndDrag);
		}

		public void UnregisterDragListeners() {
			if (_pnlPlayerCards == null) {
				return;
			}

			ExtendedScrollRect extended = _pnlPlayerCards.GetComponent<ExtendedScrollRect>();

			if (extended == null) {
				return;
			}

			extended.OnBeginDragSignal.RemoveListener(OnBeginDrag);
			extended.OnEndDragSignal.RemoveListener(OnEndDrag);
		}

		/// <summary>
		/// Forwards every detail-sheet event to this view's public signals;
		/// UnregisterCardSelectorClicks removes the same set of listeners.
		/// </summary>
		public void RegisterCardSelectorClicks() {
			_pnlState.CardConfirmSignal.AddListener(ConfirmCard);
			_pnlSkills.CardConfirmSignal.AddListener(ConfirmCard);
			_pnlContract.CardConfirmSignal.AddListener(ConfirmCard);
			_pnlContract.SetContractSignal.AddListener(SetPlayerContract);
			_pnlTransferSheet.SellPlayerSignal.AddListener(OnSellPlayer);
			_pnlPosSheetSheet.CardConfirmSignal.AddListener(ConfirmCard);
			_pnlPosSheetSheet.SetTrainingTypeSignal.AddListener(OnSetPlayerTrainingType);
			_pnlNameSheet.SetTrikotNumberSignal.AddListener(OnSetPlayerTrikotNumber);
			_pnlNameSheet.SetNicknameSignal.AddListener(OnSetPlayerNickname);
		}

		public void UnregisterCardSelectorClicks() {
			_pnlState.CardConfirmSignal.RemoveListener(ConfirmCard);
			_pnlSkills.CardConfirmSignal.RemoveListener(ConfirmCard);
			_pnlContract.CardConfirmSignal.RemoveListener(ConfirmCard);
			_pnlContract.SetContractSignal.RemoveListener(SetPlayerContract);
			_pnlTransferSheet.SellPlayerSignal.RemoveListener(OnSellPlayer);
			_pnlPosSheetSheet.CardConfirmSignal.RemoveListener(ConfirmCard);
			_pnlPosSheetSheet.SetTrainingTypeSignal.RemoveListener(OnSetPlayerTrainingType);
			_pnlNameSheet.SetTrikotNumberSignal.RemoveListener(OnSetPlayerTrikotNumber);
			_pnlNameSheet.SetNicknameSignal.RemoveListener(OnSetPlayerNickname);
		}

		private void ConfirmCard(CardEntity card) {
			CardConfirmedSignal.Dispatch(card);
		}

		private void SetPlayerContract(PlayerContractsVo contract) {
			SetPlayerContractSignal.Dispatch(contract);
		}

		/// <summary>
		/// Sends the current player rather than any data from the sheet.
		/// </summary>
		private void OnSellPlayer() {
			if (Player == null) {
				return;
			}

			SellPlayerSignal.Dispatch(Player);
		}

		private void OnSetPlayerTrainingType(PlayerPropsVo propVo) {
			SetPlayerTrainingTypeSignal.Dispatch(propVo);
		}

		private void OnSetPlayerTrikotNumber(int newNum) {
			SetPlayerTrikotNumberSignal.Dispatch(newNum);
		}

		private void OnSetPlayerNickname(CardEntity card, string nickname) {
			SetPlayerNicknameSignal.Dispatch(card, nickname);
		}

		/// <summary>
		/// Turns the strip offset into a 1-based card index by rounding offset / slot to the
		/// nearest whole number and adding 1. With width 200, an offset of -460 gives kf = 2, so k
		/// = 3, which is the card SetPlayerSliderPosition places at -460.
		/// </summary>
		public void OnPlayerSlideScrolled(Vector2 newPos) {
			if (_playerCards == null) {
				return;
			}

			if (_playerCards.Length == 0) {
				return;
			}

			RectTransform slideRect = (RectTransform)_pnlSlideshow.transform;
			float cardWidth = _playerCards[0].RectTransform.rect.width;

			float anchoredPosX = slideRect.anchoredPosition.x;

			float kf = (-anchoredPosX) / (cardWidth + 30f);

			int ki = (int)Mathf.Floor(kf);
			int k = kf < (ki + .5f) ? ki + 1 : ki + 2;

			if (!MathUtils.IsBetween(k, 1, _playerCards.Length, true)) {
				return;
			}

			// The outline follows the scroll even while dragging.
			SetOutline(k);

			if (_isDragActive) {
				return;
			}

			float absSpeed = Mathf.Abs(_pnlPlayerCards.velocity.x);

			// Selection happens only while the strip coasts at a speed between 2 and 300, so the
			// strip snaps to a card as it slows down rather than during a fast fling or when it
			// has stopped.
			if (absSpeed < 2f || absSpeed > 300f) {
				return;
			}

			_pnlPlayerCards.StopMovement();
			SetPlayer(_playerCards[k - 1].Player, true);
		}

		private void OnBeginDrag() {
			_isDragActive = true;
		}

		private void OnEndDrag() {
			_isDragActive = false;
		}

		/// <summary>
		/// Click handler for every card; always animates the strip.
		/// </summary>
		public void TweenSetPlayer(IPlayerMarketValuesEntity player) {
			SetPlayer(player, true);
		}

		/// <summary>
		/// Searches the cards for the player's Id. The counter is incremented before the check, so
		/// it is already the 1-based index. An unknown player changes nothing.
		/// </summary>
		public void SetPlayer(IPlayerMarketValuesEntity player, bool doTween = false) {
			if (_playerCards == null || _playerCards.Length == 0 || player == null) {
				return;
			}

			int i = 0;
			foreach (PlayerCard playerCard in _playerCards) {
				i++;

				if (playerCard.Player == null || playerCard.Player.Id != player.Id) {
					continue;
				}

				SelectPlayerAtIndex(i, doTween);
				break;
			}
		}

		/// <summary>
		/// Passes the index through MathUtils.PreserveRange with bounds 1 and the card count, and
		/// uses the result as a 1-based index for both the card array and the strip position.
		/// </summary>
		public void SelectPlayerAtIndex(int index, bool doTween = false, bool selectSlide = false) {
			if (_playerCards == null || _playerCards.Length == 0) {
				return;
			}

			int i = MathUtils.PreserveRange(index, 1, _playerCards.Length);

			Player = _playerCards[i - 1].Player;
			_playerSelectedIndex = i;

			SetPlayerSliderPosition(i, doTween, selectSlide);
			UpdatePlayerInformation();
		}

		/// <summary>
		/// Replaces the data on the card with a matching Id. The header and sheets are refreshed
		/// only if that card is outlined, meaning it is the one on show.
		/// </summary>
		public void UpdatePlayer(IPlayerMarketValuesEntity player) {
			if (_playerCards == null || _playerCards.Length == 0) {
				return;
			}

			foreach (PlayerCard playerCard in _playerCards) {
				if (playerCard.Player.Id != player.Id) {
					continue;
				}

				playerCard.SetPlayer(player);

				if (playerCard.IsOutlined()) {
					Player = player;
					UpdatePlayerInformation();
				}

				break;
			}
		}

		private void PrepareSlide(RectTransform rect, bool ownClub) {
			if (ownClub) {
				_tabSlideShow.AddSlide(rect, true);
			}
			else {
				_tabSlideShow.RemoveSlide(rect, true);
			}
		}

		/// <summary>
		/// The transfer button's enabled flag records the current mode, so a call with unchanged
		/// ownership returns early and never adds or removes the same slides twice.
		/// </summary>
		private void SwitchViewMode(bool ownClub) {
			if (_tabBtnTransfer.enabled == ownClub) {
				return;
			}

			PrepareSlide(_pnlTransferSheet.RectTransform, ownClub);
			PrepareSlide(_pnlPosSheetSheet.RectTransform, ownClub);
			PrepareSlide(_pnlNameSheet.RectTransform, ownClub);

			_tabBtnTransfer.enabled = _tabBtnTransfer.GetComponentInChildren<Text>().enabled = ownClub;

			_tabBtnPos.enabled = ownClub;
			_tabBtnName.enabled = ownClub;
		}

		/// <summary>
		/// The own-club check comes from the transfer sheet after it has received the club.
		/// </summary>
		public void UpdateClub(ClubEntity club) {
			_club = club;
			_pnlState.SetClub(_club);
			_pnlSkills.SetClub(_club);
			_pnlContract.SetClub(_club);

			_pnlTransferSheet.SetClub(_club);
			_pnlPosSheetSheet.SetClub(_club);
			_pnlNameSheet.SetClub(_club);

			bool ownClub = _pnlTransferSheet.IsOwnClub();
			SwitchViewMode(ownClub);
		}

		/// <summary>
		/// Index 3 with card width 200 moves the strip to x = -460. With a tween, the move runs for
		/// 0.35 s with OutCubic and the method returns before setting the position directly, so
		/// selectSlide only has an effect when there is no tween.
		/// </summary>
		private void SetPlayerSliderPosition(int index, bool doTween = false, bool selectSlide = false) {

			if (!MathUtils.IsBetween(index, 1, _playerCards.Length, true)) {
				return;
			}

			RectTransform cardRect = (RectTransform)_playerCards[0].transform;
			RectTransform slideRect = (RectTransform)_pnlSlideshow.transform;

			float x = (index - 1) * (cardRect.rect.width + 30f);

			Vector2 newPos = new Vector2(-x, slideRect.anchoredPosition.y);

			if (doTween) {
				slideRect.DOAnchorPos(newPos, 0.35f)
					.SetEase(Ease.OutCubic);
			}

			SetOutline(index);

			if (doTween) {
				return;
			}

			if (selectSlide) {
				_tabSlideShow.SelectSlideAt(0, true, true);
			}

			slideRect.anchoredPosition = newPos;
		}

		/// <summary>
		/// Exactly one card is outlined afterward; an index outside 1..count leaves all outlines as
		/// they are.
		/// </summary>
		private void SetOutline(int index) {
			if (!MathUtils.IsBetween(index, 1, _playerCards.Length, true)) {
				return;
			}

			for (int i = 1; i <= _playerCards.Length; i++) {
				if (i == index) {
					continue;
				}

				_playerCards[i - 1].SetOutline(false);
			}

			_playerCards[index - 1].SetOutline(true);
		}

		private void UpdateInfo() {
			_pnlInfo.SetData(Player);
		}

		private void UpdateState() {
			_pnlState.SetData(Player);
		}

		private void UpdateSkills() {
			_pnlSkills.SetData(Player);
		}

		private void UpdateContract() {
			_pnlContract.SetData(Player);
		}

		private void UpdateHistory() {
			_pnlHistory.SetData(Player);
		}

		/// <summary>
		/// Skips the sheet for other clubs, because its slide has been removed in that mode.
		/// </summary>
		private void UpdateTransferSheet() {
			if (!_pnlTransferSheet.IsOwnClub()) {
				return;
			}

			_pnlTransferSheet.PlayersInTeam = _playerCards.Length;
			_pnlTransferSheet.SetData(Player);
		}

		private void UpdatePosition() {
			if (!_pnlPosSheetSheet.IsOwnClub()) {
				return;
			}

			_pnlPosSheetSheet.SetData(Player);
		}

		private void UpdateNameNumber() {
			if (!_pnlNameSheet.IsOwnClub()) {
				return;
			}

			_pnlNameSheet.SetData(Player);
		}

		/// <summary>
		/// Needs a selected Player with a non-null Nickname. Number 7, first name A, nickname B and
		/// surname C produce the header 7 A "B" C; an empty nickname produces 7 A C.
		/// </summary>
		private void UpdatePlayerInformation() {
			string nickname = Player.Nickname.Length > 0
				? string.Format("{0} \"{1}\"", Player.Firstname, Player.Nickname)
				: Player.Firstname;

			_txtName.text = string.Format("{0} {1} {2}", Player.TrikotNumber, nickname, Player.Surname);

			UpdateInfo();
			UpdateState();
			UpdateSkills();
			UpdateContract();
			UpdateHistory();
			UpdateTransferSheet();
			UpdatePosition();
			UpdateNameNumber();
		}

		public void SelectTab(int tabIndex) {
			_tabSlideShow.SelectSlideAt(tabIndex, true, true);
		}

		/// <summary>
		/// Selects the player passed under "Player" without a tween and jumps to the first tab;
		/// with no parameters it only shows the screen.
		/// </summary>
		public override void Show(ViewParams viewParams = null) {
			base.Show(viewParams);

			if (viewParams == null) {
				return;
			}

			if (viewParams.ContainsKey("Player")) {
				SetPlayer(viewParams["Player"] as IPlayerMarketValuesEntity);
				SelectTab(0);
			}
		}

		/// <summary>
		/// Removes each card from the controller context before destroying it, then nulls the array
		/// so the next UpdateTeam rebuilds the cards.
		/// </summary>
		private void DestroyPlayerCards() {

			if (_playerCards == null || _playerCards.Length <= 0) {
				return;
			}

			foreach (PlayerCard playerCard in this._playerCards) {
				if (playerCard == null) {
					continue;
				}

				ViewController.RemoveFromContext(playerCard);
				Destroy(playerCard.gameObject);
			}

			_playerCards = null;
		}

		public void Reset() {
			DestroyPlayerCards();
		}

		/// <summary>
		/// DOComplete finishes any running strip tween so it does not act on the strip after
		/// teardown; then all outward listeners are removed and the cards are destroyed.
		/// </summary>
		protected override void OnDestroy() {
			_pnlSlideshow.transform.DOComplete();

			CardConfirmedSignal.RemoveAllListeners();
			CardSelectedSignal.RemoveAllListeners();

			OnPlayerSelectSignal.RemoveAllListeners();
			SellPlayerSignal.RemoveAllListeners();
			SetPlayerContractSignal.RemoveAllListeners();
			SetPlayerNicknameSignal.RemoveAllListeners();
			SetPlayerTrainingTypeSignal.RemoveAllListeners();
			SetPlayerTrikotNumberSignal.RemoveAllListeners();

			DestroyPlayerCards();

			base.OnDestroy();
		}
		#endregion
	}

}
