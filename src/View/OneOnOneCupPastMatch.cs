/*
 * Shows one finished round of a one-on-one cup. SetData reads the options and match at the given
 * index and fills the match preview and option toggles. It also writes a "Round N: result" text
 * from the player's side and labels the next-round button. Clicks are forwarded through
 * OnButtonClicked as an action string with the match: "matchreport", "newCup" once the cup is lost
 * or won, or "newRound" otherwise.
 */
using ELVABEX.Tools;
using ELVABEX.MVCS.Model;
using strange.extensions.signal.impl;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace ELVABEX.MVCS.View
{
	public class OneOnOneCupPastMatch : ViewWidget
	{
		#region FIXEDELEMENTS

		[SerializeField]
		Toggle _tglHandicap, _tglPenalty, _tglOvertime;

		[SerializeField]
		MatchUpcomingSlide _matchUpcoming;

		[SerializeField]
		Text _txtStatus;

		[SerializeField]
		Button _btnMatchReport, _btnNextRound;

		[SerializeField]
		Text _txtNextRound;

		#endregion

		#region FIELDS

		/// <summary>
		/// Derived from the cup status in SetData; at most one of the two is true.
		/// </summary>
		bool _cupLost, _cupWon;
		MatchEntity _match;

		#endregion

		#region SIGNALS

		public Signal<string, MatchEntity> OnButtonClicked = new Signal<string, MatchEntity>();

		#endregion

		#region INJECT

		[Inject]
		public IDataStorage DataStorage { get; set; }

		[Inject]
		public GameLoca Loca { get; set; }

		#endregion
		protected override void OnDestroy()
		{
			_btnMatchReport.onClick.RemoveListener(OnMatchReportClicked);
			_btnNextRound.onClick.RemoveListener(OnNextRoundClicked);

			base.OnDestroy();
		}

		public void SetData(UnitedOneOnOneEntity oneOnOneEntity, int index)
		{
			OneOneOneOptionsVO option = oneOnOneEntity.PastCupOptions[index];
			MatchEntity oldMatch = oneOnOneEntity.PastCupMatches[index];
			_match = oldMatch;
			// Rounds are shown 1-based, so index 0 is round 1.
			int roundNumber = index + 1;

			// Both "lost" and "won" label the button for a new cup; any other status means the
			// next round.
			if (oneOnOneEntity.OneOnOneCupStatus != "lost")
			{
				_txtNextRound.text = Loca.GetText("label_nextround_caps");
				_cupLost = false;
				_cupWon = false;
			}
			else
			{
				_txtNextRound.text = Loca.GetText("label_1on1_newcup_caps");
				_cupLost = true;
				_cupWon = false;
			}
			if (oneOnOneEntity.OneOnOneCupStatus == "won")
			{
				_txtNextRound.text = Loca.GetText("label_1on1_newcup_caps");
				_cupWon = true;
				_cupLost = false;
			}

			_matchUpcoming.SetData(oldMatch, true);
			_tglPenalty.isOn = option.Penalty;
			_tglOvertime.isOn = option.Overtime;
			_tglHandicap.isOn = option.Handicap;
			_txtStatus.text = String.Empty;

			ClubEntity myClub = DataStorage.Get<ClubEntity>();
			// Judged from the player's side: more goals is a victory and fewer is a loss. Equal
			// goals, or a match the club is not in, shows a draw.
			if ((myClub.Id == oldMatch.Club1Id && oldMatch.Result.Goals1 > oldMatch.Result.Goals2)
				|| (myClub.Id == oldMatch.Club2Id && oldMatch.Result.Goals2 > oldMatch.Result.Goals1))
			{
				_txtStatus.text = Loca.GetText("label_round") + " " + roundNumber + ": " + Loca.GetText("label_victory");
			}
			else if ((myClub.Id == oldMatch.Club1Id && oldMatch.Result.Goals1 < oldMatch.Result.Goals2)
				  || (myClub.Id == oldMatch.Club2Id && oldMatch.Result.Goals2 < oldMatch.Result.Goals1))
			{
				_txtStatus.text = Loca.GetText("label_round") + " " + roundNumber + ": " + Loca.GetText("label_lost");
			}
			else
			{
				_txtStatus.text = Loca.GetText("label_round") + " " + roundNumber + ": " + Loca.GetText("label_draw");
			}

			// Paired with the removal in OnDestroy.
			_btnMatchReport.onClick.AddListener(OnMatchReportClicked);
			_btnNextRound.onClick.AddListener(OnNextRoundClicked);
		}

		void OnNextRoundClicked()
		{
			// Example: status "won" sets _cupWon, so this dispatches "newCup".
			if (_cupLost || _cupWon)
			{
				OnButtonClicked.Dispatch("newCup", _match);
			}
			else
			{
				OnButtonClicked.Dispatch("newRound", _match);
			}
		}

		void OnMatchReportClicked()
		{
			OnButtonClicked.Dispatch("matchreport", _match);
		}
	}
}
