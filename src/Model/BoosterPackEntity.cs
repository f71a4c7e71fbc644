/*
 * Represents a booster pack record with its amount, name, pack type, rarity and raw content, plus
 * the string constants those fields are compared against. PackRarityOrder ranks rarities from
 * special down to common.
 */
using System;
using System.Collections.Generic;

namespace ELVABEX.MVCS.Model {
	//--------------------------------------------------------------------------
	public class BoosterPackEntity : Entity {
		//----------------------------------------------------------------------
		public const string RarityCommon   = "common";
        /// <summary>
        /// RarityMisc is absent from PackRarityOrder. SpecialPack shares the value special with
        /// RaritySpecial, though one applies to PackType and the other to Rarity.
        /// </summary>
        public const string RarityMisc     = "misc";
		public const string RarityRare     = "rare";
		public const string RaritySpecial  = "special";
		public const string RarityUltraRare = "ultrarare";
        public const string RarityUncommon = "uncommon";
        public const string SpecialPack    = "special";
        public const string StandardPack   = "standard";

		//----------------------------------------------------------------------
		public const string TypeName = "boosterpack";

		//----------------------------------------------------------------------
        public static readonly string[] PackRarityOrder = new string[] { RaritySpecial, RarityUltraRare, RarityRare, RarityUncommon, RarityCommon };

		//----------------------------------------------------------------------
        public BoosterPackEntity(IDictionary<String, object> dictParams) : base(TypeName, dictParams) {
			Postcondition.Check(Id.Length > 0, new ModelInvalidKeyException());
		}

		//----------------------------------------------------------------------
		public int    Amount          { get { return MapToInt("amount", 0); } }
		public string BoosterPackName { get { return MapToString("boosterpack_name", String.Empty); } }
		/// <summary>
		/// Direct cast: null stays null, but a non-null value that is not an object[] throws
		/// InvalidCastException.
		/// </summary>
		public object[] Content       { get { return (object[]) this["v_content"]; } }
        public string PackType { get { return MapToString("type", String.Empty); } }
        public string Rarity { get { return MapToString("rarity", String.Empty); } }
	}
}
