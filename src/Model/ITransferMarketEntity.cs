/*
 * Describes a player offered on the transfer market by adding read-only auction state to the
 * player interfaces: current and agent bids, bid count, bidder, start price, flags, bid history
 * and a timestamp. Through IDictionary<string, object>, an implementation is also a string-keyed
 * map.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using ELVABEX.MVCS.Model;

namespace ELVABEX.MVCS.Model
{
    public interface ITransferMarketEntity : IModel, IEntity, IPlayerHealth, IEnumerable<KeyValuePair<string, object>>, ICollection<KeyValuePair<string, object>>, IDictionary<string, object>, IPlayerJersey, IPlayerCardEntity, IBasePlayerEntity, IPlayerMarketValuesEntity, IPlayerStats, IPlayerTalent, IPlayerStatsEntity
    {
      
        int ActualBid { get; }

        int AgentMaxBid { get; }

        int BidCounter { get; }

        int BidderClubId { get; }

        bool BiddingOn { get; }

        bool Finished { get; }

        /// <summary>
        /// Takes the caller's own club id as a string, while BidderClubId is an int.
        /// </summary>
        bool HighestBidder(string ownClubId);

        bool Observing { get; }


        int StartPreis { get; }


        int GetMinBidAmount(string ownClubId, float bidPct);


        bool HasAllowedStrength { get; }

        string NeededBuildingName { get; }

        List<Dictionary<string, object>> BidList { get; }

        DateTime TransferStamp { get; }
    }
}
