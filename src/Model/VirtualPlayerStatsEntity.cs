/*
 * Read-only view of a stats record of type "v_player_stats": each property reads one key of the
 * underlying dictionary through the base Entity converters and falls back to a default when the
 * value can't be read.
 */
using System.Collections.Generic;

namespace ELVABEX.MVCS.Model
{
	public class VirtualPlayerStatsEntity : Entity
	{
		public VirtualPlayerStatsEntity(IDictionary<string, object> dict) : base(TypeName, dict) {
		}

		public float PropDefence { get { return MapToFloat("prop_def", 0.0f); } }

		public float PropExperience { get { return MapToFloat("prop_experience", 0.0f); } }

		public float PropForm { get { return MapToFloat("prop_form", 0.0f); } }

		public float PropFreshness { get { return MapToFloat("prop_freshness", 0.0f); } }

		public float PropKeeper { get { return MapToFloat("prop_kep", 0.0f); } }

		public float PropMidfield { get { return MapToFloat("prop_mid", 0.0f); } }

		public float PropOffence { get { return MapToFloat("prop_off", 0.0f); } }

		public float PropStamina { get { return MapToFloat("prop_stamina", 0.0f); } }

		public float PropWing { get { return MapToFloat("prop_wng", 0.0f); } }

		/// <summary>
		/// Unlike the ratings above, a missing strength falls back to 1.0 rather than 0.
		/// </summary>
		public float Strength { get { return MapToFloat("strength", 1.0f); } }

		public int TalentLevel { get { return MapToInt("talent_level", 0); } }

		public new const string TypeName = "v_player_stats";
	}
}
