/*
 * A player card that joins base player data with the health, stats, jersey and talent interfaces.
 * It adds contract length, end and remaining weeks, the available contracts, cards in cooldown,
 * last trade time, nickname, wage and a label for the current type.
 */
using System;
using System.Collections.Generic;

namespace ELVABEX.MVCS.Model
{
    /// <summary>
    /// Interface for a players card entity. (Playercard)
    /// </summary>
    public interface IPlayerCardEntity : IBasePlayerEntity, IPlayerHealth, IPlayerStats, IPlayerStatsEntity, IPlayerJersey,
        IPlayerTalent
    {
        List<PlayerContractsVo> AvailableContracts { get; }
        List<CardInCooldownVo> CardsInCooldown { get; }
        int ContractDuration { get; }
        DateTime ContractEnd { get; }
        int ContractRemainingWeeks { get; }
        int ContractRuntime { get; }
        DateTime LastTrade { get; }
        string Nickname { get; }
        int Wage { get; }
        string GetLabelForCurrentType();
    }
}
