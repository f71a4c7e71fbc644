using System;
using ELVABEX.MVCS.Model;
using UnityEngine;
using UnityEngine.UI;

namespace ELVABEX.MVCS.View
{
    /// <summary>
    /// The header card of a match: both club names, kickoff date and the score once the match runs
    /// or has been played.
    /// </summary>
    public class MatchUpcomingSlide : ViewWidget
    {
        [SerializeField]
        private Text _txtClub1;

        [SerializeField]
        private Text _txtClub2;

        [SerializeField]
        private Text _txtDate;

        [SerializeField]
        private Text _txtResult;

        /// <summary>
        /// Clears names, date and score.
        /// </summary>
        public void Reset()
        {
            _txtClub1.text = string.Empty;
            _txtClub2.text = string.Empty;
            _txtDate.text = string.Empty;
            _txtResult.text = string.Empty;
        }

        /// <summary>
        /// Shows both clubs and the kickoff; with showResult the match's result is shown too once
        /// it has been played.
        /// </summary>
        public void SetData(MatchEntity match, bool showResult)
        {
            _txtClub1.text = match.Club1Name;
            _txtClub2.text = match.Club2Name;
            SetDate(match.KickoffStamp);
            if (showResult)
            {
                SetResult(match.Result, false, match.IsPlayed);
            }
        }

        /// <summary>
        /// Shows the score of a running or played match; otherwise "-:-".
        /// </summary>
        public void SetResult(MatchResultVo vo, bool isRunning, bool isPlayed)
        {
            _txtResult.text = vo != null && (isRunning || isPlayed)
                                  ? string.Format("{0}:{1}", vo.Goals1, vo.Goals2)
                                  : "-:-";
        }

        /// <summary>
        /// Shows the kickoff date; null clears it.
        /// </summary>
        public void SetDate(DateTime? date)
        {
            _txtDate.text = date.HasValue ? date.Value.ToString("dd.MM.yyyy HH:mm") : string.Empty;
        }

        /// <summary>
        /// Shows only the own club while no opponent is known.
        /// </summary>
        public void SetOneSideData(ClubEntity ownClub)
        {
            _txtClub1.text = ownClub.Name;
            _txtClub2.text = string.Empty;
        }
    }
}
