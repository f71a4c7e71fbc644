/*
 * Wraps a v_tick_interval record, requiring a non-empty Id at construction and exposing its
 * tick_interval value as an int.
 */
namespace ELVABEX.MVCS.Model
{
	public class TickIntervalEntity : Entity
	{
		public const string TypeName = "v_tick_interval";

		public TickIntervalEntity (System.Collections.Generic.IDictionary<string, object> dict) : base (TickIntervalEntity.TypeName, dict)
		{
			Postcondition.Check(this.Id.Length > 0, new ModelInvalidKeyException());
		}

		public int TickInterval
		{
			get
			{
				return this.MapToInt("tick_interval", 0);
			}
		}
	}
}
