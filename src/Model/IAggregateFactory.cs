namespace ELVABEX.MVCS.Model {
	//--------------------------------------------------------------------------
	public interface IAggregateFactory {
		//----------------------------------------------------------------------
		IAggregate Build(string type, object data);
	}
}
