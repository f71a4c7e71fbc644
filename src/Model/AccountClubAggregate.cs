/*
 * Wraps an array of account-club entities in one aggregate of type TypeName. Each entity is stored
 * under the text of the row id extracted from its Id. Both enumerators walk these stored entities
 * rather than the input array.
 */
using System.Collections;
using System.Collections.Generic;

using ELVABEX.MVCS.Model;

namespace ELVABEX.MVCS.Model {
	//--------------------------------------------------------------------------
	public class AccountClubAggregate : Aggregate, IEnumerable<AccountClubEntity> {
		//----------------------------------------------------------------------
		public const string TypeName = "v_datastorageaccountclubs";

		//----------------------------------------------------------------------
		public AccountClubAggregate(AccountClubEntity[] cards) : base(TypeName) {
			// A null array throws here. Two cards with the same extracted row id make
			// Dictionary.Add throw an ArgumentException, so row ids must be unique.
			foreach (var card in cards) {
				_accountClubs.Add(Entity.ExtractRowId(card.Id).ToString(), card);
			}
		}

		//----------------------------------------------------------------------
		IEnumerator IEnumerable.GetEnumerator() {
			return _accountClubs.Values.GetEnumerator();
		}

		//----------------------------------------------------------------------
		public new IEnumerator<AccountClubEntity> GetEnumerator() {
			return _accountClubs.Values.GetEnumerator();
		}

		//----------------------------------------------------------------------
		private readonly Dictionary<string, AccountClubEntity> _accountClubs = new Dictionary<string, AccountClubEntity>();
	}
}
