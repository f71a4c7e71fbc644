/*
 * Reads a trophy type's name and picture URLs from its data dictionary, with ".swf" removed from
 * the URLs.
 */
using System.Collections.Generic;

namespace ELVABEX.MVCS.Model
{
	public class TrophyTypeEntity : Entity
	{
		#region Const

		public const string TypeName = "trophy_type";

		#endregion

		#region Con / Destructors

		public TrophyTypeEntity(IDictionary<string, object> dictParams) : base(TypeName, dictParams)
		{
			// Construction fails with ModelInvalidKeyException when the resulting Id is empty.
			Postcondition.Check(Id.Length > 0, new ModelInvalidKeyException());
		}

		#endregion

		#region Properties

		public string Name { get { return MapToString("name"); } }

		/// <summary>
		/// Every ".swf" occurrence is removed, so "cups/gold.swf" becomes "cups/gold".
		/// </summary>
		public string PicUrl { get { return MapToString("gu_pic_url").Replace(".swf", string.Empty); } }

		public string NextPicUrl { get { return MapToString("gu_next_pic_url").Replace(".swf", string.Empty); } }

		public string NextPicOverlayUrl { get { return MapToString("gu_next_overlay_url").Replace(".swf", string.Empty); } }

		#endregion
	}
}
