/*
 * Takes a snapshot of a transfer market player's condition, injury and bruise state, talent and
 * position types from an ITransferMarketEntity, and lets the training type be edited locally. The
 * constructor fills every field through SetPlayer. ChangeTrainingTypeTo changes the training type,
 * and optionally the current type, and then recomputes the type-change malus. Nothing here writes
 * back to the source entity.
 */
using System;
using ELVABEX.MVCS;

namespace ELVABEX.MVCS.Model
{
    public class TransferPlayerPropsVo
    {
        public TransferPlayerPropsVo(ITransferMarketEntity player)
        {
            SetPlayer(player);
        }

        public float PropFreshness;
        public float PropStamina;
        public float PropForm;
        public int FormTendency;
        public int InjuryDays;
        public int BruiseDays;
        public bool Injured;
        public bool Bruised;
        public bool Doped;
        public DateTime DopedStamp;
        public int TalentLevel;
        public int TalentSlotProgress;
        public int TalentSlotsActivated;
        public int TypeChangedMalusInDays;
        public BasePlayerEntity.PositionType TypeCurrent;
        public BasePlayerEntity.PositionType TrainingType;

        /// <summary>
        /// Copies every field from the entity again, discarding any local training-type change made
        /// before. A null entity throws on the first read.
        /// </summary>
        public void SetPlayer(ITransferMarketEntity player)
        {
            PropFreshness = player.PropFreshness;
            PropStamina = player.PropStamina;
            PropForm = player.PropForm;
            FormTendency = player.FormTendency;
            InjuryDays = player.InjuryDays;
            BruiseDays = player.BruiseDays;
            Injured = player.Injured;
            Bruised = player.Bruised;
            Doped = player.Doped;
            DopedStamp = player.DopedStamp;
            TypeCurrent = player.TypeCurrent;
            TrainingType = player.TrainingType;
            TypeChangedMalusInDays = player.TypeChangedMalusInDays;
            TalentLevel = player.TalentLevel;
            TalentSlotProgress = player.TalentSlotProgress;
            TalentSlotsActivated = player.TalentSlotsActivated;
        }

        public string TrainingTypeAsString()
        {
            return BasePlayerEntity.GetPositionTypeAsString(TrainingType);
        }

        /// <summary>
        /// Change the (virtual) trainingposition to another type
        /// </summary>
        public void ChangeTrainingTypeTo(BasePlayerEntity.PositionType type, bool useCard = false)
        {
            // With useCard the chained assignment also sets TypeCurrent, so both types are equal
            // and the malus is cleared. Without it only TrainingType changes.
            TrainingType = useCard ? TypeCurrent = type : type;
            SetMalus();
        }

        /// <summary>
        /// Activate the typeChangeMalus
        /// </summary>
        private void SetMalus()
        {
            // Types that differ give 14 days and equal types give 0. The result replaces the value
            // copied from the entity.
            TypeChangedMalusInDays = TypeCurrent != TrainingType ? 14 : 0;
        }

        public int TotalActivatedTalentSlots
        {
            // Example: talent level 1 with 3 activated slots gives 4. TalentSlotProgress plays no
            // part in the sum.
            get { return TalentLevel + TalentSlotsActivated; }
        }
    }
}
