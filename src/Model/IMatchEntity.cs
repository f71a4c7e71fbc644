/*
 * Read-only match data: the two clubs and their formations, kickoff, league placement, result and
 * statistics. Its methods ask whether a given club has made its formation and whether the match is
 * running at a given GameTime.
 */
using System;

namespace ELVABEX.MVCS.Model
{
    public interface IMatchEntity
    {
        string Ccode { get; }
        string Club1Id { get; }
        string Club1Name { get; }
        string Club2Id { get; }
        string Club2Name { get; }
        int Division { get; }
        string Formation1Id { get; }
        string Formation2Id { get; }
        string Id { get; }
        bool IsBye { get; }
        bool IsPlayed { get; }
        DateTime KickoffStamp { get; }
        int Layer { get; }
        string LeagueId { get; }
        MatchType MatchType { get; }
        int Number { get; }
        QuadrantStrengthsRatioVo QuadrandStrengths { get; }
        MatchResultVo Result { get; }
        int Season { get; }
        MatchStatsVo Stats { get; }

        bool IsFormationMade(string clubId);
        bool IsRunning(GameTime gameTime);
    }
}
