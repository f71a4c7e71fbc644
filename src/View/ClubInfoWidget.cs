/*
 * Fills a club info panel from club, account, league and stats entities that a caller passes in
 * one at a time. Each Update method writes only its own group of text and image fields. When the
 * slide show holds a single slide, UpdateStatsInfo appends four more, and Reset removes them again
 * and blanks every text field, so a widget reused for another club shows nothing left over. Show
 * and Hide both return the slide show to its first slide, and Show also picks the active stepper
 * sprite by comparing the shown ClubId with the logged-in user's club.
 */
using System.Collections.Generic;
using ELVABEX.Components;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace ELVABEX.MVCS.View
{
    public class ClubInfoWidget : ViewWidget
    {
        /// <summary>
        /// Supplies the stepper sprites and the flag sprites, which are looked up by lower-cased
        /// country code.
        /// </summary>
        [Inject]
        public Controller.IAssetManager AssetManager { get; set; }

        /// <summary>
        /// Used in UpdateStatsInfo for the date text and the currency amounts.
        /// </summary>
        [Inject]
        public Model.GameConversion Conversion { get; set; }

        /// <summary>
        /// Read only in Show, to learn whether a user is logged in and which club is theirs.
        /// </summary>
        [Inject]
        public Model.IDataStorage DataStorage { get; set; }

        [Inject]
        public Model.GameLoca Loca { get; set; }

        /// <summary>
        /// The stepper sprites change only when view params are present and a user is logged in:
        /// the plain active sprite marks the user's own club and the blue one marks any other club.
        /// Without a login the slide show keeps its previous sprites. The jump to slide 0 runs in
        /// every case.
        /// </summary>
        public override void Show(ViewParams viewParams = null)
        {
            base.Show(viewParams);

            if (ViewParams != null && DataStorage != null && DataStorage.IsLoggedIn)
            {
                _clubInfoSlideShow.SpStepperActive = (string) ViewParams["ClubId"] == DataStorage.Get<Model.ClubEntity>().Id
                    ? AssetManager.GetSprite("stepper_active")
                    : AssetManager.GetSprite("stepper_active_blue");
                _clubInfoSlideShow.SpStepperInActive = AssetManager.GetSprite("stepper_inactive");
            }

            _clubInfoSlideShow.SelectSlideAt(0, true, true);
        }

        /// <summary>
        /// Redraws the avatar and header fields from one club. The mediator calls it for the first
        /// response and again for later changes to the user's own club. The avatar gets its own
        /// ViewParams, built with this widget's type.
        /// </summary>
        public void UpdateClubInfo(Model.ClubEntity updatedClub)
        {
            _clubAvatar.Show(new ViewParams(GetType())
                             {
                                 {"Avatar", updatedClub.Avatar},
                                 {"AvatarVo", updatedClub.GetStandardAvatar()},
                                 {"ClubId", updatedClub.Id}
                             });
            _txtClubName.text = updatedClub.Name.ToUpper();
            _txtCareerLevel.text = updatedClub.CareerLevel.ToString();
            _txtTeamStrength.text = updatedClub.Strength11.ToString();
            // The single strength field shows Strength11 alone, while this one lists all three
            // values: Strength11 = 70, Strength15 = 65 and Strength25 = 60 give "70 / 65 / 60".
            _txtTeamStrengths.text = string.Format("{0} / {1} / {2}",
                                                   updatedClub.Strength11,
                                                   updatedClub.Strength15,
                                                   updatedClub.Strength25);
        }

        /// <summary>
        /// The nickname arrives as a localization id, not as display text. The default id is used
        /// when the caller gives none, as the mediator does when it passes "-" for a dummy club.
        /// </summary>
        public void UpdateAccountInfo(string accountName, string nicknameLocaId = "label_nick_no_nick")
        {
            _txtManagerName.text = accountName;
            _txtNickname.text = Loca.GetText(nicknameLocaId);
        }

        /// <summary>
        /// A null league is valid input, because the mediator's change handler passes it on
        /// unchecked. It produces dashes and a disabled flag image.
        /// </summary>
        public void UpdateLeagueInfo(Model.LeagueEntity updatedLeague)
        {
            if (updatedLeague != null)
            {
                // The league label is a localized template filled with the league's layer and
                // division.
                _txtLeague.text =
                    Loca.GetText("label_layerdivision",
                                 new Dictionary<string, object>
                                 {
                                     {"leaguelayer", updatedLeague.Layer},
                                     {"division", updatedLeague.Division},
                                 });
                _txtPosition.text = updatedLeague.Position.ToString();
                _imgLeague.enabled = true;
                // The sprite name is the country code in lower case, so "DE" looks up "de".
                _imgLeague.sprite = AssetManager.GetSprite(updatedLeague.Ccode.ToLower());
            }
            else
            {
                _txtLeague.text = "-";
                _txtPosition.text = "-";
                _imgLeague.enabled = false;
            }
        }

        public void UpdateStatsInfo(Model.StatsClubEntity statsClubEntity)
        {
            // A count of exactly one means the extra slides are not attached yet, so repeated
            // stats updates do not add them twice. Reset detaches them, so the next club's stats
            // add them again. Only the last AddSlide passes the extra true flag, and the selection
            // then returns to slide 0.
            if (_clubInfoSlideShow.Count == 1)
            {
                _clubInfoSlideShow.AddSlide(_slideTwo);
                _clubInfoSlideShow.AddSlide(_slideThree);
                _clubInfoSlideShow.AddSlide(_slideFour);
                _clubInfoSlideShow.AddSlide(_slideFive, true);
                _clubInfoSlideShow.SelectSlideAt(0, true, true);
            }

            _txtAmountForeignNationalities.text = statsClubEntity.PlayerForeignCountries.ToString();
            // The float cast keeps the fraction before scaling: 7 foreign players out of 25 gives
            // 7 / 25 * 100 = 28, shown as "7 (28%)".
            _txtAmountForeignPlayers.text = string.Format("{0} ({1}%)",
                                                          statsClubEntity.PlayerForeignNum,
                                                          Mathf.RoundToInt(
                                                              (float) statsClubEntity.PlayerForeignNum / statsClubEntity.PlayerNum *
                                                              100));
            _txtAmountPlayers.text = statsClubEntity.PlayerNum.ToString();
            // A stamp of zero or below counts as no result and shows "-". Otherwise the text is
            // goals1:goals2 followed by the formatted date.
            if (statsClubEntity.EventHighestLossStamp > 0)
            {
                _txtHighestLoss.text = string.Format("{0}:{1} ({2})",
                                                     statsClubEntity.EventHighestLossGoals1,
                                                     statsClubEntity.EventHighestLossGoals2,
                                                     Conversion.StampToDayMonthYear(statsClubEntity.EventHighestLossDateTime));
            }
            else
            {
                _txtHighestLoss.text = "-";
            }

            if (statsClubEntity.EventHighestWinStamp > 0)
            {
                _txtHighestWin.text = string.Format("{0}:{1} ({2})",
                                                    statsClubEntity.EventHighestWinGoals1,
                                                    statsClubEntity.EventHighestWinGoals2,
                                                    Conversion.StampToDayMonthYear(statsClubEntity.EventHighestWinDateTime));
            }
            else
            {
                _txtHighestWin.text = "-";
            }

            // The code is shown as text even when it is empty. Only the flag depends on it: an
            // empty code disables the image instead of looking up a sprite.
            _txtMostCommonNationality.text = statsClubEntity.PlayerForeignHighestCcode;
            if (!string.IsNullOrEmpty(statsClubEntity.PlayerForeignHighestCcode))
            {
                _imgMostCommonNationality.enabled = true;
                _imgMostCommonNationality.sprite = AssetManager.GetSprite(statsClubEntity.PlayerForeignHighestCcode.ToLower());
            }
            else
            {
                _imgMostCommonNationality.enabled = false;
            }

            _txtPlayerBoughtMax.text = Conversion.NumToCurrency(statsClubEntity.PlayerBoughtMaxPrice);
            _txtPlayerSoldMax.text = Conversion.NumToCurrency(statsClubEntity.PlayerSoldMaxPrice);
            _txtPlayerHighestMarketValue.text = Conversion.NumToCurrency(statsClubEntity.PlayerHighestMarketValue);
            _txtPlayerOldest.text = statsClubEntity.PlayerOldestAge.ToString();
            // Season count first, then total: 3 this season and 17 overall give "3 / 17".
            _txtPlayerPurchases.text = statsClubEntity.PlayersBoughtSeason + " / " + statsClubEntity.PlayersBoughtTotal;
            _txtPlayerSales.text = statsClubEntity.PlayersSoldSeason + " / " + statsClubEntity.PlayersSoldTotal;
            _txtPlayerYoungest.text = statsClubEntity.PlayerYoungestAge.ToString();
            _txtStreakCurrent.text = statsClubEntity.SeriesCurrent.ToString();
            // Streaks without a stamp show "0" rather than the "-" used for missing results. The
            // date is appended only when a stamp exists.
            if (statsClubEntity.SeriesWorstStamp > 0)
            {
                _txtStreakLosing.text = string.Format("{0} ({1})", statsClubEntity.SeriesWorst, Conversion.StampToDayMonthYear(statsClubEntity.SeriesWorstDateTime));
            }
            else
            {
                _txtStreakLosing.text = "0";
            }

            if (statsClubEntity.SeriesBestStamp > 0)
            {
                _txtStreakWinning.text = string.Format("{0} ({1})", statsClubEntity.SeriesBest, Conversion.StampToDayMonthYear(statsClubEntity.SeriesBestDateTime));
            }
            else
            {
                _txtStreakWinning.text = "0";
            }
            _txtTeamMental.text = statsClubEntity.TeamForm11.ToString();
            _txtTeamEnergy.text = statsClubEntity.TeamEnergy11.ToString();
            _txtTeamStamina.text = statsClubEntity.TeamStamina11.ToString();
            _txtTeamValue.text = Conversion.NumToCurrency(statsClubEntity.TeamValue);
            _txtCoachStrength.text = statsClubEntity.EmployeeCoachStrength.ToString();
        }

        /// <summary>
        /// Selects slide 0 after the base hide, with a different first flag than Show uses.
        /// </summary>
        public override void Hide()
        {
            base.Hide();
            _clubInfoSlideShow.SelectSlideAt(0, false, true);
        }

        /// <summary>
        /// Clears the widget between clubs. It hides the avatar with zero alpha and detaches slides
        /// two to five in the reverse of the order UpdateStatsInfo adds them, with the extra true
        /// flag only on the last call. League and position go back to "-", as in UpdateLeagueInfo's
        /// null case. Both images keep their enabled state and sprite.
        /// </summary>
        public void Reset()
        {
            _clubAvatar.CanvasGroup.alpha = 0;

            _clubInfoSlideShow.RemoveSlide(_slideFive);
            _clubInfoSlideShow.RemoveSlide(_slideFour);
            _clubInfoSlideShow.RemoveSlide(_slideThree);
            _clubInfoSlideShow.RemoveSlide(_slideTwo, true);
            _clubInfoSlideShow.SelectSlideAt(0, true, true);
            _txtAmountForeignNationalities.text = string.Empty;
            _txtAmountForeignPlayers.text = string.Empty;
            _txtAmountPlayers.text = string.Empty;
            _txtCareerLevel.text = string.Empty;
            _txtClubName.text = string.Empty;
            _txtCoachStrength.text = string.Empty;
            _txtHighestLoss.text = string.Empty;
            _txtHighestWin.text = string.Empty;
            _txtLeague.text = "-";
            _txtManagerName.text = string.Empty;
            _txtMostCommonNationality.text = string.Empty;
            _txtNickname.text = string.Empty;
            _txtPlayerBoughtMax.text = string.Empty;
            _txtPlayerHighestMarketValue.text = string.Empty;
            _txtPlayerOldest.text = string.Empty;
            _txtPlayerPurchases.text = string.Empty;
            _txtPlayerSales.text = string.Empty;
            _txtPlayerSoldMax.text = string.Empty;
            _txtPlayerYoungest.text = string.Empty;
            _txtPosition.text = "-";
            _txtStreakCurrent.text = string.Empty;
            _txtStreakLosing.text = string.Empty;
            _txtStreakWinning.text = string.Empty;
            _txtTeamEnergy.text = string.Empty;
            _txtTeamMental.text = string.Empty;
            _txtTeamStamina.text = string.Empty;
            _txtTeamStrength.text = string.Empty;
            _txtTeamStrengths.text = string.Empty;
            _txtTeamValue.text = string.Empty;
        }

        [SerializeField]
        private ClubAvatar _clubAvatar;

        /// <summary>
        /// FormerlySerializedAs loads data serialized under the old name into this field.
        /// </summary>
        [FormerlySerializedAs("ClubInfoSlideShow"), SerializeField]
        private SlideShow _clubInfoSlideShow;

        [FormerlySerializedAs("ImgLeague"), SerializeField]
        private Image _imgLeague;

        [FormerlySerializedAs("ImgMostCommonNationality"), SerializeField]
        private Image _imgMostCommonNationality;

        /// <summary>
        /// Slides two to five are attached by UpdateStatsInfo and detached by Reset.
        /// </summary>
        [SerializeField]
        private RectTransform _slideFive;

        [SerializeField]
        private RectTransform _slideFour;

        [SerializeField]
        private RectTransform _slideThree;

        [SerializeField]
        private RectTransform _slideTwo;

        [FormerlySerializedAs("TxtAmountForeignNationalities"), SerializeField]
        private Text _txtAmountForeignNationalities;

        [FormerlySerializedAs("TxtAmountForeignPlayers"), SerializeField]
        private Text _txtAmountForeignPlayers;

        [FormerlySerializedAs("TxtAmountPlayers"), SerializeField]
        private Text _txtAmountPlayers;

        [FormerlySerializedAs("TxtCareerLevel"), SerializeField]
        private Text _txtCareerLevel;

        [FormerlySerializedAs("TxtClubName"), SerializeField]
        private Text _txtClubName;

        [FormerlySerializedAs("TxtCoachStrength"), SerializeField]
        private Text _txtCoachStrength;

        [FormerlySerializedAs("TxtHighestLoss"), SerializeField]
        private Text _txtHighestLoss;

        [FormerlySerializedAs("TxtHighestWin"), SerializeField]
        private Text _txtHighestWin;

        [FormerlySerializedAs("TxtLeague"), SerializeField]
        private Text _txtLeague;

        [FormerlySerializedAs("TxtManagerName"), SerializeField]
        private Text _txtManagerName;

        [FormerlySerializedAs("TxtMostCommonNationality"), SerializeField]
        private Text _txtMostCommonNationality;

        [FormerlySerializedAs("TxtNickname"), SerializeField]
        private Text _txtNickname;

        [FormerlySerializedAs("TxtPlayerBoughtMax"), SerializeField]
        private Text _txtPlayerBoughtMax;

        [FormerlySerializedAs("TxtPlayerHighestMarketValue"), SerializeField]
        private Text _txtPlayerHighestMarketValue;

        [FormerlySerializedAs("TxtPlayerOldest"), SerializeField]
        private Text _txtPlayerOldest;

        [FormerlySerializedAs("TxtPlayerPurchases"), SerializeField]
        private Text _txtPlayerPurchases;

        [FormerlySerializedAs("TxtPlayerSales"), SerializeField]
        private Text _txtPlayerSales;

        [FormerlySerializedAs("TxtPlayerSoldMax"), SerializeField]
        private Text _txtPlayerSoldMax;

        [FormerlySerializedAs("TxtPlayerYoungest"), SerializeField]
        private Text _txtPlayerYoungest;

        [FormerlySerializedAs("TxtPosition"), SerializeField]
        private Text _txtPosition;

        [FormerlySerializedAs("TxtStreakCurrent"), SerializeField]
        private Text _txtStreakCurrent;

        [FormerlySerializedAs("TxtStreakLosing"), SerializeField]
        private Text _txtStreakLosing;

        [FormerlySerializedAs("TxtStreakWinning"), SerializeField]
        private Text _txtStreakWinning;

        [FormerlySerializedAs("TxtTeamEnergy"), SerializeField]
        private Text _txtTeamEnergy;

        [FormerlySerializedAs("TxtTeamMental"), SerializeField]
        private Text _txtTeamMental;

        [FormerlySerializedAs("TxtTeamStamina"), SerializeField]
        private Text _txtTeamStamina;

        [FormerlySerializedAs("TxtTeamStrength"), SerializeField]
        private Text _txtTeamStrength;

        [FormerlySerializedAs("TxtTeamStrengths"), SerializeField]
        private Text _txtTeamStrengths;

        [FormerlySerializedAs("TxtTeamValue"), SerializeField]
        private Text _txtTeamValue;
    }
}
