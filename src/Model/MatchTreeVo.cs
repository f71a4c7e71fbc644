/*
 * Mutable node of a knockout tree: group, round and KO round, leg numbers, two match ids with
 * kickoff times and results, and the winner's club id.
 */
using System;

namespace ELVABEX.MVCS.Model
{
	public class MatchTreeVo
	{
		#region Public Constructors
		public MatchTreeVo()
		{
		}
		#endregion
		#region Public Fields
		public string ClubIdWinner;

		public int Group;

		public DateTime KickoffStamp1;
		public DateTime KickoffStamp2;

		public int    Leg;

		public string MatchId1;
		public string MatchId2;

		public int    NumLegs;

		public MatchResultVo Result1;
		public MatchResultVo Result2;

		public int    Round;	// Runde
		public int    RoundKO;
		#endregion
	}
}
