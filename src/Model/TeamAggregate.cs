/*
 * Holds one club's players, keyed by each player entity's Id, under an Id built from the club Id.
 * Callers add, replace and remove players. The derived team figures are recomputed on every read:
 * each one sorts all players by Strength, then sums the top N strengths or averages a property
 * over the top N. The sort helpers return new lists and leave the dictionary unchanged. The array
 * constructor checks that every player belongs to ClubId; the other mutators do not repeat that
 * check.
 */
namespace ELVABEX.MVCS.Model
{
	public class TeamAggregate : Aggregate, System.Collections.IEnumerable, System.Collections.Generic.IEnumerable<BasePlayerEntity>
	{
		public const string TypeName = "v_datastorageplayer";
		public const string KEY_PLAYER = "players";

		readonly System.Collections.Generic.Dictionary<string, BasePlayerEntity> _players = new System.Collections.Generic.Dictionary<string, BasePlayerEntity>();

		public TeamAggregate (string clubId)
			: base (TeamAggregate.TypeName)
		{
			this.ClubId = clubId;
			Id = BuildId (ClubId);
		}

		public TeamAggregate (string clubId, BasePlayerEntity[] players)
			: base (TeamAggregate.TypeName)
		{
			this.ClubId = clubId;
			Id = BuildId (ClubId);
			foreach (BasePlayerEntity player in players)
			{
				_players.Add(player.Id, player);
			}

			// IsConsistent compares each player's ClubId with this aggregate's. It runs after all
			// players have been added; a duplicate Id would already have made Add throw.
			Postcondition.Check (this.IsConsistent (), "inconsistency in TeamAggregate");
		}

		#region IEnumerable implementation
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return ((System.Collections.IEnumerable)this._players.Values).GetEnumerator ();
		}
		#endregion

		public string ClubId
		{
			get;
			private set;
		}

		/// <summary>
		/// Averages over the 15 strongest players, not the whole squad. Strength11, Strength15 and
		/// Strength25 are sums rather than averages.
		/// </summary>
		public int EnergyAvg
		{
			get
			{
				return UnityEngine.Mathf.RoundToInt(this.CalculateEnergyAvg(15));
			}
		}

		public int MentalAvg
		{
			get
			{
				return UnityEngine.Mathf.RoundToInt(this.CalculateMentalAvg(15));
			}
		}

		public int NumPlayers
		{
			get
			{
				return _players.Count;
			}
		}

		public int StaminaAvg
		{
			get
			{
				return UnityEngine.Mathf.RoundToInt(this.CalculateStaminaAvg(15));
			}
		}

		public int Strength11
		{
			get
			{
				return UnityEngine.Mathf.RoundToInt(this.CalculateStrength(11));
			}
		}

		public int Strength15
		{
			get
			{
				return UnityEngine.Mathf.RoundToInt(this.CalculateStrength(15));
			}
		}

		public int Strength25
		{
			get
			{
				return UnityEngine.Mathf.RoundToInt(this.CalculateStrength(25));
			}
		}

		public void AddOrUpdatePlayer(BasePlayerEntity player)
		{
			if (_players.ContainsKey(player.Id))
			{
				_players[player.Id] = player;
			}
			else
			{
				_players.Add (player.Id, player);
			}
		}

		public void RemovePlayer(BasePlayerEntity player)
		{
			_players.Remove (player.Id);
		}

		public void Clear()
		{
			_players.Clear ();
		}

		/// <summary>
		/// Sums, rather than averages, the first num strengths after a descending sort. With
		/// strengths 80, 70 and 60 and num 11, the loop stops at the end of the list and returns
		/// 210.
		/// </summary>
		private float CalculateStrength(int num = 15)
		{
			float sumStrength = 0f;

			System.Collections.Generic.List<BasePlayerEntity> sorted = this.SortByStrength(true);
			for (int i = 0; i < sorted.Count && i < num; ++i)
			{
				sumStrength += sorted[i].Strength;
			}

			return sumStrength;
		}

		/// <summary>
		/// Averages PropForm over the top num players by Strength, dividing by the count actually
		/// summed: PropForm 4, 5 and 6 for three players gives 5. An empty team returns 0 instead
		/// of dividing by zero. List.Sort is unstable, so when players tie on Strength at the
		/// cutoff, which of them is counted, and so the average, can vary.
		/// </summary>
		private float CalculateMentalAvg(int num = 15)
		{
			float sumForm = 0f;

			System.Collections.Generic.List<BasePlayerEntity> sorted = this.SortByStrength(true);
			int i = 0;
			for (; i < sorted.Count && i < num; ++i)
			{
				sumForm += sorted[i].PropForm;
			}

			if (i > 0)
			{
				return sumForm / i;
			}

			return 0f;
		}

		/// <summary>
		/// Same scheme as CalculateMentalAvg, using PropFreshness instead; EnergyAvg rounds the
		/// result.
		/// </summary>
		private float CalculateEnergyAvg(int num = 15)
		{
			float sumFreshness = 0f;

			System.Collections.Generic.List<BasePlayerEntity> sorted = this.SortByStrength(true);
			int i = 0;
			for (; i < sorted.Count && i < num; ++i)
			{
				sumFreshness += sorted[i].PropFreshness;
			}

			if (i > 0)
			{
				return sumFreshness / i;
			}

			return 0f;
		}

		/// <summary>
		/// Same scheme again, using PropStamina.
		/// </summary>
		private float CalculateStaminaAvg(int num = 15)
		{
			float sumStamina = 0f;

			System.Collections.Generic.List<BasePlayerEntity> sorted = this.SortByStrength(true);
			int i = 0;
			for (; i < sorted.Count && i < num; ++i)
			{
				sumStamina += sorted[i].PropStamina;
			}

			if (i > 0)
			{
				return sumStamina / i;
			}

			return 0f;
		}

		public System.Collections.Generic.List<BasePlayerEntity> SortByType(bool descending = false)
		{
			// Sets the order of the position groups in the output. When descending, the array is
			// re-sorted by descending enum value.
			BasePlayerEntity.PositionType[] typeOrder = new BasePlayerEntity.PositionType[] {
				BasePlayerEntity.PositionType.Kep,
				BasePlayerEntity.PositionType.Def,
				BasePlayerEntity.PositionType.Mid,
				BasePlayerEntity.PositionType.Wng,
				BasePlayerEntity.PositionType.Off
			};

			if (descending)
			{
				System.Array.Sort(typeOrder,
					(BasePlayerEntity.PositionType a, BasePlayerEntity.PositionType b) => {
						return b.CompareTo(a);
					});
			}

			// Players are first ordered by trikot_number and then copied group by group, so within
			// each position they keep that shirt-number order. A player whose TypeCurrent is none
			// of the five listed values is left out of the result.
			System.Collections.Generic.List<BasePlayerEntity> sorted =
				SortByKey("trikot_number", typeof(int), descending);

			// Sort by type
			System.Collections.Generic.List<BasePlayerEntity> listSortedByType = new System.Collections.Generic.List<BasePlayerEntity>();
			foreach (BasePlayerEntity.PositionType type in typeOrder)
			{
				foreach (BasePlayerEntity player in sorted)
				{
					if (player.TypeCurrent == type)
					{
						listSortedByType.Add(player);
					}
				}
			}

			return listSortedByType;
		}

		public System.Collections.Generic.List<BasePlayerEntity> SortByStrength(bool descending = false)
		{
			System.Collections.Generic.List<BasePlayerEntity> sortedList =
				new System.Collections.Generic.List<BasePlayerEntity>(this._players.Values);
			
			// Descending flips the comparer's signs rather than reversing the list. Equal
			// strengths compare as 0, and their relative order is not kept.
			sortedList.Sort(
				(BasePlayerEntity a, BasePlayerEntity b) => {
					if (a.Strength > b.Strength)
					{
						return descending ? -1 : 1;
					}
					if (a.Strength < b.Strength)
					{
						return descending ? 1 : -1;
					}
					return 0;
				});

			return sortedList;
		}

		public System.Collections.Generic.List<BasePlayerEntity> SortByKey(string prop, System.Type type, bool descending = false)
		{
			System.Collections.Generic.List<BasePlayerEntity> sortedList =
				new System.Collections.Generic.List<BasePlayerEntity>(this._players.Values);

			sortedList.Sort(
				(BasePlayerEntity a, BasePlayerEntity b) => {
					// A pair where either entity lacks prop counts as equal.
					if (!a.ContainsKey(prop) || !b.ContainsKey(prop))
					{
						return 0;
					}

					// The type argument only chooses how values are compared; it is not checked
					// against the stored value. Convert.ToInt32 or ToSingle throws if a value
					// cannot be converted, and any type other than string, float or int makes
					// every pair equal.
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

					return 0;
				});

			return sortedList;
		}

		public static string BuildId(string clubId)
		{
			return string.Format ("{0}{1}{2}",
				TeamAggregate.TypeName,
				"/",
				clubId);
		}

		public bool IsConsistent()
		{
			foreach (System.Collections.Generic.KeyValuePair<string, BasePlayerEntity> player in this._players)
			{
				if (player.Value.ClubId != this.ClubId)
				{
					return false;
				}
			}
			return true;
		}

		public BasePlayerEntity GetPlayerByRowId(uint playerId)
		{
			BasePlayerEntity entity;
			// Rebuilds the qualified player Id from the club's shard and the numeric row Id. It
			// uses the licenced_player type when the shard equals "@@@" and player otherwise, and
			// returns null when no player has that Id.
			this._players.TryGetValue(Entity.CombineId(Entity.ExtractShardId(this.ClubId) == "@@@" ? "licenced_player" : "player", Entity.ExtractShardId(this.ClubId), playerId), out entity);

			return entity;
		}

		/// <summary>
		/// Expects the full stored Id, the same key AddOrUpdatePlayer uses; returns null when the
		/// Id is absent.
		/// </summary>
		public BasePlayerEntity GetPlayerByPlayerId (string qualifiedPlayerId)
		{
			BasePlayerEntity entity = null;
			this._players.TryGetValue (qualifiedPlayerId, out entity);
			return entity;
		}

		/// <summary>
		/// Returns the first player found in the requested position, or null. With several matches,
		/// the choice follows dictionary enumeration order.
		/// </summary>
		public BasePlayerEntity GetPlayerByPosition(BasePlayerEntity.PositionType positionType)
		{
			foreach (BasePlayerEntity player in this._players.Values)
			{
				if (player.TypeCurrent == positionType)
				{
					return player;
				}
			}
			return null;
		}


		#region IEnumerable implementation
		public System.Collections.Generic.IEnumerator<BasePlayerEntity> GetEnumerator()
		{
			return ((System.Collections.Generic.IEnumerable<BasePlayerEntity>)this._players.Values).GetEnumerator ();
		}
		#endregion
	}
}
