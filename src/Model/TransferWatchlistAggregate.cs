/*
 * Holds the transfer watchlist types: a bare aggregate type, a config entity with bid and
 * observation limits, and the watchlist entity. The watchlist entity reads its data from the
 * nested "value" ASObject. GetWatchlistplayers extracts the "v_transferplayer" record of each
 * entry in "watchlistEntries". The public members build TransfermarketAggregate instances from
 * those players, either in entry order or grouped by bidding state and sorted by end time.
 */
using System;
using System.Collections.Generic;

namespace ELVABEX.MVCS.Model
{
	public class TransferWatchlistAggregate : Aggregate
	{
		#region Const

		public const string TypeName = "v_datastoragetransferwatchlist";

		#endregion

		#region Con / Destructors

		public TransferWatchlistAggregate() : base(TypeName) { }

		#endregion
	}

	public class TransferWatchlistConfigEntity : Entity
	{
		#region Const

		public const string TypeName = "config";

		#endregion

		#region Con / Destructors

		public TransferWatchlistConfigEntity(IDictionary<string, object> dict) : base(TypeName, TypeName, dict) { }

		#endregion

		#region Properties

		public int MaxBidSlots { get { return MapToInt("max_bid_slots"); } }
		public int MaxObservationsAllowed { get { return MapToInt("max_transfer_player_observe"); } }
		public int MaxObserveSlots { get { return MapToInt("max_observe_slots"); } }
		public int MaxTransferplayerBid { get { return MapToInt("max_transfer_player_bid"); } }
		public float NextBidPct { get { return MapToFloat("next_bid_pct"); } }

		#endregion

	}

	public class TransferWatchlistEntity : Entity
	{
		#region Const

		public const string ResultTypeName = "result";

		public const string TypeName = "transferwatchlist";

		#endregion

		#region Con / Destructors

		public TransferWatchlistEntity(System.Collections.Generic.IDictionary<string, object> dict) : base(TypeName, TypeName, dict) { }

		#endregion

        #region Properties

        /// <summary>
        /// Comes from the "config" entry of the nested "value" object. The result is null when that
        /// entry is absent, and the cast throws when the stored object is not an Entity.
        /// </summary>
        public TransferWatchlistConfigEntity ConfigEntity { get { return (TransferWatchlistConfigEntity)MapToEntity("config"); } }
        /// <summary>
        /// Re-extracts the whole watchlist on every read.
        /// </summary>
        public int NumObserverPlayers { get { return GetWatchlistplayers().Count; } }
        public TransfermarketAggregate WatchListAsAggregate { get { return GetWatchlistAsAggregate(); } }
		public System.Collections.Generic.List<TransferPlayerEntity> WatchListEntities { get { return GetWatchlistplayers(); } } 

		/// <summary>
		/// Each player lands in the first bucket that matches, in this order: own club leads,
		/// bidding on, auction still running, ended. The buckets are then added in that order, each
		/// sorted by TransferStamp, so the aggregate is filled in that sequence.
		/// </summary>
		public TransfermarketAggregate GetSortedWatchlistAsAggregate(string clubId, System.DateTime utcNow)
		{
            // The aggregate Id comes from TransfermarketAggregate.BuildId, giving
            // "v_datastoragetransferplayer/transferwatchlist".
            var wlAggregate = new TransfermarketAggregate(TypeName);
            var wlPlayers = GetWatchlistplayers();
			if (wlPlayers.Count > 0)
			{
				var highestBidder = new System.Collections.Generic.List<TransferPlayerEntity>();
				var biddingOn = new System.Collections.Generic.List<TransferPlayerEntity>();
				var notHighestBidder = new System.Collections.Generic.List<TransferPlayerEntity>();
				var auctionEnded = new System.Collections.Generic.List<TransferPlayerEntity>();
				foreach (var wlPlayer in wlPlayers)
				{
                    if (wlPlayer.HighestBidder(clubId))
					{
                        highestBidder.Add(wlPlayer);
					}
                    else if (wlPlayer.BiddingOn)
					{
                        biddingOn.Add(wlPlayer);
					}
                    else if (!wlPlayer.IsEnded(utcNow))
					{
						notHighestBidder.Add(wlPlayer);
					}
					else
					{
						auctionEnded.Add(wlPlayer);
					}
				}
				AddListToAggregate(wlAggregate, highestBidder);
				AddListToAggregate(wlAggregate, biddingOn);
				AddListToAggregate(wlAggregate, notHighestBidder);
				AddListToAggregate(wlAggregate, auctionEnded);
            }
            return wlAggregate;
        }

		#endregion

		#region Public

		/// <summary>
		/// Each player is wrapped in a new TransferPlayerEntity built from the existing one before
		/// insertion. A later player with the same Id replaces the earlier one.
		/// </summary>
		static void AddListToAggregate(TransfermarketAggregate aggregate, System.Collections.Generic.List<TransferPlayerEntity> list)
		{
			var sortedList = SortByTransferstamp(list);
			foreach (var tpEntity in sortedList)
			{
				var tp = new TransferPlayerEntity(tpEntity);
				aggregate.AddOrUpdate(tp);
			}
		}

		/// <summary>
		/// Sorts the caller's list in place, earliest stamp first, and returns that same list.
		/// List.Sort is not stable, so players with equal stamps may change order.
		/// </summary>
		static System.Collections.Generic.IEnumerable<TransferPlayerEntity> SortByTransferstamp(System.Collections.Generic.List<TransferPlayerEntity> list)
		{
			list.Sort((a, b) =>
			{
				if (a.TransferStamp > b.TransferStamp)
					return 1;
				if (a.TransferStamp < b.TransferStamp)
					return -1;
				return 0;
			});
			return list;
		}

		#endregion

		#region Instance methods

        /// <summary>
        /// Same wrapping as AddListToAggregate, but without grouping or sorting. Players are added
        /// in watchlistEntries order.
        /// </summary>
        TransfermarketAggregate GetWatchlistAsAggregate()
        {
			var wlAggregate = new TransfermarketAggregate(TypeName);
            var wlPlayers = GetWatchlistplayers();
			if (wlPlayers.Count > 0)
			{
				foreach (var wlPlayer in wlPlayers)
				{
					var tp = new TransferPlayerEntity(wlPlayer);
                    wlAggregate.AddOrUpdate(tp);
                }
            }
            return wlAggregate;
        }

	    /// <summary>
	    /// Entries without a "v_transferplayer" key are skipped. The first entry that is not an
	    /// ASObject ends the scan and returns only the players found so far.
	    /// </summary>
	    System.Collections.Generic.List<TransferPlayerEntity> GetWatchlistplayers()
		{
			var list = new System.Collections.Generic.List<TransferPlayerEntity>();
            object watchlistEntries = MapValueObjToType("watchlistEntries");
            object[] entriesObject = watchlistEntries as object[];
			if (entriesObject == null)
                return list;
            foreach (var entry in entriesObject)
			{
				FluorineFx.ASObject entryAsAsObject = entry as FluorineFx.ASObject;
				if (entryAsAsObject == null)
					return list;
				foreach (var aso in entryAsAsObject)
				{
					if (aso.Key == "v_transferplayer")
					{
						var transferPlayer = entryAsAsObject["v_transferplayer"] as System.Collections.Generic.Dictionary<string, object>;
						list.Add(new TransferPlayerEntity(transferPlayer));
						break;
					}
				}
			}
			return list;
		}

	    protected Entity MapToEntity(string key)
	    {
	        object val = MapValueObjToType(key);
            return (Entity)val;
	    }

        /// <summary>
        /// Reads a key from the nested "value" ASObject. It returns null when "value" is missing or
        /// not an ASObject, or when the key is missing or null. With no type given, the raw value
        /// comes back. String, int and float are converted, so a stored "5" with typeof(int) gives
        /// 5, and any other type gives null.
        /// </summary>
        protected object MapValueObjToType(string key, Type type = null)
        {
            if (!ContainsKey("value"))
                return null;
            FluorineFx.ASObject aso = this["value"] as FluorineFx.ASObject;
            if (aso == null)
                return null;
            if (!aso.ContainsKey(key))
                return null;
            object val;
            aso.TryGetValue(key, out val);
	        if (val == null)
                return null;
	        if (type == typeof(string))
	        {
	            return Convert.ToString(val);
	        }
	        if (type == typeof(int))
	        {
	            return Convert.ToInt32(val);
	        }
	        if (type == typeof(float))
	        {
	            return Convert.ToSingle(val);
	        }
	        return type == null ? val : null;
        }

		#endregion
    }
}
