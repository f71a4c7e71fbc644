using System;

namespace ELVABEX.MVCS.Model
{
    /// <summary>
    /// properties for the health state of a player.
    /// </summary>
    public interface IPlayerHealth
    {
        /// <summary>
        /// Each status flag pairs with a count or a time: BruiseDays, InjuryDays and DopedStamp.
        /// </summary>
        bool Bruised { get; }
        bool Doped { get; }
        bool Injured { get; }
        int InjuryDays { get; }
        int BruiseDays { get; }
        int TypeChangedMalusInDays { get; }
        DateTime DopedStamp { get; }
    }
}
