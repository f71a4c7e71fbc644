/*
 * Copies the three talent counters from an IPlayerTalent, and SetPlayer can be called again to
 * refresh them. TotalActivatedTalentSlots adds level and activated slots, so level 3 with 2 slots
 * gives 5. TalentSlotProgress plays no part in that sum.
 */
namespace ELVABEX.MVCS.Model
{
    public class PlayerTalentVo
    {
        public int TalentLevel;
        public int TalentSlotProgress;
        public int TalentSlotsActivated;

        public PlayerTalentVo(IPlayerTalent player)
        {
            SetPlayer(player);
        }

        public int TotalActivatedTalentSlots
        {
            get { return TalentLevel + TalentSlotsActivated; }
        }

        public void SetPlayer(IPlayerTalent player)
        {
            TalentLevel = player.TalentLevel;
            TalentSlotProgress = player.TalentSlotProgress;
            TalentSlotsActivated = player.TalentSlotsActivated;
        }
    }
}
