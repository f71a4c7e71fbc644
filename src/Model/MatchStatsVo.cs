/*
 * Mutable per-match statistics: fields ending in 1 and 2 hold the value for each side, while
 * Possession and HomeAdvantage are single values. The empty constructor leaves every field at
 * zero.
 */
namespace ELVABEX.MVCS.Model
{
	public class MatchStatsVo
	{
		#region Public Constructors
		public MatchStatsVo()
		{
		}
		#endregion
		#region Public Fields
		public int     Corners1;
		public int     Corners2;

		public int     Fouls1;
		public int     Fouls2;

		public int     Freekicks1;
		public int     Freekicks2;

		public int     HomeAdvantage;

		public int     Offside1;
		public int     Offside2;

		public int     PassesSuccessRatio1;
		public int     PassesSuccessRatio2;

		public int     Penalties1;
		public int     Penalties2;

		public int     Possession;

		public int     Shots1;
		public int     Shots2;

		public int     TacklesSuccessRatio1;
		public int     TacklesSuccessRatio2;
		#endregion
	}
}
