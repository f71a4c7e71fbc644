/*
 * Groups the stats_player entities of one player under an Id built from that player Id, keyed by
 * each entity's own Id. Callers can enumerate the entities or pick one by its SaveStamp. The
 * lookups scan the dictionary, so when several entries match, the one returned follows dictionary
 * enumeration order.
 */
namespace ELVABEX.MVCS.Model
{
	public class StatsPlayerAggregate : Aggregate, System.Collections.IEnumerable, System.Collections.Generic.IEnumerable<StatsPlayerEntity>
	{
		public const string TypeName = "stats_player";

		private readonly System.Collections.Generic.Dictionary<string, StatsPlayerEntity> StatsPlayers = new System.Collections.Generic.Dictionary<string, StatsPlayerEntity>();

		public StatsPlayerAggregate (string playerId, StatsPlayerEntity[] statsPlayers) : base (StatsPlayerAggregate.TypeName)
		{
			this.PlayerId = playerId;
			this.Id = StatsPlayerAggregate.BuildId (this.PlayerId);
			foreach (StatsPlayerEntity statsPlayer in statsPlayers)
			{
				// Dictionary.Add throws ArgumentException if two entities share an Id.
				this.StatsPlayers.Add (statsPlayer.Id, statsPlayer);
			}
		}

		#region IEnumerable implementation
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return ((System.Collections.IEnumerable)this.StatsPlayers.Values).GetEnumerator ();
		}
		#endregion

		public string PlayerId
		{
			get;
			private set;
		}

		public int NumStats
		{
			get
			{
				return this.StatsPlayers.Count;
			}
		}

		/// <summary>
		/// Returns the first entry for playerId with a positive SaveStamp, or null if there is
		/// none. The argument is matched against each entity's PlayerId, not against this
		/// aggregate's PlayerId.
		/// </summary>
		public StatsPlayerEntity GetYesterdayForPlayer(string playerId)
		{
			foreach (System.Collections.Generic.KeyValuePair<string, StatsPlayerEntity> entry in this.StatsPlayers)
			{
				if (entry.Value.PlayerId == playerId && entry.Value.SaveStamp > 0)
				{
					return entry.Value;
				}
			}
			return null;
		}

		/// <summary>
		/// Complement of the method above: an entry with SaveStamp 0 is returned here and never
		/// there.
		/// </summary>
		public StatsPlayerEntity GetLastWeekForPlayer(string playerId)
		{
			foreach (System.Collections.Generic.KeyValuePair<string, StatsPlayerEntity> entry in this.StatsPlayers)
			{
				if (entry.Value.PlayerId == playerId && entry.Value.SaveStamp <= 0)
				{
					return entry.Value;
				}
			}
			return null;
		}

		public static string BuildId (string playerId)
		{
			return string.Format ("{0}{1}{2}",
				StatsPlayerAggregate.TypeName,
				"/",
				playerId
			);
		}

		#region IEnumerable implementation
		public System.Collections.Generic.IEnumerator<StatsPlayerEntity> GetEnumerator()
		{
			return this.StatsPlayers.Values.GetEnumerator ();
		}
		#endregion
	}
}
