/*
 * Drives the liveticker screen for one match by turning the view's parameters into a chain of
 * signal requests and then pushing each response and live update into the view's widgets. The
 * match comes straight from the parameters or is fetched by id. Then the livetable is requested
 * for league and masters matches, and the liveticker match aggregate is requested, which in turn
 * requests the liveticker itself. When that arrives, stored key events and snippets are replayed
 * and the live signal listeners are attached unless the match has ended. `_currentMatch` must be
 * set before any handler runs, and every live handler drops updates for other match ids. The
 * user's own club can also set or remove a half-time card while less than 50 minutes have passed
 * since kickoff.
 */
using System;
using System.Linq;
using ArabicSupport;
using ELVABEX.MVCS.Controller;
using ELVABEX.MVCS.Model;
using ELVABEX.Tools;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace ELVABEX.MVCS.View
{
	/// <summary>
	/// Strange IoC attaches this mediator to each LivetickerView; the injected properties below are
	/// filled before OnRegister is called.
	/// </summary>
	[Mediates(typeof(LivetickerView))]
	public class LivetickerMediator : Mediator
	{
		/// <summary>
		/// Keys shared by OnViewParamsChanged, MakeLiveTableCall, OnTeamClicked and the two
		/// CreateViewParams overloads; renaming one breaks the handoff between the screens.
		/// </summary>
		private const string ClubIdParam = "ClubId";
		private const string MatchIdParam = "MatchId";
		private const string MatchParam = "Match";

		/// <summary>
		/// Match shown on screen, set by OnViewParamsChanged or OnMatchReceived; every handler
		/// compares incoming match ids against its Id.
		/// </summary>
		private MatchEntity _currentMatch;
		/// <summary>
		/// Reset to null on each new request, so OnSnippetReceived can tell whether teams and
		/// jerseys are available yet.
		/// </summary>
		private LivetickerMatchAggregate _livetickerMatch;
		/// <summary>
		/// Set to true only for league and masters matches; nothing in this class sets it back to
		/// false, so ticks keep refreshing the livetable afterwards.
		/// </summary>
		private bool _makeLiveTableCalls;

		[Inject]
		public IAssetManager AssetManager { get; set; }

	    [Inject]
	    public CacheControlSignal CacheControlSignal { get; set; }

	    [Inject]
		public ChangeViewSignal ChangeViewSignal { get; set; }
		[Inject]
		public CloseCardDeckSignal CloseCardDeckSignal { get; set; }
		[Inject]
		public LivetickerCountdownSignal CountdownSignal { get; set; }
		[Inject]
		public IDataStorage DataStorage { get; set; }
		[Inject]
		public ImageSetRequestSignal ImageSetRequestSignal { get; set; }
		[Inject]
		public ImageSetResponseSignal ImageSetResponseSignal { get; set; }
		[Inject]
		public LivetickerKeyeventSignal KeyeventSignal { get; set; }
		[Inject]
		public LivetableAggregateRequestSignal LivetableRequestSignal { get; set; }
		[Inject]
		public LivetableAggregateResponseSignal LivetableResponseSignal { get; set; }
		[Inject]
		public LivetickerChangedSignal LivetickerChangedSignal { get; set; }
		[Inject]
		public LivetickerController LivetickerController { get; set; }
		[Inject]
		public LivetickerMatchRequestSignal LivetickerMatchRequestSignal { get; set; }
		[Inject]
		public LivetickerMatchResponseSignal LivetickerMatchResponseSignal { get; set; }
		[Inject]
		public LivetickerRequestSignal LivetickerRequestSignal { get; set; }
		[Inject]
		public LivetickerTickSignal LivetickerTickSignal { get; set; }
		[Inject]
		public MatchEntityRequestSignal MatchEntityRequestSignal { get; set; }
		[Inject]
		public MatchEntityResponseSignal MatchEntityResponseSignal { get; set; }
		[Inject]
		public LivetickerMatcheventSignal MatcheventSignal { get; set; }
		[Inject]
		public OpenCardDeckSignal OpenCardDeckSignal { get; set; }
		[Inject]
		public LivetickerPlaytimeSignal PlaytimeSignal { get; set; }
		[Inject]
		public SelectedCardSignal SelectedCardSignal { get; set; }
		[Inject]
		public SetHalftimeCardRequestSignal SetHalftimeCardRequestSignal { get; set; }
		[Inject]
		public SetHalftimeCardResponseSignal SetHalftimeCardResponseSignal { get; set; }
		[Inject]
		public LivetickerSnippetSignal SnippetSignal { get; set; }
		[Inject]
		public LivetickerStateSignal StateSignal { get; set; }


		[Inject]
		public LivetickerView View { get; set; }

		/// <summary>
		/// Wires view events and the global tick; a view that is already visible is loaded at once
		/// instead of waiting for its next parameter change.
		/// </summary>
		public override void OnRegister()
		{
			View.ViewParamsChangedSignal.AddListener(OnViewParamsChanged);
			View.TimeLine.OnTimelineClicked.AddListener(OnTimelineClicked);
			View.Livetable.OnTeamClicked.AddListener(OnTeamClicked);

			View.CardSlotHome.OnRemove.AddListener(OnCardSlotRemove);
			View.CardSlotHome.OnChoose.AddListener(OnCardSlotClicked);
			View.CardSlotAway.OnRemove.AddListener(OnCardSlotRemove);
			View.CardSlotAway.OnChoose.AddListener(OnCardSlotClicked);

			LivetickerTickSignal.AddListener(OnLivetickerTick);

			if (View.IsShown)
				OnViewParamsChanged();
		}

		/// <summary>
		/// Detaches every handler this class can attach, including the temporary ones, so no
		/// response reaches a mediator whose view is gone.
		/// </summary>
		public override void OnRemove()
		{
			View.ViewParamsChangedSignal.RemoveListener(OnViewParamsChanged);
			View.TimeLine.OnTimelineClicked.RemoveListener(OnTimelineClicked);
			View.Livetable.OnTeamClicked.RemoveListener(OnTeamClicked);

			LivetickerChangedSignal.RemoveListener(OnLivetickerInit);
			LivetickerMatchResponseSignal.RemoveListener(OnLivetickerMatchReceived);
			LivetickerTickSignal.RemoveListener(OnLivetickerTick);
			RemoveLiveListeners();

			ImageSetResponseSignal.RemoveListener(OnFaceLoaded);
			LivetableResponseSignal.RemoveListener(OnLivetableAggregateReceived);
			MatchEntityResponseSignal.RemoveListener(OnMatchReceived);
			SelectedCardSignal.RemoveListener(OnCardSelected);
			SetHalftimeCardResponseSignal.RemoveListener(OnSetHalftimeCardResponse);

			View.CardSlotHome.OnRemove.RemoveListener(OnCardSlotRemove);
		    View.CardSlotHome.OnChoose.RemoveListener(OnCardSlotClicked);
		    View.CardSlotAway.OnRemove.RemoveListener(OnCardSlotRemove);
		    View.CardSlotAway.OnChoose.RemoveListener(OnCardSlotClicked);

			// Unity's Handheld call that stops the native activity indicator, in case one is still
			// spinning when the view goes away.
			Handheld.StopActivityIndicator();
		}

		/// <summary>
		/// Removes the six live-update handlers that OnLivetickerInit attaches; called both on
		/// removal and before a new match is loaded, so updates for the old match stop.
		/// </summary>
		private void RemoveLiveListeners()
		{
			SnippetSignal.RemoveListener(OnSnippetReceived);
			StateSignal.RemoveListener(OnStateChange);
			PlaytimeSignal.RemoveListener(OnPlaytimeChanged);
			CountdownSignal.RemoveListener(OnCountdownChanged);
			KeyeventSignal.RemoveListener(OnKeyeventReceived);
			MatcheventSignal.RemoveListener(OnMatcheventReceived);
		}

		/// <summary>
		/// Listens for the card the user picks and opens the card deck with action and halftime
		/// options; OnCardSelected removes the listener again.
		/// </summary>
		private void OnCardSlotClicked()
		{
			SelectedCardSignal.AddListener(OnCardSelected);
			OpenCardDeckSignal.Dispatch(new OpenCardDeckVo("action", "halftime"));
		}

		/// <summary>
		/// Clearing the half-time card sends a null card id for the current match; the slot that
		/// shows a spinner is home when the user's club is Club1, otherwise away.
		/// </summary>
		private void OnCardSlotRemove()
		{
			if (_currentMatch.Club1Id == DataStorage.Get<ClubEntity>().Id)
				View.CardSlotHome.ShowLoading(true);
			else
				View.CardSlotAway.ShowLoading(true);
			SetHalftimeCardResponseSignal.AddOnce(OnSetHalftimeCardResponse);
			SetHalftimeCardRequestSignal.Dispatch(new SetHalftimeCardVo(null, _currentMatch.Id));
		}

		/// <summary>
		/// A null card means the deck was closed without a choice, so the deck is closed and
		/// nothing is sent.
		/// </summary>
		private void OnCardSelected(CardEntity card)
		{
			SelectedCardSignal.RemoveListener(OnCardSelected);
			CloseCardDeckSignal.Dispatch();
			if (card == null)
				return;

			if (_currentMatch.Club1Id == DataStorage.Get<ClubEntity>().Id)
				View.CardSlotHome.ShowLoading(true);
			else
				View.CardSlotAway.ShowLoading(true);
            // AddOnce means the response handler runs for one reply only and does not stack across
            // repeated picks.
            SetHalftimeCardResponseSignal.AddOnce(OnSetHalftimeCardResponse);
			SetHalftimeCardRequestSignal.Dispatch(new SetHalftimeCardVo(card.Id, _currentMatch.Id));
		}

		/// <summary>
		/// Writes the confirmed card from the returned formation into the user's slot and stops its
		/// spinner; the choice of home or away matches the request side.
		/// </summary>
		private void OnSetHalftimeCardResponse(MatchEntity match, FormationEntity formation)
		{
			if (_currentMatch.Club1Id == DataStorage.Get<ClubEntity>().Id)
			{
				View.CardSlotHome.SetCard(DataStorage.Get<CardsAggregate>().GetCardById(formation.CardId));
				View.CardSlotHome.ShowLoading(false);
			}
			else
			{
				View.CardSlotAway.SetCard(DataStorage.Get<CardsAggregate>().GetCardById(formation.CardId));
			    View.CardSlotAway.ShowLoading(false);
			}
		}

		/// <summary>
		/// Clears all widgets and live listeners first, so nothing from a previously shown match
		/// stays visible while the new one loads.
		/// </summary>
		private void OnViewParamsChanged()
		{
			RemoveLiveListeners();

			View.Reset();
			View.ClockWidget.Reset();
			View.ScoreBoard.Reset();
			View.SnipperList.Reset();
			View.TimeLine.Reset();
			View.CardSlotAway.SetCard(null);
			View.CardSlotHome.SetCard(null);
			View.Livetable.HideAllComponents();

			// A full match object in the parameters is used directly; otherwise only an id is
			// available and the match is fetched.
			if (View.ViewParams.ContainsKey(MatchParam))
			{
				_currentMatch = View.ViewParams[MatchParam] as MatchEntity;
				InitView();
			}
			else
			{
				// The value is unboxed as uint, so it must have been stored as a uint, as the id
				// overload of CreateViewParams does; an id of 0 leaves the view reset with no
				// request.
				var matchId = (uint) View.ViewParams[MatchIdParam];
				if (matchId > 0)
				{
					MatchEntityResponseSignal.AddListener(OnMatchReceived);
					// The request id is built from the user's club Ccode and the numeric match id
					// through Entity.CombineId.
					MatchEntityRequestSignal.Dispatch(new MatchEntityRequestVo(Entity.CombineId("match", DataStorage.Get<ClubEntity>().Ccode, matchId)));
				}
			}
		}

		/// <summary>
		/// The listener is removed before the null check, so a failed lookup ends the load and
		/// leaves the view empty.
		/// </summary>
		private void OnMatchReceived(MatchEntity match)
		{
			MatchEntityResponseSignal.RemoveListener(OnMatchReceived);
			if (match == null)
				return;

			_currentMatch = match;
			InitView();
		}

		/// <summary>
		/// League and masters matches get a livetable that is refreshed on each tick; every other
		/// match type shows the empty livetable state and stops listening for livetable responses.
		/// </summary>
		private void InitView()
		{
			View.SetMatchTypeAndClubNames(_currentMatch.MatchType.ToString(), _currentMatch.Club1Name, _currentMatch.Club2Name);

			if (_currentMatch.MatchType == MatchType.League)
			{
				_makeLiveTableCalls = true;
				LivetableResponseSignal.AddListener(OnLivetableAggregateReceived);
				MakeLiveTableCall();
			}
			else if (_currentMatch.MatchType == MatchType.Masters)
			{
				_makeLiveTableCalls = true;
				LivetableResponseSignal.AddListener(OnLivetableAggregateReceived);
				MakeLiveTableCall();
			}
			else
			{
				LivetableResponseSignal.RemoveListener(OnLivetableAggregateReceived);
				View.Livetable.NoLivetableSet();
			}

			RequestLivetickerMatch();
		}

		/// <summary>
		/// Sends one livetable request for the club from the view parameters, or for the home club
		/// when that parameter is null; the table kind is "league" or "masters" from the match
		/// type.
		/// </summary>
		private void MakeLiveTableCall()
		{
			if (!_makeLiveTableCalls)
				return;

			// The handler removes itself on each response, so it listens again for this request.
			LivetableResponseSignal.AddListener(OnLivetableAggregateReceived);

			var clubId = (string)View.ViewParams[ClubIdParam] ?? _currentMatch.Club1Id;
			if (_currentMatch.MatchType == MatchType.League)
				LivetableRequestSignal.Dispatch(new LivetableAggregateRequestVo(clubId, "league"));
			if (_currentMatch.MatchType == MatchType.Masters)
				LivetableRequestSignal.Dispatch(new LivetableAggregateRequestVo(clubId, "masters"));
		}

		/// <summary>
		/// Clears the actor pictures and sets both club avatars with their fallback standard
		/// avatars before the aggregate arrives, so the scoreboard never shows the previous match.
		/// </summary>
		private void RequestLivetickerMatch()
		{
			_livetickerMatch = null;
			View.ScoreBoard.ShowHomeActor(null);
			View.ScoreBoard.InitHomeAvatar(_currentMatch.Club1Avatar, _currentMatch.GetStandardAvatar(true), _currentMatch.Club1Id);
			View.ScoreBoard.ShowAwayActor(null);
			View.ScoreBoard.InitAwayAvatar(_currentMatch.Club2Avatar, _currentMatch.GetStandardAvatar(false), _currentMatch.Club2Id);

			LivetickerMatchResponseSignal.AddListener(OnLivetickerMatchReceived);
			LivetickerMatchRequestSignal.Dispatch(_currentMatch.Id);
		}

		/// <summary>
		/// A null aggregate is logged and the listener is kept, so a later response for the same
		/// request can still complete the load.
		/// </summary>
		private void OnLivetickerMatchReceived(LivetickerMatchAggregate livetickerMatch)
		{
			_livetickerMatch = livetickerMatch;

			if (_livetickerMatch == null)
			{
				Debug.LogError("Liveticker match entity is null for match with id: " + _currentMatch.Id);
				return;
			}

			LivetickerMatchResponseSignal.RemoveListener(OnLivetickerMatchReceived);

			// A played match is treated as 90 minutes past kickoff, which closes the user's slot
			// (5400 s is not below 3000 s) and reveals the opponent's card (90 ≥ 64 minutes).
			var timeSinceKickoff = _livetickerMatch.Match.IsPlayed ? new TimeSpan(0, 90, 0) : LivetickerController.GetTimeSinceKickoff(_currentMatch.Id);
			var cards = DataStorage.Get<CardsAggregate>();
			var clubId = DataStorage.Get<ClubEntity>().Id;

			// The user's own slot can be changed only within the first 50 minutes and always shows
			// its card.
			if (_currentMatch.Club1Id == clubId)
			{
				View.CardSlotHome.SetInteractable(timeSinceKickoff.TotalSeconds < 50 * 60);
			    View.CardSlotHome.SetCard(cards.GetCardById(_livetickerMatch.FormationHome.CardId));
			}
			else
			{
				View.CardSlotHome.SetInteractable(false);
				// The opponent's slot is never interactable; a real card id (row id above 0) is
				// revealed from minute 64, and before that the slot stays concealed whether or not
				// a card exists.
				if (_livetickerMatch.FormationHome != null && _livetickerMatch.FormationHome.ContainsKey("CardId") && Entity.ExtractRowId(_livetickerMatch.FormationHome.CardId) > 0)
				{
					if (timeSinceKickoff.TotalMinutes >= 64)
						View.CardSlotHome.SetCard(cards.GetCardById(_livetickerMatch.FormationHome.CardId));
					else
						View.CardSlotHome.Conceal();
				}
				else
				{
					// From minute 64 an opponent with no card shows an empty slot rather than a
					// concealed one.
					if (timeSinceKickoff.TotalMinutes >= 64)
						View.CardSlotHome.SetCard(null);
					else
						View.CardSlotHome.Conceal();
				}
			}

			// Same rules as the home slot, applied when the user's club plays away.
			if (_currentMatch.Club2Id == clubId)
			{
				View.CardSlotAway.SetInteractable(timeSinceKickoff.TotalSeconds < 50 * 60);
				View.CardSlotAway.SetCard(cards.GetCardById(_livetickerMatch.FormationAway.CardId));
			}
			else
			{
				View.CardSlotAway.SetInteractable(false);
				if (_livetickerMatch.FormationAway != null && _livetickerMatch.FormationAway.ContainsKey("CardId") && Entity.ExtractRowId(_livetickerMatch.FormationAway.CardId) > 0)
				{
					if (timeSinceKickoff.TotalMinutes >= 64)
						View.CardSlotAway.SetCard(cards.GetCardById(_livetickerMatch.FormationAway.CardId));
					else
						View.CardSlotAway.Conceal();
				}
				else
				{
					if (timeSinceKickoff.TotalMinutes >= 64)
						View.CardSlotAway.SetCard(null);
					else
						View.CardSlotAway.Conceal();
				}
			}

            // In a United1On1Adhoc match the home club wears its away jersey; otherwise it wears
            // its home jersey with both colours converted from ints.
            if (_livetickerMatch.Match.MatchType == MatchType.United1On1Adhoc)
				View.ScoreBoard.SetHomeJersey(
					AssetManager.GetSprite(_livetickerMatch.ClubHome.GetJerseySpriteName(_livetickerMatch.ClubHome.JerseyAwayUrl)), 
					_livetickerMatch.ClubHome.JerseyAwayColor1.IntToColor(), 
					_livetickerMatch.ClubHome.JerseyAwayColor2.IntToColor());
			else
				View.ScoreBoard.SetHomeJersey(
					AssetManager.GetSprite(_livetickerMatch.ClubHome.GetJerseySpriteName(_livetickerMatch.ClubHome.JerseyHomeUrl)),
					_livetickerMatch.ClubHome.JerseyHomeColor1.IntToColor(),
					_livetickerMatch.ClubHome.JerseyHomeColor2.IntToColor());

			// A licensed match dresses the away club in its home jersey, any other match in its
			// away jersey; OnSnippetReceived repeats this choice for away players.
			if (_livetickerMatch.Match.IsLicensed)
				View.ScoreBoard.SetAwayJersey(
					AssetManager.GetSprite(_livetickerMatch.ClubAway.GetJerseySpriteName(_livetickerMatch.ClubAway.JerseyHomeUrl)),
					_livetickerMatch.ClubAway.JerseyHomeColor1.IntToColor(),
					_livetickerMatch.ClubAway.JerseyHomeColor2.IntToColor());
			else
				View.ScoreBoard.SetAwayJersey(
					AssetManager.GetSprite(_livetickerMatch.ClubAway.GetJerseySpriteName(_livetickerMatch.ClubAway.JerseyAwayUrl)),
					_livetickerMatch.ClubAway.JerseyAwayColor1.IntToColor(),
					_livetickerMatch.ClubAway.JerseyAwayColor2.IntToColor());

			// show avatars of the two next to score board if the state is prekickoff
			if (LivetickerController.GetCurrentState(_currentMatch.Id) == LivetickerState.PreKickoff)
			{
				// Before kickoff the scoreboard shows each side's captain; a missing formation or
				// captain yields an empty shirt number and a null picture url.
				var playerHome = _livetickerMatch.FormationHome != null ? _livetickerMatch.HomeTeam.GetPlayerByPlayerId(_livetickerMatch.FormationHome.PlayerIdCaptain) : null;
				var playerAway = _livetickerMatch.FormationAway != null ? _livetickerMatch.AwayTeam.GetPlayerByPlayerId(_livetickerMatch.FormationAway.PlayerIdCaptain) : null;
				View.ScoreBoard.SetTrikotNumberHome(playerHome != null ? playerHome.TrikotNumber.ToString() : string.Empty);
				View.ScoreBoard.SetTrikotNumberAway(playerAway != null ? playerAway.TrikotNumber.ToString() : string.Empty);

				ImageSetResponseSignal.AddListener(OnFaceLoaded);
				// Picture urls are sent as a pair, home first, away second, which is the index
				// order OnFaceLoaded reads back.
				ImageSetRequestSignal.Dispatch(new[] {playerHome != null ? playerHome.PicUrl : null, playerAway != null ? playerAway.PicUrl : null}, true);
			}

			// Both formation slides get their data before the liveticker is requested, so replayed
			// key events in OnLivetickerInit can update player status.
			View.FormationHomeSlide.SetData(_livetickerMatch.FormationHome, _livetickerMatch.HomeTeam, _livetickerMatch.Match.MatchType);
			View.FormationAwaySlide.SetData(_livetickerMatch.FormationAway, _livetickerMatch.AwayTeam, _livetickerMatch.Match.MatchType);

			LivetickerChangedSignal.AddListener(OnLivetickerInit);
			LivetickerRequestSignal.Dispatch(new LivetickerRequestVo(_currentMatch));
		}

		/// <summary>
		/// Liveticker changes for other matches are ignored; the handler removes itself after the
		/// first matching change, and from then on the live signals carry updates.
		/// </summary>
		private void OnLivetickerInit(LivetickerChangedVo vo)
		{
			if (_currentMatch.Id != vo.LivetickerAggregate.Match.Id)
				return;

			LivetickerChangedSignal.RemoveListener(OnLivetickerInit);

			var progress = LivetickerController.GetProgress(_currentMatch.Id);
			var currentState = LivetickerController.GetCurrentState(_currentMatch.Id);

			// The score is set once the first half has started; a finished match uses the
			// stored final result and a running one uses the controller's current result.
			if (currentState >= LivetickerState.FirstHalf)
			{
				// For example, a finished match shows `_currentMatch.Result`, while a match in its
				// second half shows the controller's running result.
				View.ScoreBoard.UpdateResult(currentState == LivetickerState.End ? _currentMatch.Result : LivetickerController.GetCurrentResult(_currentMatch.Id));
			}

			View.TimeLine.ResetPenaltyCounter();
			// An ended match is split for the timeline: with overtime it becomes EndPenalty or
			// EndRegular depending on penalties, and without overtime it becomes EndNoOvertime;
			// other states pass through unchanged.
			View.TimeLine.UpdateState(currentState == LivetickerState.End ? 
				LivetickerController.ContainsOvertime(_currentMatch.Id) ? LivetickerController.ContainsPenalty(_currentMatch.Id) ? LivetickerState.EndPenalty : LivetickerState.EndRegular : LivetickerState.EndNoOvertime : currentState);
			View.TimeLine.UpdateMatchProgress(progress);

			// Replays every stored key event onto the timeline and the matching team's formation
			// slide, bringing the view up to the current minute.
			var keyEvents = LivetickerController.GetKeyEventsByMatchId(_currentMatch.Id);
			foreach (var keyEvent in keyEvents)
			{
				View.TimeLine.AddKeyEvent(keyEvent);

				if (keyEvent.IsForHomeTeam)
				{
					View.FormationHomeSlide.UpdatePlayerStatusFromKeyevent(keyEvent);
				}
				else
				{
					View.FormationAwaySlide.UpdatePlayerStatusFromKeyevent(keyEvent);
				}
			}

			// The clock shows EndRegular for a match that ended after overtime and the real state
			// otherwise, unlike the timeline mapping above.
			View.ClockWidget.UpdateState(currentState == LivetickerState.End && LivetickerController.ContainsOvertime(_currentMatch.Id) ? LivetickerState.EndRegular : currentState);
			var countdown = LivetickerController.GetCountdown(_currentMatch.Id);
			// A positive countdown means kickoff or a restart is still ahead; otherwise the clock
			// shows regular time, with injury time returned through the out parameter.
			if (countdown.TotalSeconds > 0)
				View.ClockWidget.UpdateCountdown(countdown, progress);
			else
			{
				int injuryTime;
				View.ClockWidget.UpdatePlaytime(LivetickerController.GetRegularTime(_currentMatch.Id, out injuryTime), injuryTime, progress);
			}

			var snippets = LivetickerController.GetSnippetsByMatchId(_currentMatch.Id);
			foreach (var snippet in snippets)
				View.SnipperList.AddSnippet(snippet);
			// The last snip object of the last snippet is replayed through OnSnippetReceived so
			// the scoreboard shows the players of the latest scene.
			if (snippets.Count > 0 && snippets[snippets.Count - 1].SnipObjs != null)
			{
				var lastEvent = snippets[snippets.Count - 1];
				if (lastEvent.SnipObjs.Length > 0)
				{
					var lastSnippet = lastEvent.SnipObjs[lastEvent.SnipObjs.Length - 1];
					OnSnippetReceived(_currentMatch.Id, lastSnippet);
				}
			}

			// A match past kickoff with no snippets shows the delayed notice; OnMatcheventReceived
			// hides it when the first event arrives.
			if (currentState >= LivetickerState.FirstHalf && snippets.Count == 0)
				View.TxtGameDelayed.enabled = true;

			// An ended match gets no live listeners, so it stays frozen at its final state.
			if (currentState != LivetickerState.End)
			{
				SnippetSignal.AddListener(OnSnippetReceived);
				StateSignal.AddListener(OnStateChange);
				PlaytimeSignal.AddListener(OnPlaytimeChanged);
				CountdownSignal.AddListener(OnCountdownChanged);
				KeyeventSignal.AddListener(OnKeyeventReceived);
			    MatcheventSignal.AddListener(OnMatcheventReceived);
			}
		}

		/// <summary>
		/// Adds each event for this match to the snippet list; a halftimeaction info event also
		/// reveals both half-time cards.
		/// </summary>
		private void OnMatcheventReceived(string matchId, MatcheventEntity matchEvent)
		{
			if (matchId != _currentMatch.Id)
				return;

			View.SnipperList.AddSnippet(matchEvent);

		    if (matchEvent.EventType == MatchEventType.Info && matchEvent.Caption.Contains("halftimeaction"))
		    {
		        // The first info row's "values" holds the home card row id at index 0 and the away
		        // one at index 1; a null entry shows an empty slot.
		        var actions = (object[])matchEvent.InfoTable[0]["values"];
		        View.CardSlotHome.SetCard(actions[0] != null ? DataStorage.Get<CardsAggregate>().GetCardByRowId(Convert.ToUInt32(actions[0])) : null);
                View.CardSlotAway.SetCard(actions[1] != null ? DataStorage.Get<CardsAggregate>().GetCardByRowId(Convert.ToUInt32(actions[1])) : null);
            }

            // For events that are not info, kickoff, halftime, side change or end markers, a
            // player id of 0 in the first snip object clears that side's actor picture and shirt
            // number.
            if (matchEvent.EventType != MatchEventType.Info
				&& matchEvent.EventType != MatchEventType.Kickoff1
				&& matchEvent.EventType != MatchEventType.Kickoff2
				&& matchEvent.EventType != MatchEventType.Kickoff3
				&& matchEvent.EventType != MatchEventType.Kickoff4
				&& matchEvent.EventType != MatchEventType.Halftime
				&& matchEvent.EventType != MatchEventType.OvertimeSideChange
				&& matchEvent.EventType != MatchEventType.End
				&& matchEvent.EventType != MatchEventType.EndRegular
				&& matchEvent.EventType != MatchEventType.EndOvertime
				&& matchEvent.EventType != MatchEventType.PenaltyShootingEnd
				)
			{
				if (matchEvent.SnipObjects[0].HomePlayerId == 0)
				{
					View.ScoreBoard.ShowHomeActor(null);
					View.ScoreBoard.SetTrikotNumberHome(string.Empty);
				}
				if (matchEvent.SnipObjects[0].AwayPlayerId == 0)
				{
					View.ScoreBoard.ShowAwayActor(null);
					View.ScoreBoard.SetTrikotNumberAway(string.Empty);
				}
			}

			if (View.TxtGameDelayed.enabled)
			{
				View.TxtGameDelayed.enabled = false;
			}

			if (matchEvent.EventType == MatchEventType.End)
			{
				Debug.LogWarning("^^^ End of match. Removing listeners for: " + matchEvent.MatchId);
		    }
		}

		/// <summary>
		/// Pushes the new state to the timeline and clock; kickoff into the first half sets the
		/// initial score, and halftime hides both actors.
		/// </summary>
		private void OnStateChange(string matchId, LivetickerState state)
		{
			if (matchId != _currentMatch.Id)
				return;

            View.TimeLine.UpdateState(state);
			View.ClockWidget.UpdateState(state);

			if (state == LivetickerState.FirstHalf)
				View.ScoreBoard.UpdateResult(LivetickerController.GetCurrentResult(matchId));
			else if (state == LivetickerState.Halftime)
			{
				View.ScoreBoard.HideActors(true);
            }
			else if (state == LivetickerState.End)
			{
				Debug.LogWarning("^^^ State Change. End of match: " + matchId);
            }
        }

        /// <summary>
        /// Updates the countdown, then after 50 minutes since kickoff locks both card slots and
        /// stops; before that, only the user's slot shows its remaining adjustment time.
        /// </summary>
        private void OnCountdownChanged(string matchId, TimeSpan timeSpan, float progress)
		{
			if (matchId != _currentMatch.Id)
				return;

			View.ClockWidget.UpdateCountdown(timeSpan, progress);
			var timeSinceKickoff = LivetickerController.GetTimeSinceKickoff(_currentMatch.Id);
			// For example, at 49 minutes the user's slot still counts down its remaining time, and
			// at 50 both slots become non-interactable.
			if (timeSinceKickoff.TotalMinutes >= 50)
			{
				if (View.CardSlotHome.Interactable)
					View.CardSlotHome.SetInteractable(false);
				if (View.CardSlotAway.Interactable)
					View.CardSlotAway.SetInteractable(false);
				return;
			}

			var clubId = DataStorage.Get<ClubEntity>().Id;
			if (_currentMatch.Club1Id == clubId)
				View.CardSlotHome.UpdateRemainingAdjustmentTime(timeSinceKickoff);
			else if (_currentMatch.Club2Id == clubId)
				View.CardSlotAway.UpdateRemainingAdjustmentTime(timeSinceKickoff);
		}

		/// <summary>
		/// Same 50-minute card slot rule as OnCountdownChanged, run on each playtime update after
		/// the timeline and clock are moved.
		/// </summary>
		private void OnPlaytimeChanged(string matchId, TimeSpan timeSpan, int injuryTime, float progress)
		{
            if (matchId != _currentMatch.Id)
				return;

			View.TimeLine.UpdateMatchProgress(progress);
            View.ClockWidget.UpdatePlaytime(timeSpan, injuryTime, progress);

            var timeSinceKickoff = LivetickerController.GetTimeSinceKickoff(_currentMatch.Id);
			if (timeSinceKickoff.TotalMinutes >= 50)
			{
				if (View.CardSlotHome.Interactable)
					View.CardSlotHome.SetInteractable(false);
				if (View.CardSlotAway.Interactable)
					View.CardSlotAway.SetInteractable(false);
				return;
			}

			var clubId = DataStorage.Get<ClubEntity>().Id;
			if (_currentMatch.Club1Id == clubId)
				View.CardSlotHome.UpdateRemainingAdjustmentTime(timeSinceKickoff);
			else if (_currentMatch.Club2Id == clubId)
				View.CardSlotAway.UpdateRemainingAdjustmentTime(timeSinceKickoff);
		}

		/// <summary>
		/// Each key event goes to the timeline and its team's formation slide, and a goal adds one
		/// to that side's score instead of reloading the result.
		/// </summary>
		private void OnKeyeventReceived(string matchId, LivetickerKeyevent keyEvent)
		{
			if (matchId != _currentMatch.Id)
				return;

			View.TimeLine.AddKeyEvent(keyEvent);

			if (keyEvent.IsForHomeTeam)
				View.FormationHomeSlide.UpdatePlayerStatusFromKeyevent(keyEvent);
			else
				View.FormationAwaySlide.UpdatePlayerStatusFromKeyevent(keyEvent);

			if (keyEvent.Type == KeyeventType.Goal)
				View.ScoreBoard.IncrementScore(keyEvent.IsForHomeTeam);
		}

		private void OnSnippetReceived(string matchId, MatchSnipObjectEntity snippet)
		{
			// Snippets can arrive before the liveticker match is loaded; without teams and jerseys
			// there is nothing to show, so they are dropped, as are snippets of other matches.
			if (_livetickerMatch == null || matchId != _currentMatch.Id)
				return;

			var state = LivetickerController.GetCurrentState(matchId);

			// Before kickoff the captains stay on the scoreboard, so only later snippets replace
			// the actors; a player id of 0 leaves that side unchanged.
			if (state != LivetickerState.PreKickoff && _livetickerMatch.HomeTeam != null && _livetickerMatch.AwayTeam != null)
			{
				var player = snippet.HomePlayerId > 0 ? _livetickerMatch.HomeTeam.GetPlayerByRowId(snippet.HomePlayerId) : null;
				var enemy = snippet.AwayPlayerId > 0 ? _livetickerMatch.AwayTeam.GetPlayerByRowId(snippet.AwayPlayerId) : null;

				if (player != null)
					View.ScoreBoard.SetTrikotNumberHome(player.TrikotNumber.ToString());
				if (enemy != null)
					View.ScoreBoard.SetTrikotNumberAway(enemy.TrikotNumber.ToString());

				// A bench player is drawn in the home jersey sprite with both colours set to
				// black, a field player in the club's home colours.
				if (player != null)
					if (player.TypeCurrent == PlayerType.Bank)
						View.ScoreBoard.SetHomeJersey(
							AssetManager.GetSprite(_livetickerMatch.ClubHome.GetJerseySpriteName(_livetickerMatch.ClubHome.JerseyHomeUrl)),
							new Color(0, 0, 0), new Color(0, 0, 0));
					else
						View.ScoreBoard.SetHomeJersey(
							AssetManager.GetSprite(_livetickerMatch.ClubHome.GetJerseySpriteName(_livetickerMatch.ClubHome.JerseyHomeUrl)),
							_livetickerMatch.ClubHome.JerseyHomeColor1.IntToColor(),
							_livetickerMatch.ClubHome.JerseyHomeColor2.IntToColor());
				// Away bench players get black colours too; field players follow the licensed
				// jersey choice made in OnLivetickerMatchReceived.
				if (enemy != null)
					if (enemy.TypeCurrent == PlayerType.Bank)
						View.ScoreBoard.SetAwayJersey(
							AssetManager.GetSprite(_livetickerMatch.ClubAway.GetJerseySpriteName(_livetickerMatch.ClubAway.JerseyAwayUrl)),
							new Color(0, 0, 0), new Color(0, 0, 0));
					else
					if (_livetickerMatch.Match.IsLicensed)
						View.ScoreBoard.SetAwayJersey(
							AssetManager.GetSprite(_livetickerMatch.ClubAway.GetJerseySpriteName(_livetickerMatch.ClubAway.JerseyHomeUrl)),
							_livetickerMatch.ClubAway.JerseyHomeColor1.IntToColor(),
							_livetickerMatch.ClubAway.JerseyHomeColor2.IntToColor());
					else
						View.ScoreBoard.SetAwayJersey(
							AssetManager.GetSprite(_livetickerMatch.ClubAway.GetJerseySpriteName(_livetickerMatch.ClubAway.JerseyAwayUrl)),
							_livetickerMatch.ClubAway.JerseyAwayColor1.IntToColor(),
							_livetickerMatch.ClubAway.JerseyAwayColor2.IntToColor());

				// Requests the face pictures of both snippet players; a side with no player sends
				// a null url.
				ImageSetResponseSignal.AddListener(OnFaceLoaded);
				ImageSetRequestSignal.Dispatch(new[] {player != null ? player.PicUrl : null, enemy != null ? enemy.PicUrl : null}, true);
			}
		}

		/// <summary>
		/// Reads the response in request order, home at 0 and away at 1; a null sprite leaves that
		/// side's current actor unchanged.
		/// </summary>
		private void OnFaceLoaded(string[] urls, Sprite[] sprites)
		{
			ImageSetResponseSignal.RemoveListener(OnFaceLoaded);
			if (sprites[0] != null)
				View.ScoreBoard.ShowHomeActor(sprites[0]);
			if (sprites[1] != null)
				View.ScoreBoard.ShowAwayActor(sprites[1]);
		}

		/* User Interactions */
		private void OnTimelineClicked(LivetickerKeyevent keyEvent)
		{
			// Tapping a key event on the timeline scrolls the snippet list to that event's minute.
			View.SnipperList.ScrollToPlaytime(keyEvent.Minute);
		}

	    /// <summary>
	    /// Removes itself on each response, which is why MakeLiveTableCall attaches it again before
	    /// every request.
	    /// </summary>
	    private void OnLivetableAggregateReceived(LivetableAggregateVo vo)
		{
			LivetableResponseSignal.RemoveListener(OnLivetableAggregateReceived);
			// Layer 0 has no config of its own and falls back to the entry for layer 1.
			if (vo.LeagueItems.Layer != 0)
				View.Livetable.UpdateLivetableAggregate(vo.LeagueItems, DataStorage.Get<ConfigGameEntity>().LayerConfig[vo.LeagueItems.Layer]);
			else
			{
				View.Livetable.UpdateLivetableAggregate(vo.LeagueItems, DataStorage.Get<ConfigGameEntity>().LayerConfig[1]);
			} 
		}

		/// <summary>
		/// Each global liveticker tick refreshes the livetable, but only after InitView has turned
		/// refreshing on.
		/// </summary>
		private void OnLivetickerTick()
		{
			MakeLiveTableCall();
		}

		/// <summary>
		/// Opens the profile of a clicked club unless it is the club this screen was opened for.
		/// </summary>
		private void OnTeamClicked(string clubId)
		{
			if (clubId == (string)View.ViewParams[ClubIdParam])
				return;

			ChangeViewSignal.Dispatch(new ChangeViewVo(typeof(ProfileView),
				new ViewParams(GetType())
				{
					{ClubIdParam, clubId}
				}, clubId, false));
		}

		/// <summary>
		/// Builds parameters with a full match object, which lets OnViewParamsChanged skip the
		/// match request.
		/// </summary>
		public static ViewParams CreateViewParams(Type callingType, IMatchEntity match, string clubId)
		{
			return new ViewParams(callingType)
			{
				{MatchParam, match},
				{ClubIdParam, clubId}
			};
		}

		/// <summary>
		/// Builds parameters with only a match id, stored as a uint, which OnViewParamsChanged
		/// unboxes before requesting the match.
		/// </summary>
		public static ViewParams CreateViewParams(Type callingType, uint matchId, string clubId)
		{
			return new ViewParams(callingType)
			{
				{MatchIdParam, matchId},
				{ClubIdParam, clubId}
			};
		}
	}
}
