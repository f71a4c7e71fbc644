/*
 * Reads an arena building record into typed properties for capacity, price, level, image and
 * reputation. It tidies the image name and chooses between two reputation fields.
 */
using System;
using System.Collections.Generic;

using FluorineFx;

namespace ELVABEX.MVCS.Model {
	//--------------------------------------------------------------------------
	public class ArenaBuildingEntity : Entity {
		//----------------------------------------------------------------------
		public const string TypeName = "arena_building";

		//----------------------------------------------------------------------
	    public ArenaBuildingEntity(IDictionary<String, object> dict) : base(TypeName, dict) {
			Postcondition.Check(Id.Length > 0, new ModelInvalidKeyException());
		}

		//----------------------------------------------------------------------
		public int Capacity { get { return MapToInt("capacity", 0); } }
		public string Category { get { return MapToString("category", String.Empty); } }
		/// <summary>
		/// The as cast yields null when the entry is not an ASObject.
		/// </summary>
		public ASObject FeatMapped { get { return this["feat_mapped"] as ASObject; } }
		/// <summary>
		/// Every .swf occurrence is removed; for example, stadium_l2.swf becomes stadium_l2.
		/// </summary>
		public string Image { get { return MapToString("image", String.Empty).Replace(".swf", string.Empty); } }
		public int Level { get { return MapToInt("level", 0); } }
		public string Name { get { return MapToString("name", String.Empty); } }
		public int PriceStars { get { return MapToInt("price_stars", 0); } }
		/// <summary>
		/// Prefers reputation_key whenever that key exists, even if reputation is also present.
		/// </summary>
		public int Reputation { get { return ( ContainsKey ("reputation_key") ) ? MapToInt("reputation_key", 0) : MapToInt("reputation", 0); } }
	}
}
