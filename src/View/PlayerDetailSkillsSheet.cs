/*
 * Shows a player's talent and six skill values as progress bars together with the weekly strength
 * change, and decides which talent cards can be used. SetData stores the player and refreshes the
 * talent panel, the bars and the card selector. Each bar compares the current value with the value
 * from the weekly stats; missing weekly stats count as 0. Cards with the "talent" context are
 * checked by subcategory: "train_talent" depends on talent visibility, cooldown and free training
 * slots, and "encourage_talent" depends on the configured and per-card slot limits.
 */
using ELVABEX.MVCS.Model;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace ELVABEX.MVCS.View
{
    /// <summary>
    /// View for player skills screen (SKILLS sheet).
    /// </summary>
    public class PlayerDetailSkillsSheet : ViewWidgetWithCardButtons
    {
        [Inject]
        public GameConversion Conversion { get; set; }
        [Inject]
        public GameLoca Loca { get; set; }

        private IPlayerCardEntity _player;

        [FormerlySerializedAs("PnlTalent")]
        [SerializeField]
        private Talentbar _pnlTalent;
        [SerializeField]
        [FormerlySerializedAs("ProgressDEF")]
        private SkillProgressbar _progressDef;
        [FormerlySerializedAs("ProgressExp")]
        [SerializeField]
        private SkillProgressbar _progressExp;
        [FormerlySerializedAs("ProgressKEP")]
        [SerializeField]
        private SkillProgressbar _progressKep;
        [SerializeField]
        [FormerlySerializedAs("ProgressMID")]
        private SkillProgressbar _progressMid;
        [SerializeField]
        [FormerlySerializedAs("ProgressOFF")]
        private SkillProgressbar _progressOff;
        [FormerlySerializedAs("ProgressWNG")]
        [SerializeField]
        private SkillProgressbar _progressWng;
        [SerializeField]
        [FormerlySerializedAs("TxtStrengthValue")]
        private Text _txtStrengthValue;
        [SerializeField]
        [FormerlySerializedAs("TxtTalent")]
        private Text _txtTalent;
        [FormerlySerializedAs("TxtWeekDiffStrength")]
        [SerializeField]
        private Text _txtWeekDiffStrength;

        private static System.Collections.Generic.Dictionary<string, int> UnskilledLevelMap;
        private static System.Collections.Generic.Dictionary<string, int> VeryUnskilledLevelMap;

        public void SetData(IPlayerCardEntity player)
        {
            this._player = player;

            SetTalent();
            SetProps();
            SetCardSelector();
        }

        /// <summary>
        /// Without a talent panel, both the panel and the talent text are left unchanged.
        /// </summary>
        private void SetTalent()
        {
            if (this._pnlTalent == null)
            {
                return;
            }
            this._pnlTalent.SetPlayer(this._player);
            // The localization key is built from the player's talent string, and hidden talent
            // shows an empty text.
            this._txtTalent.text = (this._player.TalentVisible ? Loca.GetText(string.Format("label_talent{0}", this._player.TalentAsString)) : string.Empty);
        }

        /// <summary>
        /// Draws one skill bar covering only the current whole level. For example, current 7.4
        /// gives Min 7 and Max 8. A previous value above 0 that is higher than the current value
        /// switches the bar to yellow and red to mark a decline.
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

            var min = Mathf.FloorToInt(current);
            progress.Min = min;
            // as its progress bar and not level -> prevent "full"
            progress.Max = Mathf.Clamp(progress.Min + 1, progress.Min, 100);
            progress.Current = current;
            // At level 100 or above, the previous marker is pinned to 100.
            progress.Previous = min < 100 ? previous : 100;
            progress.Calculate();
        }

        private void SetProps()
        {
            // Each skill reads its weekly value separately; with no weekly stats, the previous
            // value is 0, which gives the default colours.
            var previousProp = this._player.StatsWeekly != null ? this._player.StatsWeekly.PropKeeper : 0f;
            SetProgressValue(this._progressKep, this._player.PropKeeper, previousProp);
            previousProp = this._player.StatsWeekly != null ? this._player.StatsWeekly.PropDefence : 0f;
            SetProgressValue(this._progressDef, this._player.PropDefence, previousProp);
            previousProp = this._player.StatsWeekly != null ? this._player.StatsWeekly.PropMidfield : 0f;
            SetProgressValue(this._progressMid, this._player.PropMidfield, previousProp);
            previousProp = this._player.StatsWeekly != null ? this._player.StatsWeekly.PropWing : 0f;
            SetProgressValue(this._progressWng, this._player.PropWing, previousProp);
            previousProp = this._player.StatsWeekly != null ? this._player.StatsWeekly.PropOffence : 0f;
            SetProgressValue(this._progressOff, this._player.PropOffence, previousProp);
            previousProp = this._player.StatsWeekly != null ? this._player.StatsWeekly.PropExperience : 0f;
            SetProgressValue(this._progressExp, this._player.PropExperience, previousProp);

            this._txtStrengthValue.text = string.Format("Ø {0}", Conversion.NumToString(this._player.Strength, 1));
            previousProp = this._player.StatsWeekly != null ? this._player.StatsWeekly.Strength : 0f;
            // A missing or zero weekly strength, or an unchanged one, leaves the difference text
            // empty.
            if (previousProp <= 0 || this._player.Strength == previousProp)
            {
                // no change, print nothing
                this._txtWeekDiffStrength.text = string.Empty;
                return;
            }

            var fltDiffStrength = this._player.Strength - previousProp;
            // Only a positive difference gets an explicit "+"; a negative one is left to
            // NumToString to format.
            var sStrengthPreSign = fltDiffStrength > 0 ? "+" : string.Empty;
            this._txtWeekDiffStrength.text = string.Format("{0}{1}", sStrengthPreSign, Conversion.NumToString(fltDiffStrength, 1));
            this._txtWeekDiffStrength.color = fltDiffStrength > 0 ? ViewGlobals.ColorGreen : ViewGlobals.ColorRed;
        }

        /// <summary>
        /// Returns true when the player can use the given card 
        /// </summary>
        protected override bool CheckCardPlausibility(CardEntity card)
        {
            if (card.Context != "talent")
            {
                return false;
            }

            switch (card.SubCategory)
            {
                case "train_talent":
                    return CheckForTrainTalentCard();
                case "encourage_talent":
                    return CheckForTrainSlotCard(card);
                default:
                    return false;
            }
        }

        protected override void ShowCardValuesAsPreview(CardEntity card)
        {
            switch (card.SubCategory)
            {
                case "train_talent":
                    ShowTrainTalentPreview(card);
                    break;
                case "encourage_talent":
                    ShowTrainSlotPreview();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Accepts the training card only if the talent is visible, no "train_talent" card is
        /// cooling down, a talent panel exists, and the panel reports a slot that can be trained.
        /// </summary>
        private bool CheckForTrainTalentCard()
        {
            // visible no card
            if (!this._player.TalentVisible)
            {
                return false;
            }

            // cooldown (no card)
            if (IsTalentTrainingCoolingDown())
            {
                return false;
            }

            // already full (no card)
            if (this._pnlTalent == null)
            {
                return false;
            }

            /* reachable talent levels for level up at least 1 */
            return this._pnlTalent.HasTalentSlotForTraining();
        }

        /// <summary>
        /// Accepts the slot card only while the activated slots are below both the configured
        /// maximum and the card's own TriggerThreshold. For example, 2 slots against a threshold of
        /// 2 is rejected.
        /// </summary>
        private bool CheckForTrainSlotCard(CardEntity card)
        {
            if (!EncourageTalentAllowed())
            {
                return false;
            }

            // max threshold
            if (this._player.TotalActivatedTalentSlots >= card.TriggerThreshold)
            {
                return false;
            }

            // no card
            return this._pnlTalent != null;
        }

        private void ShowTrainTalentPreview(CardEntity card)
        {
            // The card's TriggerThreshold is handed to the panel as the preview amount.
            this._pnlTalent.PreviewTalentTraining(card.TriggerThreshold);
        }

        private void ShowTrainSlotPreview()
        {
            // The slot preview always shows one additional slot.
            this._pnlTalent.PreviewTalentSlot(1);
        }

        /// <summary>
        /// Looks for any cooldown card whose Context is "train_talent"; an empty list means no
        /// cooldown.
        /// </summary>
        private bool IsTalentTrainingCoolingDown()
        {
            var cardsInCooldown = this._player.CardsInCooldown;
            if (cardsInCooldown.Count < 1)
            {
                return false;
            }

            foreach (var cardInCooldown in cardsInCooldown)
            {
                if (cardInCooldown.Context != "train_talent")
                {
                    continue;
                }
                return true;
            }
            return false;
        }

        private bool EncourageTalentAllowed()
        {
            var isEncourage = true;
            // The slot limit is read from the stored player configuration on each call.
            var playerConfig = DataStorage.Get<ConfigPlayerEntity>();
            var maxTalentSlots = playerConfig.MaxTalentSlots;
            // check maximum talent
            if (this._player.TotalActivatedTalentSlots >= maxTalentSlots)
            {
                isEncourage = false;
            }

            return isEncourage;
        }

        protected override void SetCardSelector()
        {
            base.SetCardSelector();

            if (this.CardSelectButton == null)
            {
                return;
            }

            SetViewCardContext("player", "talent");
            // The button is disabled only when slots are maxed and talent training is cooling down
            // at the same time; in every other case it is enabled, and each card is then checked
            // on its own by CheckCardPlausibility.
            if (!EncourageTalentAllowed() && IsTalentTrainingCoolingDown())
            {
                this.CardSelectButton.Disable();
            }
            else
            {
                this.CardSelectButton.Enable();
            }
        }

        protected override void ResetCardPreview()
        {
            base.ResetCardPreview();
            // Without a talent panel there is no preview to undo.
            if (this._pnlTalent == null)
            {
                return;
            }
            this._pnlTalent.ResetPreview();
        }
    }
}
