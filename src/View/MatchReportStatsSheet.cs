/*
 * Fills a two-column match statistics panel, home and away, from the match's stats object and the
 * two teams' formations, and blanks it again. SetData first writes the values taken from the match
 * stats. It then writes the formation-based values only for each side whose formation is not null.
 * A side with a null formation keeps whatever text it had, which after Reset is empty. For viewers
 * who are not premium, several values show "?" and the style icon becomes a question sprite. Reset
 * scrolls back to the top and blanks every text field, but leaves the two style images as they
 * were.
 */
using ELVABEX.MVCS.Model;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace ELVABEX.MVCS.View
{
    public class MatchReportStatsSheet : AbstractView
    {
        /// <summary>
        /// FormerlySerializedAs lets references saved in scenes or prefabs under the old field name
        /// carry over to the renamed field.
        /// </summary>
        [UnityEngine.Serialization.FormerlySerializedAs("TxtAdvantageAway")] [SerializeField]
        private Text _txtAdvantageAway;
        [UnityEngine.Serialization.FormerlySerializedAs("TxtAdvantageHome")] [SerializeField]
        private Text _txtAdvantageHome;
        [UnityEngine.Serialization.FormerlySerializedAs("TxtCornersAway")] [SerializeField]
        private Text _txtCornersAway;
        [UnityEngine.Serialization.FormerlySerializedAs("TxtCornersHome")] [SerializeField]
        private Text _txtCornersHome;
        [FormerlySerializedAs("TxtDistanceAway")]
        [SerializeField]
        private Text _txtDistanceAway;
        [FormerlySerializedAs("TxtDistanceHome")]
        [SerializeField]
        private Text _txtDistanceHome;
        [FormerlySerializedAs("TxtDuelsAway")]
        [SerializeField]
        private Text _txtDuelsAway;
        [UnityEngine.Serialization.FormerlySerializedAs("TxtDuelsHome")] [SerializeField]
        private Text _txtDuelsHome;
        [FormerlySerializedAs("TxtEffortAway")]
        [SerializeField]
        private Text _txtEffortAway;
        [FormerlySerializedAs("TxtEffortHome")]
        [SerializeField]
        private Text _txtEffortHome;
        [UnityEngine.Serialization.FormerlySerializedAs("TxtFormationAway")] [SerializeField]
        private Text _txtFormationAway;
        [FormerlySerializedAs("TxtFormationHome")]
        [SerializeField]
        private Text _txtFormationHome;
        [FormerlySerializedAs("TxtFoulsAway")]
        [SerializeField]
        private Text _txtFoulsAway;
        [FormerlySerializedAs("TxtFoulsHome")]
        [SerializeField]
        private Text _txtFoulsHome;
        [UnityEngine.Serialization.FormerlySerializedAs("TxtFreeKicksAway")] [SerializeField]
        private Text _txtFreeKicksAway;
        [FormerlySerializedAs("TxtFreeKicksHome")]
        [SerializeField]
        private Text _txtFreeKicksHome;
        [FormerlySerializedAs("TxtOffensiveAway")]
        [SerializeField]
        private Text _txtOffensiveAway;
        [UnityEngine.Serialization.FormerlySerializedAs("TxtOffensiveHome")] [SerializeField]
        private Text _txtOffensiveHome;
        [UnityEngine.Serialization.FormerlySerializedAs("TxtOffsideAway")] [SerializeField]
        private Text _txtOffsideAway;
        [FormerlySerializedAs("TxtOffsideHome")]
        [SerializeField]
        private Text _txtOffsideHome;
        [FormerlySerializedAs("TxtPassesAway")]
        [SerializeField]
        private Text _txtPassesAway;
        [FormerlySerializedAs("TxtPassesHome")]
        [SerializeField]
        private Text _txtPassesHome;
        [SerializeField]
        private Text _txtPassesTotalAway;
        [SerializeField]
        private Text _txtPassesTotalHome;
        [FormerlySerializedAs("TxtPenaltiesAway")]
        [SerializeField]
        private Text _txtPenaltiesAway;
        [FormerlySerializedAs("TxtPenaltiesHome")]
        [SerializeField]
        private Text _txtPenaltiesHome;
        /// <summary>
        /// The former name here is spelled differently from the field name. The attribute must keep
        /// exactly that spelling, or saved references to this text stop loading.
        /// </summary>
        [FormerlySerializedAs("TxtPossesionsAway")] [SerializeField]
        private Text _txtPossessionsAway;
        [FormerlySerializedAs("TxtPossesionsHome")]
        [SerializeField]
        private Text _txtPossessionsHome;
        [UnityEngine.Serialization.FormerlySerializedAs("TxtRatingAway")] [SerializeField]
        private Text _txtRatingAway;
        [FormerlySerializedAs("TxtRatingHome")]
        [SerializeField]
        private Text _txtRatingHome;
        [UnityEngine.Serialization.FormerlySerializedAs("TxtRedCardsAway")] [SerializeField]
        private Text _txtRedCardsAway;
        [UnityEngine.Serialization.FormerlySerializedAs("TxtRedCardsHome")] [SerializeField]
        private Text _txtRedCardsHome;
        [FormerlySerializedAs("TxtShotsAway")]
        [SerializeField]
        private Text _txtShotsAway;
        [FormerlySerializedAs("TxtShotsHome")]
        [SerializeField]
        private Text _txtShotsHome;
        [FormerlySerializedAs("TxtTacticAway")]
        [SerializeField]
        private Text _txtTacticAway;
        [FormerlySerializedAs("TxtTacticHome")]
        [SerializeField]
        private Text _txtTacticHome;
        [FormerlySerializedAs("TxtTeamExperienceAway")]
        [SerializeField]
        private Text _txtTeamExperienceAway;
        [UnityEngine.Serialization.FormerlySerializedAs("TxtTeamExperienceHome")] [SerializeField]
        private Text _txtTeamExperienceHome;
        [UnityEngine.Serialization.FormerlySerializedAs("TxtTeamSpiritAway")] [SerializeField]
        private Text _txtTeamSpiritAway;
        [FormerlySerializedAs("TxtTeamSpiritHome")]
        [SerializeField]
        private Text _txtTeamSpiritHome;
        [FormerlySerializedAs("TxtYellowCardsAway")]
        [SerializeField]
        private Text _txtYellowCardsAway;
        [FormerlySerializedAs("TxtYellowCardsHome")]
        [SerializeField]
        private Text _txtYellowCardsHome;
        /// <summary>
        /// Offensive-style icons, one per side. SetData swaps their sprite and size, and Reset does
        /// not touch them.
        /// </summary>
        [SerializeField]
        private Image _imgOffensiveStyleHome;
        [SerializeField]
        private Image _imgOffensiveStyleAway;

        /// <summary>
        /// Not serialized. Awake fills it from a ScrollRect on the same GameObject, and Reset needs
        /// it to scroll back to the top.
        /// </summary>
        private ScrollRect _statsScrollRect;

        [Inject]
        public GameLoca Loca { get; set; }

        /// <summary>
        /// Supplies the style and question sprites by name.
        /// </summary>
        [Inject]
        public Controller.IAssetManager AssetManager { get; set; }

        protected override void Awake()
        {
            base.Awake();

            // The null check keeps an already found component and skips the lookup.
            if (_statsScrollRect == null)
            {
                _statsScrollRect = GetComponent<ScrollRect>();
            }
        }

        /// <summary>
        /// Either formation may be null, and that side is then skipped. isPremiumUser decides
        /// whether the detailed values are shown or masked with "?".
        /// </summary>
        internal void SetData(MatchEntity match, FormationEntity formationHome, FormationEntity formationAway, bool isPremiumUser)
        {
            // Stats fields ending in 1 fill the home column and those ending in 2 fill the away
            // column.
            MatchStatsVo stats = match.GetMatchStats();

            _txtCornersHome.text = stats.Corners1.ToString();
            _txtCornersAway.text = stats.Corners2.ToString();
            // The duels row shows the tackle success ratio, not a count of duels.
            _txtDuelsHome.text = stats.TacklesSuccessRatio1.ToString();
            _txtDuelsAway.text = stats.TacklesSuccessRatio2.ToString();
            _txtFoulsHome.text = stats.Fouls1.ToString();
            _txtFoulsAway.text = stats.Fouls2.ToString();
            _txtFreeKicksHome.text = stats.Freekicks1.ToString();
            _txtFreeKicksAway.text = stats.Freekicks2.ToString();
            _txtOffsideHome.text = stats.Offside1.ToString();
            _txtOffsideAway.text = stats.Offside2.ToString();
            // The passes row shows the pass success ratio. The plain pass count goes to the
            // separate total fields, filled from the formation.
            _txtPassesHome.text = stats.PassesSuccessRatio1.ToString();
            _txtPassesAway.text = stats.PassesSuccessRatio2.ToString();
            _txtPenaltiesHome.text = stats.Penalties1.ToString();
            _txtPenaltiesAway.text = stats.Penalties2.ToString();
            // Possession is stored as a single home value. The away value is 100 minus it, so 58
            // shows 58 for home and 42 for away.
            _txtPossessionsHome.text = stats.Possession.ToString();
            _txtPossessionsAway.text = (100 - stats.Possession).ToString();
            _txtShotsHome.text = stats.Shots1.ToString();
            _txtShotsAway.text = stats.Shots2.ToString();
            // A nested conditional. Non-premium viewers see "?". Premium viewers see the home
            // advantage when it is above zero and "-" otherwise, so 3 shows "3" and 0 shows "-".
            _txtAdvantageHome.text = isPremiumUser ? stats.HomeAdvantage > 0 ? stats.HomeAdvantage.ToString() : "-" : "?";
            // The away column never shows an advantage number: premium viewers see "-" and others
            // see "?".
            _txtAdvantageAway.text = isPremiumUser ? "-" : "?";

            // Skipped for a null formation, which leaves these home fields as the last Reset or
            // SetData left them.
            if (formationHome != null)
            {
                _txtDistanceHome.text = formationHome.Distance.ToString();
                // The formation returns localization keys for its engagement and tactic, and they
                // are translated here.
                _txtEffortHome.text = Loca.GetText(formationHome.GetEngagementLabel());
                // The formation key is composed from the fixed prefix and the numeric
                // FormationTypeId.
                _txtFormationHome.text = Loca.GetText("label_formation_" + formationHome.FormationTypeId);
                // Passes is floored to a whole number, so 12.9 shows 12.
                _txtPassesTotalHome.text = Mathf.FloorToInt(formationHome.Passes).ToString();
                _txtRedCardsHome.text = formationHome.RedCards.ToString();
                _txtTacticHome.text = Loca.GetText(formationHome.GetTacticLabel());
                _txtYellowCardsHome.text = formationHome.YellowCards.ToString();

                // The sign of Offensiveness only chooses the icon below, while the text shows the
                // magnitude. A value of -4 displays 4 together with the defense icon.
                _txtOffensiveHome.text = isPremiumUser ? Mathf.Abs(formationHome.Offensiveness).ToString() : "?";
                _txtRatingHome.text = isPremiumUser ? formationHome.Rating.ToString() : "?";
                _txtTeamExperienceHome.text = isPremiumUser ? formationHome.Experience.ToString() : "?";
                _txtTeamSpiritHome.text = isPremiumUser ? formationHome.Spirit.ToString() : "?";
                if (isPremiumUser)
                {
                    // Zero and positive values get the offense sprite; only negative values get
                    // the defense sprite.
                    _imgOffensiveStyleHome.sprite = (formationHome.Offensiveness < 0) ? AssetManager.GetSprite("line_up_style_defense") : AssetManager.GetSprite("line_up_style_offense");
                    // SetNativeSize resizes the image to the sprite just assigned, so switching
                    // between sprites never stretches one into the other's box.
                    _imgOffensiveStyleHome.SetNativeSize();
                }
                else
                {
                    // Non-premium viewers get the question sprite instead of either style icon.
                    _imgOffensiveStyleHome.sprite = AssetManager.GetSprite("questions_answers");
                    _imgOffensiveStyleHome.SetNativeSize();
                }
            }

            // Mirrors the home block for the away columns. The two blocks are not shared code, so
            // a change to one has to be repeated in the other.
            if (formationAway != null)
            {
                _txtDistanceAway.text = formationAway.Distance.ToString();
                _txtEffortAway.text = Loca.GetText(formationAway.GetEngagementLabel());
                _txtFormationAway.text = Loca.GetText("label_formation_" + formationAway.FormationTypeId);
                _txtPassesTotalAway.text = Mathf.FloorToInt(formationAway.Passes).ToString();
                _txtRedCardsAway.text = formationAway.RedCards.ToString();
                _txtTacticAway.text = Loca.GetText(formationAway.GetTacticLabel());
                _txtYellowCardsAway.text = formationAway.YellowCards.ToString();

                _txtOffensiveAway.text = isPremiumUser ? Mathf.Abs(formationAway.Offensiveness).ToString() : "?";
                _txtRatingAway.text = isPremiumUser ? formationAway.Rating.ToString() : "?";
                _txtTeamExperienceAway.text = isPremiumUser ? formationAway.Experience.ToString() : "?";
                _txtTeamSpiritAway.text = isPremiumUser ? formationAway.Spirit.ToString() : "?";
                if (isPremiumUser)
                {
                    _imgOffensiveStyleAway.sprite = (formationAway.Offensiveness < 0) ? AssetManager.GetSprite("line_up_style_defense") : AssetManager.GetSprite("line_up_style_offense");
                    _imgOffensiveStyleAway.SetNativeSize();
                }
                else
                {
                    _imgOffensiveStyleAway.sprite = AssetManager.GetSprite("questions_answers");
                    _imgOffensiveStyleAway.SetNativeSize();
                }
            }
        }

        /// <summary>
        /// Depends on Awake having found _statsScrollRect. Setting it to 1 returns the scroll to
        /// the top.
        /// </summary>
        public void Reset()
        {
            _statsScrollRect.verticalNormalizedPosition = 1;

            // The texts are blanked, not set to "?" or "-", so a side skipped in SetData shows
            // nothing.
            _txtAdvantageHome.text = string.Empty;
            _txtAdvantageAway.text = string.Empty;
            _txtCornersHome.text = string.Empty;
            _txtCornersAway.text = string.Empty;
            _txtDistanceHome.text = string.Empty;
            _txtDistanceAway.text = string.Empty;
            _txtDuelsHome.text = string.Empty;
            _txtDuelsAway.text = string.Empty;
            _txtEffortHome.text = string.Empty;
            _txtEffortAway.text = string.Empty;
            _txtFormationHome.text = string.Empty;
            _txtFormationAway.text = string.Empty;
            _txtFoulsHome.text = string.Empty;
            _txtFoulsAway.text = string.Empty;
            _txtFreeKicksHome.text = string.Empty;
            _txtFreeKicksAway.text = string.Empty;
            _txtOffensiveHome.text = string.Empty;
            _txtOffensiveAway.text = string.Empty;
            _txtOffsideHome.text = string.Empty;
            _txtOffsideAway.text = string.Empty;
            _txtPassesHome.text = string.Empty;
            _txtPassesAway.text = string.Empty;
            _txtPenaltiesHome.text = string.Empty;
            _txtPenaltiesAway.text = string.Empty;
            _txtPossessionsHome.text = string.Empty;
            _txtPossessionsAway.text = string.Empty;
            _txtRatingHome.text = string.Empty;
            _txtRatingAway.text = string.Empty;
            _txtRedCardsHome.text = string.Empty;
            _txtRedCardsAway.text = string.Empty;
            _txtShotsHome.text = string.Empty;
            _txtShotsAway.text = string.Empty;
            _txtTacticHome.text = string.Empty;
            _txtTacticAway.text = string.Empty;
            _txtTeamExperienceHome.text = string.Empty;
            _txtTeamExperienceAway.text = string.Empty;
            _txtTeamSpiritHome.text = string.Empty;
            _txtTeamSpiritAway.text = string.Empty;
            _txtYellowCardsHome.text = string.Empty;
            _txtYellowCardsAway.text = string.Empty;
        }
    }
}
