/*
 * Exposes one account-club record, read from a key/value map, as typed properties; most of them
 * look up one named field. Avatar filters and renames the stored image name. GetStandardAvatar
 * builds a fallback logo from the colour and type fields for clubs that lack such an avatar.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace ELVABEX.MVCS.Model {
	//--------------------------------------------------------------------------
	public class AccountClubEntity : Entity {
		//----------------------------------------------------------------------
		public const string TypeName = "account_club";

		//----------------------------------------------------------------------
		public AccountClubEntity(IDictionary<String, object> dictParams) : base(TypeName, dictParams) {
			Postcondition.Check(Id.Length > 0, new ModelInvalidKeyException());
		}

		//----------------------------------------------------------------------
		public string AccountId { get { return MapToForeignId("account", "account_id", string.Empty); } }
		public string Avatar {
			get {
				var avatar = MapToString("avatar", string.Empty);
				// Only names starting with user_ or prem_ count as avatars; any other value
				// becomes empty.
				avatar = avatar.StartsWith("user_") || avatar.StartsWith("prem_") ? avatar : string.Empty;

				if (avatar != string.Empty) {
					// Drops any directory and extension and forces .png: user_12/pic.jpg becomes
					// pic.png, and prem_7.gif becomes prem_7.png.
					avatar = Path.GetFileNameWithoutExtension(avatar) + ".png";
				}

				return avatar;
			}
		}

		//----------------------------------------------------------------------
		public int CareerLevel { get { return MapToInt("v_career_level", 0); } }
		public string Ccode { get { return MapToString("club_db", string.Empty); } }
		public string ClubId { get { return MapToForeignId("club", "club_id", "club_db"); } }
		//----------------------------------------------------------------------
		public int LogoColor1 { get { return MapToInt("v_logo_color1", 0); } }
		public int LogoColor2 { get { return MapToInt("v_logo_color2", 0); } }
		public int LogoTypeId { get { return MapToInt("v_logo_type_id", 0); } }
		//----------------------------------------------------------------------
		public string Name { get { return MapToString("v_name", string.Empty); } }

		//----------------------------------------------------------------------
		public StandardAvatarVo GetStandardAvatar() {
			var vo = new StandardAvatarVo();
			// The standard logo is active exactly when Avatar is empty, so both depend on the same
			// prefix rule.
			vo.IsActive = Avatar == string.Empty;
			vo.Color1 = MapToInt("v_logo_color1", 0);
			vo.Color2 = MapToInt("v_logo_color2", 0);
			// A logo type of 0, or any negative value, becomes 1, so Type is never below 1 even
			// when LogoTypeId reads 0.
			vo.Type = Math.Max(1, MapToInt("v_logo_type_id", 0));
			return vo;
		}
	}
}
