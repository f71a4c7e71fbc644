/*
 * Keeps the transfer players of one market filter, keyed by entity Id, under an aggregate Id built
 * from the filter id. Callers fill it through the constructors or the mutators and read it by
 * enumeration, by row id or through sorted copies. The sort methods return new lists and leave the
 * stored dictionary untouched.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace ELVABEX.MVCS.Model
{
	public class TransfermarketAggregate : Aggregate, IEnumerable<TransferPlayerEntity>
	{
		#region Const

		public const string TypeName = "v_datastoragetransferplayer";

		#endregion

		#region Private vars

		/// <summary>
		/// Keyed by each player's entity Id, so an Id appears at most once.
		/// </summary>
		protected readonly Dictionary<string, TransferPlayerEntity> TransferPlayers = new Dictionary<string, TransferPlayerEntity>();
		
		#endregion

		#region Con / Destructors

		public TransfermarketAggregate(TransfermarketFilterVo vo) : base(TypeName)
		{
			Id = BuildId(vo.Id);
		}

        public TransfermarketAggregate(string filterId) : base(TypeName)
        {
            Id = BuildId(filterId);
        }

		/// <summary>
		/// Dictionary.Add throws on duplicate player Ids in the array, unlike AddOrUpdate.
		/// </summary>
		public TransfermarketAggregate(TransfermarketFilterVo vo, TransferPlayerEntity[] transferPlayers)
            : base(TypeName)
		{
			Id = BuildId(vo.Id);

			foreach (TransferPlayerEntity transferPlayer in transferPlayers)
			{
				TransferPlayers.Add(transferPlayer.Id, transferPlayer);
			}
		}

		#endregion

		#region IEnumerable interface implementation

		/// <summary>
		/// The non-generic enumerator yields the same dictionary values as the generic
		/// GetEnumerator.
		/// </summary>
		IEnumerator IEnumerable.GetEnumerator()
		{
			return TransferPlayers.Values.GetEnumerator();
		}

		#endregion

		#region Public

		public static string BuildId(string filterId)
		{
			// For example, filter id "abc" gives "v_datastoragetransferplayer/abc".
			return String.Format("{0}{1}{2}", TypeName, "/", filterId);
		}

		/// <summary>
		/// Removal goes by Id, so an absent player is a no-op.
		/// </summary>
		public void RemovePlayer(TransferPlayerEntity transferPlayer)
		{
			TransferPlayers.Remove(transferPlayer.Id);
		}

		/// <summary>
		/// Unlike AddOrUpdate, players whose Id is not already stored are ignored.
		/// </summary>
		public void UpdateOnly(TransferPlayerEntity transferPlayer)
		{
			if (TransferPlayers.ContainsKey(transferPlayer.Id))
				TransferPlayers[transferPlayer.Id] = transferPlayer;
		}

        public void AddOrUpdate(TransferPlayerEntity transferPlayer)
        {
            if (TransferPlayers.ContainsKey(transferPlayer.Id))
                TransferPlayers[transferPlayer.Id] = transferPlayer;
            else
                TransferPlayers.Add(transferPlayer.Id, transferPlayer);
        }

		public void Clear()
		{
			TransferPlayers.Clear();
		}

		/// <summary>
		/// Groups players by position in the order Kep, Def, Mid, Wng, Off, and within each group
		/// by trikot number. Players whose TypeCurrent is none of these five are left out. With
		/// descending set, the position list is re-sorted by the enum's underlying values, and
		/// jersey numbers run high to low.
		/// </summary>
		public List<ITransferMarketEntity> SortByType(bool descending = false)
		{
			var sortList = new BasePlayerEntity.PositionType[]
							   {
								   BasePlayerEntity.PositionType.Kep, BasePlayerEntity.PositionType.Def,
								   BasePlayerEntity.PositionType.Mid, BasePlayerEntity.PositionType.Wng,
								   BasePlayerEntity.PositionType.Off
							   };
			if (descending)
				Array.Sort(sortList, (a, b) => b.CompareTo(a));
			List<TransferPlayerEntity> sortedBeforeByTrikot = SortByKey("trikot_number", typeof (int), descending);
			List<ITransferMarketEntity> sought = new List<ITransferMarketEntity>();
			foreach (BasePlayerEntity.PositionType pos in sortList)
			{
				foreach (TransferPlayerEntity p in sortedBeforeByTrikot)
				{
					if (p.TypeCurrent == pos)
						sought.Add(p);
				}
			}
			return sought;
		}

		public List<TransferPlayerEntity> SortByStrength(bool descending = false)
		{
			var list = new List<TransferPlayerEntity>(TransferPlayers.Values);
			list.Sort((a, b) =>
			{
				if (a.Strength > b.Strength)
					return descending ? -1 : 1;
				if (a.Strength < b.Strength)
					return descending ? 1 : -1;
				return 0;
			});
			return list;
		}

	    /// <summary>
	    /// Works on a copy of the values. If either player lacks the key, the pair compares equal.
	    /// Equal numbers and unlisted types fall through to 0. Strings compare ordinally, with
	    /// operands swapped for descending. DateTime keys are read as Unix timestamps and converted
	    /// through GameConversion. Non-numeric values for numeric types make Convert throw.
	    /// </summary>
	    public List<TransferPlayerEntity> SortByKey(string prop, Type type, bool descending = false)
		{
			var list = new List<TransferPlayerEntity>(TransferPlayers.Values);
			list.Sort((a, b) =>
			{
				if (!a.ContainsKey(prop) || !b.ContainsKey(prop))
					return 0;
				if (type == typeof(string))
				{
					var refresh = descending ? b[prop].ToString() : a[prop].ToString();
					var pref = descending ? a[prop].ToString() : b[prop].ToString();
					return String.Compare(refresh, pref, StringComparison.Ordinal);
				}
			    if (type == typeof(float))
				{
					if (Convert.ToSingle(a[prop]) > Convert.ToSingle(b[prop]))
                        return descending ? -1 : 1;
                    if (Convert.ToSingle(a[prop]) < Convert.ToSingle(b[prop]))
                        return descending ? 1 : -1;
				}
				if (type == typeof(int))
				{
                    if (Convert.ToInt32(a[prop]) > Convert.ToInt32(b[prop]))
                        return descending ? -1 : 1;
                    if (Convert.ToInt32(a[prop]) < Convert.ToInt32(b[prop]))
                        return descending ? 1 : -1;
				}
				if (type == typeof(DateTime))
				{
					var aTime = GameConversion.UnixTimestampToDateTime(Convert.ToUInt32(a[prop]));
					var bTime = GameConversion.UnixTimestampToDateTime(Convert.ToUInt32(b[prop]));
					if (aTime > bTime)
						return descending ? -1 : 1;
					if (aTime < bTime)
						return descending ? 1 : -1;
				}
				return 0;
			});
			return list;
		}

		public TransferPlayerEntity GetPlayerByRowId(uint playerId)
		{
			// Rebuilds the Id from "transferplayer" and the row id. It returns null when no stored
			// player matches.
			var id = Entity.CombineId(TransferPlayerEntity.TypeName, playerId);
			TransferPlayers.TryGetValue(id, out TransferPlayerEntity tp);
			return tp;
		}

		#endregion

		#region Accessors / Mutators

		public int NumPlayers { get { return TransferPlayers.Count; } }

		#endregion

		#region IEnumerable<TransferPlayerEntity> interface implementation

		public IEnumerator<TransferPlayerEntity> GetEnumerator()
		{
			return TransferPlayers.Values.GetEnumerator();
		}

		#endregion
	}
}
