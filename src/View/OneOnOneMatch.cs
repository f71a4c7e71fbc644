/*
 * Shows the state of one 1-on-1 match: status and info texts, option toggles, a match preview
 * slide, a countdown timer and one set of action buttons per match phase. SwitchStatus is the
 * central entry point. It stores the options and match, then refreshes toggles, status text, info
 * text (which also starts or stops the timer), buttons and preview, in that order. Button clicks
 * are forwarded as string commands through OnButtonClicked. Show reuses the stored options and
 * match, jumping to the running state once the timer reports kickoff, and the timer is stopped on
 * Hide and OnDestroy.
 */
namespace ELVABEX.MVCS.View
{
	using Model;
	using UnityEngine;
	using UnityEngine.Events;
	using UnityEngine.UI;

	public class OneOnOneMatch : ViewWidget
	{
		[SerializeField] private Button         _btnChallengeAgain;
		[SerializeField] private Button         _btnFormation;
		[SerializeField] private Button         _btnLiveticker;
		[SerializeField] private Button         _btnMatchReport;
		[SerializeField] private Button         _btnWithdraw;
		[SerializeField] private CanvasGroup    _canvasBtnChallengeAgain;
		[SerializeField] private CanvasGroup    _canvasBtnFormation;
		[SerializeField] private CanvasGroup    _canvasBtnLiveticker;
		[SerializeField] private CanvasGroup    _canvasBtnMatchReport;
		[SerializeField] private CanvasGroup    _canvasBtnWithdraw;
		[SerializeField] private MatchUpcomingSlide _matchUpcoming;
		[SerializeField] private OneOnOneTimer      _oneOnOneTimer;
		[SerializeField] private Toggle _tglHandicap;
		[SerializeField] private Toggle _tglOvertime;
		[SerializeField] private Toggle _tglPenalty;
		[SerializeField] private Text   _txtInfo;
		[SerializeField] private Text   _txtStatus;
		
		/// <summary>
		/// Carries one of "withdraw", "lineup", "liveticker" or "matchreport"; listeners must
		/// compare against these exact strings.
		/// </summary>
		public strange.extensions.signal.impl.Signal<string> OnButtonClicked = new strange.extensions.signal.impl.Signal<string>();
		
		private OneOneOneOptionsVO _optionsVo;
		private MatchEntity        _match;
		/// <summary>
		/// Read only when SwitchButtons builds the post-match state, so SwitchNextGameButton must
		/// be called before SwitchStatus with PostMatch to affect the challenge-again button.
		/// </summary>
		private bool _nextChallengeButtonEnabled = true;

		[Inject]
		public IDataStorage DataStorage { get; set; }
		
		[Inject]
		public GameLoca Loca { get; set; }
		
		[Inject]
		public GameTime Gametime { get; set; }
		
		//---------------------------------------------------
		// LOAD LIFE CYCLE
		//---------------------------------------------------

		protected override void Start()
		{
			// Raised by the timer when the formation deadline passes; the handler locks the
			// formation button even while the PreMatch buttons are shown.
			_oneOnOneTimer.FormationDeadlineReached.AddListener(FormationDeadlineReached);
			
			base.Start();
		}

		protected override void OnDestroy()
		{
			_btnWithdraw.onClick.RemoveListener(OnWithdrawClicked);
			_btnFormation.onClick.RemoveListener(OnLineupClicked);
			_btnLiveticker.onClick.RemoveListener(OnLivetickerClicked);
			_btnMatchReport.onClick.RemoveListener(OnMatchReportClicked);
			
			_oneOnOneTimer.FormationDeadlineReached.RemoveListener(FormationDeadlineReached);
			// Stopped here as well as in Hide, so the countdown is ended when the view is
			// destroyed without being hidden first.
			_oneOnOneTimer.StopTimer();
			
			base.OnDestroy();
		}

		public override void Show(ViewParams viewParams = null)
		{
			// If kickoff passed while the view was hidden, the view is rebuilt as MatchRunning
			// from the last stored options and match. Otherwise, a known match restarts the
			// countdown that Hide stopped.
			if (_oneOnOneTimer.IsKickoffTimeReached)
			{
				SwitchStatus(MatchStatusType.MatchRunning, _optionsVo, _match);
			}
			else if (_match != null)
			{
				_oneOnOneTimer.StartTimer(_match.KickoffStamp, _match.FormationDeadlineSpan);
			}
			
			base.Show(viewParams);
		}

		//---------------------------------------------------
		// PUBLIC
		//---------------------------------------------------

		public void SetResult(MatchEntity match, MatchResultVo vo)
		{
			_match = match;
			// Running and played flags come from the match and the injected game time. The stored
			// match is what Show later uses to restart the timer.
			_matchUpcoming.SetResult(vo, match.IsRunning(Gametime), match.IsPlayed);
		}

		//---------------------------------------------------
		// PRIVATE
		//---------------------------------------------------

		private void FormationDeadlineReached()
		{
			// Removing the listener as well as disabling the button stops further lineup requests;
			// SwitchButtons adds it again on the next PreMatch switch.
			_btnFormation.interactable = false;
			_btnFormation.onClick.RemoveListener(OnLineupClicked);
		}
		
		public override void Hide()
		{
			_oneOnOneTimer.StopTimer();
			
			base.Hide();
		}

		private void ResetAllButtons()
		{
			// Every button is hidden, made non-interactive and stripped of its click listener, so
			// the AddListener calls in SwitchButtons do not pile up across repeated status
			// switches.
			_canvasBtnWithdraw.alpha = 0;
			_canvasBtnWithdraw.blocksRaycasts = false;
			_canvasBtnWithdraw.interactable = false;
			_btnWithdraw.interactable = false;
			_btnWithdraw.onClick.RemoveListener(OnWithdrawClicked);
			
			_canvasBtnFormation.alpha = 0;
			_canvasBtnFormation.blocksRaycasts = false;
			_canvasBtnFormation.interactable = false;
			_btnFormation.interactable = false;
			_btnFormation.onClick.RemoveListener(OnLineupClicked);
			
			_canvasBtnLiveticker.alpha = 0;
			_canvasBtnLiveticker.blocksRaycasts = false;
			_canvasBtnLiveticker.interactable = false;
			_btnLiveticker.interactable = false;
			_btnLiveticker.onClick.RemoveListener(OnLivetickerClicked);
			
			_canvasBtnMatchReport.alpha = 0;
			_canvasBtnMatchReport.blocksRaycasts = false;
			_canvasBtnMatchReport.interactable = false;
			_btnMatchReport.interactable = false;
			_btnMatchReport.onClick.RemoveListener(OnMatchReportClicked);
			
			_canvasBtnChallengeAgain.alpha = 0;
			_canvasBtnChallengeAgain.blocksRaycasts = false;
			_canvasBtnChallengeAgain.interactable = false;
			_btnChallengeAgain.interactable = false;
		}
		
		private void SwitchButtons(MatchStatusType type)
		{
			// Each phase shows one button group: withdraw for Matchmaking and WaitingForOpponent,
			// formation for PreMatch, live ticker for MatchRunning, and match report plus
			// challenge-again for PostMatch. Any other status leaves all buttons hidden after the
			// reset.
			ResetAllButtons();
			
			switch (type)
			{
				case MatchStatusType.Matchmaking:
				case MatchStatusType.WaitingForOpponent:
					_canvasBtnWithdraw.alpha = 1;
					_canvasBtnWithdraw.blocksRaycasts = true;
					_canvasBtnWithdraw.interactable = true;
					_btnWithdraw.interactable = true;
					_btnWithdraw.onClick.AddListener(OnWithdrawClicked);
					
					break;
				
				case MatchStatusType.PreMatch:
					_canvasBtnFormation.alpha = 1;
					_canvasBtnFormation.blocksRaycasts = true;
					_canvasBtnFormation.interactable = true;
					_btnFormation.interactable = true;
					_btnFormation.onClick.AddListener(OnLineupClicked);
					
					break;
				
				case MatchStatusType.MatchRunning:
					_canvasBtnLiveticker.alpha = 1;
					_canvasBtnLiveticker.blocksRaycasts = true;
					_canvasBtnLiveticker.interactable = true;
					_btnLiveticker.interactable = true;
					_btnLiveticker.onClick.AddListener(OnLivetickerClicked);
					
					break;
				
				case MatchStatusType.PostMatch:
					_canvasBtnMatchReport.alpha = 1;
					_canvasBtnMatchReport.blocksRaycasts = true;
					_canvasBtnMatchReport.interactable = true;
					_btnMatchReport.interactable = true;
					_btnMatchReport.onClick.AddListener(OnMatchReportClicked);
					
					// The challenge-again button is always visible after the match, but it only
					// takes clicks and blocks raycasts when _nextChallengeButtonEnabled is set.
					_canvasBtnChallengeAgain.alpha = 1;
					_canvasBtnChallengeAgain.blocksRaycasts = _nextChallengeButtonEnabled;
					_canvasBtnChallengeAgain.interactable = _nextChallengeButtonEnabled;
					_btnChallengeAgain.interactable = _nextChallengeButtonEnabled;
					
					break;
			}
		}

		private void OnWithdrawClicked()
		{
			OnButtonClicked.Dispatch("withdraw");
		}
		
		private void OnLineupClicked()
		{
			OnButtonClicked.Dispatch("lineup");
		}
		
		private void OnLivetickerClicked()
		{
			OnButtonClicked.Dispatch("liveticker");
		}
		
		private void OnMatchReportClicked()
		{
			OnButtonClicked.Dispatch("matchreport");
		}
		
		private void SetStatusText(MatchStatusType type)
		{
			// Matchmaking and WaitingForOpponent share the pending label; a status not listed
			// leaves the previous text.
			switch (type)
			{
				case MatchStatusType.Matchmaking:
					_txtStatus.text = Loca.GetText("label_challenge_pending");
					break;
				
				case MatchStatusType.PreMatch:
					_txtStatus.text = Loca.GetText("label_1on1_matched");
					break;
				
				case MatchStatusType.WaitingForOpponent:
					_txtStatus.text = Loca.GetText("label_challenge_pending");
					break;
				
				case MatchStatusType.MatchRunning:
					_txtStatus.text = Loca.GetText("label_live");
					break;
				
				case MatchStatusType.PostMatch:
					_txtStatus.text = Loca.GetText("label_matchover");
					break;
			}
		}
		
		private void SetInfoText(MatchStatusType type)
		{
			// Besides the texts, this drives the timer: PreMatch starts the countdown to kickoff
			// with the formation deadline, and MatchRunning stops it. PreMatch leaves the info
			// text as it was.
			switch (type)
			{
				case MatchStatusType.Matchmaking:
					_txtInfo.text = Loca.GetText("label_1on1_searching");
					break;
				
				case MatchStatusType.WaitingForOpponent:
					_txtInfo.text = Loca.GetText("label_waiting_opponent");
					break;
				
				case MatchStatusType.PreMatch:
					if (_match != null)
					{
						_oneOnOneTimer.StartTimer(_match.KickoffStamp, _match.FormationDeadlineSpan);
					}
					break;
				
				case MatchStatusType.MatchRunning:
					_oneOnOneTimer.StopTimer();
					_txtInfo.text = Loca.GetText("label_match_started");
					break;
				
				case MatchStatusType.PostMatch:
					// Without a match there is no result to judge, so the info text is left
					// unchanged.
					if (_match != null)
					{
						_txtInfo.text = string.Empty;
						// The result is judged from the own club's side. For example, with the own
						// club as Club2, Goals1 = 1 and Goals2 = 3, the text is won. Equal goals,
						// or an own club matching neither club id, fall through to the draw text.
						ClubEntity ownClub = DataStorage.Get<ClubEntity>();
						
						// Own Club first
						if ((ownClub.Id == _match.Club1Id && _match.Result.Goals1 > _match.Result.Goals2) || 
							(ownClub.Id == _match.Club2Id && _match.Result.Goals2 > _match.Result.Goals1))
						{
							_txtInfo.text = Loca.GetText("text_match_won");
						}
						else if ((ownClub.Id == _match.Club1Id && _match.Result.Goals1 < _match.Result.Goals2) ||  
						         (ownClub.Id == _match.Club2Id && _match.Result.Goals2 < _match.Result.Goals1))
						{
							_txtInfo.text = Loca.GetText("text_match_lost");
						}
						else
						{
							_txtInfo.text = Loca.GetText("text_match_draw");
						}
					}
					break;
			}
		}

		private void SetToggles()
		{
			// Without options the toggles keep the state they already had.
			if (_optionsVo == null)
			{
				return;
			}
			
			_tglHandicap.isOn = _optionsVo.Handicap;
			_tglPenalty.isOn = _optionsVo.Penalty;
			_tglOvertime.isOn = _optionsVo.Overtime;
		}

		public void SwitchNextGameButton(bool enable)
		{
			// Only stores the flag; it takes effect on the next PostMatch switch.
			_nextChallengeButtonEnabled = enable;
		}
		
		public void SwitchStatus(MatchStatusType type, OneOneOneOptionsVO optionsVo, MatchEntity match = null)
		{
			_optionsVo = optionsVo;
			_match = match;
			
			// Fetched up front but used only for the one-sided preview when no match is given.
			ClubEntity ownClub = DataStorage.Get<ClubEntity>();
			
			SetToggles();
			SetStatusText(type);
			SetInfoText(type);
			SwitchButtons(type);
			
			if (match != null) // we found an opponent
			{
				// With a match the preview shows both sides. While still waiting for the opponent,
				// it gets an empty result that is neither running nor played, and no date.
				_matchUpcoming.Reset();
				_matchUpcoming.SetData(match, true);
				
				if (type == MatchStatusType.WaitingForOpponent)
				{
					_matchUpcoming.SetResult(new MatchResultVo(), false, false);
					_matchUpcoming.SetDate(null);
				}
			}
			else
			{
				// Without a match only the own club is shown in the preview.
				_matchUpcoming.Reset();
				_matchUpcoming.SetOneSideData(ownClub);
			}
		}
	}
}
