/*
 * Presents one account row as typed properties over its key/value map. The constructor requires an
 * account_id entry and a non-empty Id. Most getters read one field each, while CurrentStatus and
 * Nickname translate raw values into an enum member or a label key.
 */
using System;
using System.Collections.Generic;

namespace ELVABEX.MVCS.Model {
	//--------------------------------------------------------------------------
	public class AccountEntity : Entity {
		//----------------------------------------------------------------------
		public enum Status {
			/// <summary>
			/// CurrentStatus only ever produces Active or Unknown; no status string here maps to
			/// the other members.
			/// </summary>
			Registered,
			Validated,
			Active,
			Denied,
			Closed,
			Deferred,
			Inactive,
			Delayed,
			TgpayDisabled,
			Deleted,
			DeletionRequested,
			Unknown
		}

		//----------------------------------------------------------------------
		public const string TypeName = "account";

		//----------------------------------------------------------------------
		public AccountEntity(IDictionary<String, object> dictParams) : base(TypeName, dictParams) {
			// Both the account_id key and a non-empty Id must hold, with ModelInvalidKeyException
			// passed as the failure.
			Assertion.Check(ContainsKey("account_id") && Id.Length > 0, new ModelInvalidKeyException());
		}

		//----------------------------------------------------------------------
		public DateTime AccountClosedStamp { get { return MapToDateTime("closed_stamp", new DateTime()); } }
		public int ActivityStatus { get { return MapToInt("activity_status", 0); } }
		public string Alias { get { return MapToString("alias", string.Empty); } }
		public string CcodeRegistration { get { return MapToString("reg_ccode", string.Empty); } }
		//----------------------------------------------------------------------
		public Status CurrentStatus {
			get {
				// Convert.ToString turns a null entry into an empty string, which then falls
				// through to Unknown.
				string statusStr = Convert.ToString(this["status"]);

				// The comparison is exact and case-sensitive: "active" gives Active, while
				// "Active", "closed" or an empty string all give Unknown.
				switch (statusStr) {
				case "active": return Status.Active;
				default: return Status.Unknown;
				}
			}
		}

		//----------------------------------------------------------------------
		public bool IsOnline { get { return MapToBool("v_online", false); } }
		public bool IsPremium { get { return MapToBool("v_is_premium", false); } }
		//----------------------------------------------------------------------
		public string LanguageCode { get { return MapToString("lcode", string.Empty); } }
		public DateTime LastLoginStamp { get { return MapToDateTime("last_login", new DateTime()); } }
		//----------------------------------------------------------------------
		public string Nickname { get { return GetNickname(NicknameId); } }
		public int NicknameId { get { return MapToInt("nickname_id", 0); } }
        public DateTime PremiumUntil { get { return MapToDateTime("package_duration", new DateTime()); } }
		public string Role { get { return MapToString("role", string.Empty); } }
		/// <summary>
		/// Backed by the coins field; no field named stars is read.
		/// </summary>
		public int Stars { get { return MapToInt("coins", 0); } }
		public bool WasPremium { get { return MapToBool("v_was_premium", false); } }

		//----------------------------------------------------------------------
		protected string GetNickname(int nicknameId) {
			// Ids 0 and 6, and any id outside 0 to 17 such as -1 or 18, map to label_nick_no_nick.
			switch (nicknameId) {
			case 0:  return "label_nick_no_nick";
			case 1:  return "label_nick_cardking";
			case 2:  return "label_nick_GUaholic";
			case 3:  return "label_nick_Gatherer";
			case 4:  return "label_nick_Socializer";
			case 5:  return "label_nick_Blackjack";
			case 6:  return "label_nick_no_nick";
			case 7:  return "label_nick_Scrooge_McDuck";
			case 8:  return "label_nick_Shark";
			case 9:  return "label_nick_Doer";
			case 10: return "label_nick_Croesus";
			case 11: return "label_nick_Coach";
			case 12: return "label_nick_Trophy_hunter";
			case 13: return "label_nick_Goalgetter";
			case 14: return "label_nick_The_One";
			case 15: return "label_nick_finance_tycoon";
			case 16: return "label_nick_Ubar";
			case 17: return "label_nick_Football_God";
			default: return "label_nick_no_nick";
			}
		}

        //----------------------------------------------------------------------
        public bool IsTopManager { get { return MapToInt("v_is_topmanager", 0) == 1; } }
        public int NumOfClubs { get { return MapToInt("v_no_of_clubs", 0); } }
	}
}
