/*
 * Mutable score of one match for sides 1 and 2, with overtime and penalty-shootout flags; the
 * constructor starts at 0:0 without extras.
 */
namespace ELVABEX.MVCS.Model
{
	public class MatchResultVo
	{
		#region Public Constructors
		public MatchResultVo()
		{
			this.Goals1 = 0;
			this.Goals2 = 0;
			this.AfterOvertime = false;
			this.AfterPenaltyShooting = false;
		}
		#endregion
		#region Public Fields
		public int Goals1;
		public int Goals2;
		public bool AfterOvertime;
		public bool AfterPenaltyShooting;

		#endregion
	}
}
