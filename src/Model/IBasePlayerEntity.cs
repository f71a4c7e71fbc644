/*
 * Read-only view of a player that extends IEntity and that IPlayerCardEntity builds on. It gathers
 * personal data, career and season counters, card tallies, float property ratings, and slot
 * strengths per formation position; TempStatus is the only member that can be set through it.
 */
using System;
using System.Collections.Generic;

namespace ELVABEX.MVCS.Model
{
    /// <summary>
    /// Properties for all players.
    /// </summary>
    public interface IBasePlayerEntity : IEntity
    {
        int Age { get; }
        DateTime BirthdayDateTime { get; }
        string Ccode { get; }
        string ClubId { get; }
        string Firstname { get; }
        BasePlayerEntity.FootType Foot { get; }
        /// <summary>
        /// String form of Foot, kept next to the enum value.
        /// </summary>
        string FootAsString { get; }
        int FormTendency { get; }
        int GoalsCareer { get; }
        int GoalsSeason { get; }
        int Height { get; }
        int MatchesPlayedCareer { get; }
        int MatchesPlayedSeason { get; }
        BasePlayerEntity.NatureType Nature { get; }
        string NatureAsString { get; }
        string PicUrl { get; }
        float PropDefence { get; }
        float PropExperience { get; }
        float PropForm { get; }
        float PropFreshness { get; }
        float PropKeeper { get; }
        float PropMidfield { get; }
        float PropOffence { get; }
        float PropStamina { get; }
        float PropWing { get; }
        int RedCardsCareer { get; }
        int RedCardsSeason { get; }
        /// <summary>
        /// Maps each formation position type to an array of float strength values.
        /// </summary>
        Dictionary<FormationTypeEntity.PositionType, float[]> SlotStrengths { get; }
        float Strength { get; }
        string Surname { get; }
        /// <summary>
        /// The only setter on this interface, so callers can change the temporary status through
        /// it.
        /// </summary>
        TmpStatusTypes TempStatus { get; set; }
        int TrikotNumber { get; }
        BasePlayerEntity.PositionType TypeCurrent { get; }
        int YellowCardsCareer { get; }
        int YellowCardsSeason { get; }
        /// <summary>
        /// Returns a label for Foot; it is a separate member from FootAsString.
        /// </summary>
        string GetLabelForFoot();
    }
}
