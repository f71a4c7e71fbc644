/*
 * Fills eight text fields with a player's match, goal, yellow-card and red-card counts for the
 * current season and for the whole career, each formatted through GameConversion.NumToString.
 */
using ELVABEX.MVCS.Model;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace ELVABEX.MVCS.View
{
    public class PlayerDetailHistorySheet : ViewWidget
    {
        /// <summary>
        /// Set by SetData; SetProps reads every value from it.
        /// </summary>
        private IBasePlayerEntity _player;

        [SerializeField]
        [FormerlySerializedAs("TxtOverallGoals")]
        private Text _txtOverallGoals;

        [SerializeField]
        [FormerlySerializedAs("TxtOverallInsets")]
        private Text _txtOverallInsets;

        [SerializeField]
        [FormerlySerializedAs("TxtOverallRCards")]
        private Text _txtOverallRCards;

        [SerializeField]
        [FormerlySerializedAs("TxtOverallYCards")]
        private Text _txtOverallYCards;

        [SerializeField]
        [FormerlySerializedAs("TxtSeasonGoals")]
        private Text _txtSeasonGoals;

        [SerializeField]
        [FormerlySerializedAs("TxtSeasonInsets")]
        private Text _txtSeasonInsets;

        [SerializeField]
        [FormerlySerializedAs("TxtSeasonRCards")]
        private Text _txtSeasonRCards;

        [SerializeField]
        [FormerlySerializedAs("TxtSeasonYCards")]
        private Text _txtSeasonYCards;

        [Inject]
        public GameConversion Conversion { get; set; }

        /// <summary>
        /// With a null player nothing is written, and the texts keep whatever they showed before.
        /// </summary>
        public void SetData(IBasePlayerEntity player)
        {
            _player = player;

            if (player != null)
                SetProps();
        }

        /// <summary>
        /// Season values go to the season texts and career values go to the overall texts, with one
        /// conversion per count.
        /// </summary>
        private void SetProps()
        {
            _txtSeasonInsets.text = Conversion.NumToString(_player.MatchesPlayedSeason);
            _txtSeasonGoals.text = Conversion.NumToString(_player.GoalsSeason);
            _txtSeasonYCards.text = Conversion.NumToString(_player.YellowCardsSeason);
            _txtSeasonRCards.text = Conversion.NumToString(_player.RedCardsSeason);
            _txtOverallInsets.text = Conversion.NumToString(_player.MatchesPlayedCareer);
            _txtOverallGoals.text = Conversion.NumToString(_player.GoalsCareer);
            _txtOverallYCards.text = Conversion.NumToString(_player.YellowCardsCareer);
            _txtOverallRCards.text = Conversion.NumToString(_player.RedCardsCareer);
        }
    }
}
