/*
 * Maps an account's push-notification settings row to typed values: the owning account id and six
 * per-group filter flags, each read from a filter_group_ field.
 */
using System;
using System.Collections.Generic;

namespace ELVABEX.MVCS.Model {
	//--------------------------------------------------------------------------
	public class AccountSettingPushNotificationEntity : Entity {
		//----------------------------------------------------------------------
		public const string TypeName = "account_setting_pushnotification";

		//----------------------------------------------------------------------
		public AccountSettingPushNotificationEntity(IDictionary<String, object> dictParams) : base(TypeName, dictParams) {
			// Requires a non-empty Id, with ModelInvalidKeyException passed as the failure.
			Postcondition.Check(Id.Length > 0, new ModelInvalidKeyException());
		}

		//----------------------------------------------------------------------
		public string AccountId { get { return MapToForeignId("account", "account_id", string.Empty); } }
		//----------------------------------------------------------------------
		public bool FilterGroupChallenge { get { return MapToBool("filter_group_challenge", false); } }
		public bool FilterGroupClub { get { return MapToBool("filter_group_club", false); } }
		public bool FilterGroupGeneral { get { return MapToBool("filter_group_general", false); } }
		public bool FilterGroupMatchEvent { get { return MapToBool("filter_group_matchevent", false); } }
		public bool FilterGroupMatchSchedule { get { return MapToBool("filter_group_matchschedule", false); } }
		public bool FilterGroupPlayer { get { return MapToBool("filter_group_player", false); } }
	}
}
