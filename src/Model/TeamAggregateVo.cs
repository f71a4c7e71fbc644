/*
 * Wraps a TeamAggregate as an aggregate-change message, exposing it typed through the settable
 * Team property.
 */
namespace ELVABEX.MVCS.Model
{
	public class TeamAggregateVo : AggregateChangedVo
	{
		#region Constructor

		public TeamAggregateVo(TeamAggregate aggregate) : base(aggregate)
		{
			Team = aggregate;
		}
		#endregion

		#region Properties

		public TeamAggregate     Team { get; set; }

		#endregion
	}
}
