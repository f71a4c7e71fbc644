/*
 * Reads one united 1on1 reward item from its data dictionary: amount, foreign id, context and type
 * strings, plus an optional raw data object.
 */
using System.Collections.Generic;
using FluorineFx;

namespace ELVABEX.MVCS.Model
{
	public class United1On1RewardItemEntity : Entity
	{
		#region Const

		public const string TypeName = "club_united_1on1_reward_item";

		#endregion

		#region Con / Destructors

		public United1On1RewardItemEntity(IDictionary<string, object> dictParams) : base(TypeName, dictParams)
		{
			// Construction fails with ModelInvalidKeyException when the resulting Id is empty.
			Postcondition.Check(Id.Length > 0, new ModelInvalidKeyException());
		}

		#endregion

		#region Properties

		public int Amount { get { return MapToInt("amount"); } }

		public uint ForeignId { get { return MapToUInt("fid"); } }

		public string RewardContext { get { return MapToString("v_united_1on1_reward_item_context"); } }

		public string RewardType { get { return MapToString("v_united_1on1_reward_item_type"); } }

		/// <summary>
		/// Returns the raw "v_dataEntity" object, or null when the key is absent or the value is
		/// not an ASObject.
		/// </summary>
		public ASObject Entity
		{
			get
			{
				if (ContainsKey("v_dataEntity"))
					return this["v_dataEntity"] as ASObject;
				return null;
			}
		}

		#endregion
	}
}
