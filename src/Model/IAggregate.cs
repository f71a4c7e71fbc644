namespace ELVABEX.MVCS.Model
{
    /// <summary>
    /// A client-side collection of entities, stored in the DataStorage under its Id.
    /// </summary>
    public interface IAggregate : IModel
    {
    }
}
