/*
 * Takes a snapshot of a player's condition, talent and position-type values from an
 * IPlayerCardEntity and lets the training type be edited locally. The constructor fills every
 * field through SetPlayer. ChangeTrainingTypeTo then changes the training type, and optionally the
 * current type, and recomputes the type-change malus from how the two compare. Nothing here writes
 * back to the source player.
 */
using System;

namespace ELVABEX.MVCS.Model
{
    public class PlayerPropsVo
    {
        public PlayerPropsVo(IPlayerCardEntity player)
        {
            SetPlayer(player);
        }

        public float PropFreshness;
        public float PropStamina;
        public float PropForm;
        public int FormTendency;
        public int InjuryDays;
        public bool Doped;
        public DateTime DopedStamp;
        public int TalentLevel;
        public int TalentSlotProgress;
        public int TalentSlotsActivated;
        public int TypeChangedMalusInDays;
        public BasePlayerEntity.PositionType TypeCurrent;
        public BasePlayerEntity.PositionType TrainingType;

        /// <summary>
        /// Copies every field from the given player again, discarding any local training-type
        /// change made before. A null player throws on the first read.
        /// </summary>
        public void SetPlayer(IPlayerCardEntity player)
        {
            PropFreshness = player.PropFreshness;
            PropStamina = player.PropStamina;
            PropForm = player.PropForm;
            FormTendency = player.FormTendency;
            InjuryDays = player.InjuryDays;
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
            // and the malus becomes 0. Without it only TrainingType moves, and the malus becomes
            // 14 if it now differs from TypeCurrent.
            TrainingType = useCard ? TypeCurrent = type : type;
            SetMalus();
        }

        /// <summary>
        /// Activate the typeChangeMalus
        /// </summary>
        private void SetMalus()
        {
            // Types that differ give 14 days and equal types give 0. The result replaces whatever
            // value was copied from the player.
            TypeChangedMalusInDays = TypeCurrent != TrainingType ? 14 : 0;
        }

        public int TotalActivatedTalentSlots
        {
            // Example: talent level 2 with 1 activated slot gives 3.
            get { return TalentLevel + TalentSlotsActivated; }
        }
    }
}
