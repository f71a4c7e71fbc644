/*
 * Collects buddylist entities into an aggregate, keeping only the dictionary's values in a list
 * that both enumerators share.
 */
using System.Collections;
using System.Collections.Generic;

namespace ELVABEX.MVCS.Model {
	//--------------------------------------------------------------------------
	public class BuddylistAggregate : Aggregate, IEnumerable<BuddylistEntity> {
		//----------------------------------------------------------------------
		public const string TypeName = "v_buddylistaggregate";

		//----------------------------------------------------------------------
		public BuddylistAggregate(Dictionary<int, BuddylistEntity> buddylists) : base(TypeName) {
			// The int keys are dropped, and list order follows the input dictionary's enumeration
			// order. The same entity stored under two keys is added twice, and a null dictionary
			// throws here.
			foreach (var item in buddylists) {
				_buddylist.Add(item.Value);
			}
		}

		//----------------------------------------------------------------------
		IEnumerator IEnumerable.GetEnumerator() {
			return _buddylist.GetEnumerator();
		}

		//----------------------------------------------------------------------
		public new IEnumerator<BuddylistEntity> GetEnumerator() {
			return _buddylist.GetEnumerator();
		}

		//----------------------------------------------------------------------
		private readonly List<BuddylistEntity> _buddylist = new List<BuddylistEntity>();
	}
}
