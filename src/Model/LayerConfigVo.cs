namespace ELVABEX.MVCS.Model
{
	/// <summary>
	/// Promotion and relegation settings for one league layer.
	/// </summary>
	public class LayerConfigVo
	{

		#region Properties
		//LAYERCONFIG=9,1,2,3,3,3,0,0

		/// <summary>
		/// welche ebene?
		/// </summary>
		public int Layer{get;set;}

		/// <summary>
		/// anzahl staffel
		/// </summary>
		public  int Divisions{get;set;}

		/// <summary>
		/// anzahl der plätze mit direkten aufstieg
		/// </summary>
		public int Winners{get;set;}

		/// <summary>
		/// anzahl der aufsteigenden plätze
		/// </summary>
		public int Ascenders{get;set;}

		/// <summary>
		/// anzahl der relegationsplätze
		/// </summary>
		public int Relegations{get;set;}

		/// <summary>
		/// anzahl der absteigenden plätze
		/// </summary>
		public int Descenders{get;set;}

		#endregion

		#region Public Constructors
		//LAYERCONFIG=9,1,2,3,3,3,0,0
		public LayerConfigVo(int layer, int divisions, int winners, int ascenders, int relegations, int descenders)
		{
			// The four place counts together must stay below 12; for example 2+3+3+3=11 is
			// accepted, while one more place fails the check.
			Precondition.Check(winners + ascenders + relegations + descenders < LivetableAggregate.ClubsPerLeague);

			Layer = layer;
			Divisions = divisions;
			Winners = winners;
			Ascenders = ascenders;
			Relegations = relegations;
			Descenders = descenders;
		}
		#endregion
	}
}
