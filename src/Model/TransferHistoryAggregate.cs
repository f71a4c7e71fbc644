/*
 * Holds one club's transfer history entries, keyed by each entity's Id, under an Id built from the
 * club Id. Entries are added, replaced, removed or cleared in place. The sort methods copy the
 * values into a new list, so the stored dictionary keeps its own order. Unlike TeamAggregate, no
 * check ties the entries to ClubId.
 */
namespace ELVABEX.MVCS.Model
{
	public class TransferHistoryAggregate : Aggregate, System.Collections.IEnumerable, System.Collections.Generic.IEnumerable<TransferHistoryEntity>
	{
		public const string TypeName = "v_datastoragetransferhistory";
		public const string KEY_TRANSFER_HISTRORY = "transfer_history";

		readonly System.Collections.Generic.Dictionary<string, TransferHistoryEntity> _transferHistories = new System.Collections.Generic.Dictionary<string, TransferHistoryEntity>();

		public TransferHistoryAggregate (string clubId)
			: base (TransferHistoryAggregate.TypeName)
		{
			this.ClubId = clubId;
			Id = BuildId (ClubId);
		}

		public TransferHistoryAggregate (string clubId, TransferHistoryEntity[] transferHistories)
			: base (TransferHistoryAggregate.TypeName)
		{
			this.ClubId = clubId;
			Id = BuildId (ClubId);

			foreach (TransferHistoryEntity tHistory in transferHistories)
			{
				// Dictionary.Add throws ArgumentException when two entries share an Id;
				// AddOrUpdateHistoryPlayer replaces the entry instead.
				_transferHistories.Add(tHistory.Id, tHistory);
			}
		}

		#region IEnumerable implementation
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return ((System.Collections.IEnumerable)this._transferHistories.Values).GetEnumerator ();
		}
		#endregion

		public static string BuildId(string clubId)
		{
			return string.Format ("{0}{1}{2}",
				TransferHistoryAggregate.TypeName,
				"/",
				clubId);
		}

		public string ClubId
		{
			get;
			private set;
		}

		public void RemovePlayer(TransferHistoryEntity transferPlayer)
		{
			// Removes by the entity's Id; an Id that is not present is ignored.
			_transferHistories.Remove(transferPlayer.Id);
		}

		/// <summary>
		/// Defaults to descending, so the latest TransferStamp comes first. Entries with equal
		/// stamps compare as 0 and may come out in any order.
		/// </summary>
		public System.Collections.Generic.List<TransferHistoryEntity> SortByTranserStamp(bool descending = true)
		{
			System.Collections.Generic.List<TransferHistoryEntity> sortedList = new System.Collections.Generic.List<TransferHistoryEntity>(this._transferHistories.Values);

			sortedList.Sort(
				(TransferHistoryEntity a, TransferHistoryEntity b) => {
					if (a.TransferStamp > b.TransferStamp)
					{
						return descending ? -1 : 1;
					}
					if (a.TransferStamp < b.TransferStamp)
					{
						return descending ? 1 : -1;
					}
					return 0;
				});

			return sortedList;
		}

		public System.Collections.Generic.List<TransferHistoryEntity> SortByKey(string prop, System.Type type, bool descending = false)
		{
			System.Collections.Generic.List<TransferHistoryEntity> sortedList =
				new System.Collections.Generic.List<TransferHistoryEntity>(this._transferHistories.Values);

			sortedList.Sort(
				(TransferHistoryEntity a, TransferHistoryEntity b) => {
					if (!a.ContainsKey(prop) || !b.ContainsKey(prop))
					{
						return 0;
					}

					// The string, float and int branches work as in TeamAggregate.SortByKey. A
					// pair where either entry lacks prop, or a type not handled here, compares as
					// equal.
					if (type == typeof(string))
					{
						var first = descending ? b[prop].ToString() : a[prop].ToString();
						var second = descending ? a[prop].ToString() : b[prop].ToString();
						return string.Compare(first, second, System.StringComparison.Ordinal);
					}

					if (type == typeof(float))
					{
						if (System.Convert.ToSingle(a[prop]) > System.Convert.ToSingle(b[prop]))
						{
							return descending ? -1 : 1;
						}
						if (System.Convert.ToSingle(a[prop]) < System.Convert.ToSingle(b[prop]))
						{
							return descending ? 1 : -1;
						}
					}

					if (type == typeof(int))
					{
						if (System.Convert.ToInt32(a[prop]) > System.Convert.ToInt32(b[prop]))
						{
							return descending ? -1 : 1;
						}
						if (System.Convert.ToInt32(a[prop]) < System.Convert.ToInt32(b[prop]))
						{
							return descending ? 1 : -1;
						}
					}

					// This branch expects the raw value to be an unsigned Unix timestamp:
					// Convert.ToUInt32 throws on negative or non-numeric values. Both sides go
					// through the same GameConversion call before they are compared.
					if (type == typeof(System.DateTime))
					{
						System.DateTime first = GameConversion.UnixTimestampToDateTime(System.Convert.ToUInt32(a[prop]), false);
						System.DateTime second = GameConversion.UnixTimestampToDateTime(System.Convert.ToUInt32(b[prop]), false);
						if (first > second)
						{
							return descending ? -1 : 1;;
						}
						if (first < second)
						{
							return descending ? 1 : -1;
						}
					}

					return 0;
				});

			return sortedList;
		}

		public void AddOrUpdateHistoryPlayer(TransferHistoryEntity historyPlayer)
		{
			// Keyed by Id, so a second entry with the same Id replaces the first and NumPlayers
			// stays the same.
			if (_transferHistories.ContainsKey(historyPlayer.Id))
			{
				_transferHistories[historyPlayer.Id] = historyPlayer;
			}
			else
			{
				_transferHistories.Add (historyPlayer.Id, historyPlayer);
			}
		}

		public void Clear()
		{
			_transferHistories.Clear ();
		}

		public int NumPlayers
		{
			get
			{
				return _transferHistories.Count;
			}
		}

		#region IEnumerable implementation
		public System.Collections.Generic.IEnumerator<TransferHistoryEntity> GetEnumerator()
		{
			return ((System.Collections.Generic.IEnumerable<TransferHistoryEntity>)this._transferHistories.Values).GetEnumerator ();
		}
		#endregion
	}
}
