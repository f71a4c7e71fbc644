/*
 * Mutable record of a two-match pairing: both match ids, kickoff times and results, the leg
 * numbers and the winning club id.
 */
using System;

namespace ELVABEX.MVCS.Model
{
	public class MatchUnitedVo
	{
		#region Public Constructors
		public MatchUnitedVo()
		{
		}
		#endregion
		#region Public Fields
		public string ClubIdWinner;

		public DateTime KickoffStamp1;
		public DateTime KickoffStamp2;

		public int    Leg;

		public string MatchId1;
		public string MatchId2;

		public int    NumLegs;

		public MatchResultVo Result1;
		public MatchResultVo Result2;

		#endregion
	}
}
