/*
 * Fills a player statistics sheet from an IPlayerStatsEntity. It sets text for birthday with age,
 * foot, height and nature, six skill bars compared against the player's weekly snapshot, and three
 * 3D bars for form, freshness and stamina. Injection must be complete before SetData runs, because
 * it reads the language and player configs from data storage and uses the conversion and
 * localisation helpers. Each skill bar spans only the current whole-number level. It is colored by
 * whether the value held, rose or fell against the weekly figure.
 */
using System;
using ELVABEX.MVCS.Model;
using UnityEngine;
using UnityEngine.UI;

namespace ELVABEX.MVCS.View.Lineup
{
    public class PlayerSelectionStatsOverviewSheet : ViewWidget
    {
        [SerializeField] private SkillProgressbar _progressDef;
        [SerializeField] private SkillProgressbar _progressExp;
        [SerializeField] private Progressbar3D _progressForm;
        [SerializeField] private Progressbar3D _progressFreshness;
        [SerializeField] private SkillProgressbar _progressKep;
        [SerializeField] private SkillProgressbar _progressMid;
        [SerializeField] private SkillProgressbar _progressOff;
        [SerializeField] private Progressbar3D _progressStamina;
        [SerializeField] private SkillProgressbar _progressWng;
        [SerializeField] private Text _txtBirthday;
        [SerializeField] private Text _txtFoot;
        [SerializeField] private Text _txtFormValue;
        [SerializeField] private Text _txtFreshnessValue;
        [SerializeField] private Text _txtHeight;
        [SerializeField] private Text _txtNature;
        [SerializeField] private Text _txtStaminaValue;

        [Inject]
        public GameConversion Conversion { get; set; }
        [Inject]
        public IDataStorage DataStorage { get; set; }
        [Inject]
        public GameLoca Loca { get; set; }

        public void SetData(IPlayerStatsEntity player)
        {
            // The short date pattern is picked by the language config's DateFormatIndex, and the
            // age is appended in parentheses after the formatted date.
            _txtBirthday.text = player.BirthdayDateTime.ToString(Constants.DateFormatShortPatterns[DataStorage.Get<ConfigLangEntity>().DateFormatIndex]) + " (" +
                                player.Age + ")";
            _txtFoot.text = Loca.GetText(player.GetLabelForFoot());
            _txtHeight.text = Conversion.NumToHeight(player.Height);
            // The nature string is first mapped to a text id through the player config, then
            // localised.
            _txtNature.text = Loca.GetText(DataStorage.Get<ConfigPlayerEntity>().GetNatureTmxId(player.NatureAsString));

            // Kep
            float prevStats = player.StatsWeekly != null ? player.StatsWeekly.PropKeeper : 0;
            // With no weekly stats, the previous value is 0, which SetProgressValue treats as
            // nothing to compare against and draws in the neutral progress colors.
            SetProgressValue(_progressKep, player.PropKeeper, prevStats);

            // Def
            prevStats = player.StatsWeekly != null ? player.StatsWeekly.PropDefence : 0;
            SetProgressValue(_progressDef, player.PropDefence, prevStats);

            // Mid
            prevStats = player.StatsWeekly != null ? player.StatsWeekly.PropMidfield : 0;
            SetProgressValue(_progressMid, player.PropMidfield, prevStats);

            // Wng
            prevStats = player.StatsWeekly != null ? player.StatsWeekly.PropWing : 0;
            SetProgressValue(_progressWng, player.PropWing, prevStats);

            // Off
            prevStats = player.StatsWeekly != null ? player.StatsWeekly.PropOffence : 0;
            SetProgressValue(_progressOff, player.PropOffence, prevStats);

            // Exp
            prevStats = player.StatsWeekly != null ? player.StatsWeekly.PropExperience : 0;
            SetProgressValue(_progressExp, player.PropExperience, prevStats);

            // Form
            _progressForm.Current = (float) Math.Round(player.PropForm);
            _progressForm.TendencyValue = player.FormTendency;
            _progressForm.Tendency = true;
            _progressForm.Calculate();
            // Mathf.Round matches the Math.Round above, so the label always shows the same integer
            // the bar was given.
            _txtFormValue.text = Conversion.NumToString(Mathf.Round(player.PropForm), 0);

            // Freshness
            _progressFreshness.Current = (float) Math.Round(player.PropFreshness);
            _progressFreshness.Calculate();
            _txtFreshnessValue.text = Conversion.NumToString(Mathf.Round(player.PropFreshness), 0);

            // Stamina
            _progressStamina.Current = (float) Math.Round(player.PropStamina);
            _progressStamina.Calculate();
            _txtStaminaValue.text = Conversion.NumToString(Mathf.Round(player.PropStamina), 0);
        }

        /// <summary>
        /// A previous value above 0 switches to yellow and red when the skill dropped. Otherwise
        /// the progress colors are used. The bar range is one level, from floor(current) to one
        /// above it, clamped to 100. For example, current 42.6 and previous 42.1 give Min 42, Max
        /// 43, Current 42.6 and Previous 42.1 in progress colors. Previous 43.0 would instead give
        /// yellow and red.
        /// </summary>
        private static void SetProgressValue(SkillProgressbar progress, float current, float previous)
        {
            if (previous > 0)
            {
                progress.ColorCurrent = current >= previous ? ViewGlobals.ColorPlayerTrainProgressCurrent : ViewGlobals.ColorYellow;
                progress.ColorPrevious = current >= previous ? ViewGlobals.ColorPlayerTrainProgressPrevious : ViewGlobals.ColorRed;
            }
            else
            {
                progress.ColorCurrent = ViewGlobals.ColorPlayerTrainProgressCurrent;
                progress.ColorPrevious = ViewGlobals.ColorPlayerTrainProgressPrevious;
            }

            int floor = Mathf.FloorToInt(current);
            progress.Min = floor;
            // At exactly 100, the clamp gives Min = Max = 100, so the bar has no span above the
            // top level.
            progress.Max = Mathf.Clamp(progress.Min + 1, progress.Min, 100);
            progress.Current = current;
            // From level 100 upward, the previous marker is pinned to 100 instead of the weekly
            // value.
            progress.Previous = floor < 100 ? previous : 100f;
            progress.Calculate();
        }
    }
}
