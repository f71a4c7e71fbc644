using System.Collections.Generic;

namespace ELVABEX.MVCS.Model
{
	/// <summary>
	/// A licensed real-world player, stored under the type "licenced_player" with the id
	/// "licenced_player/&lt;licenced_player_db&gt;/&lt;licenced_player_id&gt;" (db "@@@"); his
	/// club is "licenced_club/&lt;club_db&gt;/&lt;club_id&gt;". Otherwise read like a PlayerEntity.
	/// </summary>
	public class LicencedPlayerEntity : PlayerEntity
	{
		public const string TypeName = "licenced_player";

		public LicencedPlayerEntity(IDictionary<string, object> dict) : base(TypeName, dict) { }

		public override string ClubId { get { return MapToForeignId(LicencedClubEntity.TypeName, "club_id", "club_db"); } }
	}
}
