/*
 * Holds a league table as an array of LeagueEntity rows kept in Position order, and reads its
 * country code, season, layer and division from the first row. For the league type, the
 * constructor requires exactly 12 rows and positive season, layer and division. It then builds the
 * Id, sorts the rows and checks that their positions run 1 to 12. Other types only build the Id
 * and sort. GetRow and ChangeRow take 1-based row numbers, and enumeration yields rows in their
 * current order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ELVABEX.Tools;

namespace ELVABEX.MVCS.Model {

	public class LivetableAggregate : Aggregate, IEnumerable<LeagueEntity> {
		public const string TypeName = "v_live_table";

		public const int ClubsPerLeague = 12;
		public const string TypeLeague = "league";
		public const string TypeIntMasters = "masters";

		private LeagueEntity[] Rows;

		public LivetableAggregate(LeagueEntity[] rows, string type = TypeLeague) : base(TypeName) {
			if (type == TypeLeague) {
				Precondition.Check(rows.Length == ClubsPerLeague, "invalid number of rows");
				Precondition.Check(rows[0].Season > 0 && rows[0].Layer>0 && rows[0].Division>0,
					"invalid season, layer or division");
				Id = BuildId(rows[0].Ccode, rows[0].Season, rows[0].Layer, rows[0].Division);
				Rows = rows;
				// Sorting must come before the consistency check, which compares each array index
				// with that row's Position.
				Sort();
				Postcondition.Check(IsConsistent(), "inconsistency in LeagueAggregate");
			} else {
				// Row count and positions are not checked here, but rows must still hold at least
				// one entry.
				Id = BuildId(rows[0].Ccode ,rows[0].Season, rows[0].Layer, rows[0].Division);
				Rows = rows;
				Sort();
			}
		}

		IEnumerator IEnumerable.GetEnumerator() {
			return Rows.GetEnumerator();
		}

		#region accessors:

		public string Ccode {
			get {
				return Rows[0].Ccode;
			}
		}

		public int Season {
			get {
				return Rows[0].Season;
			}
		}

		public int Layer {
			get {
				return Rows[0].Layer;
			}
		}

		public 	int Division {
			get {
				return Rows[0].Division;
			}
		}

		public LeagueEntity[] Table {
			get {
				return Rows;
			}
			private set {
				if(value==null)
					throw new ArgumentNullException("value");
				Rows = value;
			}
		}
		#endregion

		//returns "v_live_table/season/layer/division"
		public static string BuildId(string ccode, int season, int layer, int division) {
			// For example, season 3, layer 1 and division 2 give "v_live_table/3/1/2"; ccode plays
			// no part in the result.
			return TypeName + "/" + season + "/" + layer + "/" + division;
		}


		public LeagueEntity GetRow(int num) {
			Precondition.Check(num >= 1 && num <= ClubsPerLeague, "row must be between 1 and " + ClubsPerLeague);
			return Rows[num-1];
		}
		public void ChangeRow(int num, LeagueEntity e) {
			Precondition.Check(num >= 1 && num <= ClubsPerLeague, "row must be between 1 and " + ClubsPerLeague);
			// ChangeRow does not re-sort, so e must carry Position num or the postcondition check
			// fails.
			Rows[num-1] = e;
			Postcondition.Check(IsConsistent(), "inconsistency in LeagueAggregate");
		}

		/// <summary>
		/// Sorts the table by Position.
		/// </summary>
		/// <returns><c>true</c> if the order of the rows changed; otherwise, <c>false</c>.</returns>
		public bool Sort() {
			var rowsBeforeSort = (LeagueEntity[])Rows.Clone();
			Array.Sort(Rows, (e1, e2) => e1.Position.CompareTo(e2.Position));
			// The pre-sort clone is needed because Array.Sort reorders Rows in place.
			return !ArrayUtils.EqualContentAndOrder(rowsBeforeSort, Rows);
		}

		/// <summary>
		/// Determines whether this instance is consistent internally and is consistent with provided data.
		/// </summary>
		/// <returns><c>true</c> if this instance is consistent; otherwise, <c>false</c>.</returns>
		public bool IsConsistent() {
			var i = 0;
			for (; i < Rows.Length; i++) {
				// Index 0 must hold Position 1, index 1 Position 2, and so on.
				if (i + 1 != Rows[i].Position) {
					return false;
				}
			}
			// This also rejects any length other than 12, including an empty array, where i stays
			// 0.
			if (i != ClubsPerLeague) {
				return false;
			}
			return true;
		}

		public IEnumerator<LeagueEntity> GetEnumerator() {
			// A one-dimensional array implements the generic enumerable interface, so its
			// generic enumerator is used.
			return ((IEnumerable<LeagueEntity>)Rows).GetEnumerator();
		}
	}
}
