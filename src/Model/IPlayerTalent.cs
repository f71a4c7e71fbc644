/*
 * Read-only talent data for a player: level, slot progress and counts, a visibility flag and a
 * text form.
 */
using UnityEngine;
using ELVABEX.MVCS.Model;

namespace ELVABEX.MVCS.Model
{
    public interface IPlayerTalent
    {
        string TalentAsString { get; }
        int TalentLevel { get; }
        int TalentSlotProgress { get; }
        int TalentSlotsActivated { get; }
        bool TalentVisible { get; }
        int TotalActivatedTalentSlots { get; }
    }
}
