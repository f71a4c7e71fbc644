/*
 * Reads an arena theme record into its name, its reputation as an unsigned value and a premium
 * flag, after requiring a non-empty Id.
 */
using System;
using System.Collections.Generic;

namespace ELVABEX.MVCS.Model {
	//--------------------------------------------------------------------------
	public class ArenaThemeEntity : Entity {
		//----------------------------------------------------------------------
		public const string TypeName = "arena_theme";

		//----------------------------------------------------------------------
	    public ArenaThemeEntity(IDictionary<String, object> dict) : base (TypeName, dict) {
			Postcondition.Check(Id.Length > 0, new ModelInvalidKeyException());
		}

		//----------------------------------------------------------------------
		public bool IsPremium { get { return MapToUInt("is_premium", 0) == 1; } }
		public string Name { get { return MapToString("name", String.Empty); } }
		public uint Reputation { get { return MapToUInt("reputation", 0); } }
	}
}
