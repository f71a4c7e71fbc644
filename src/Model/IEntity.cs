namespace ELVABEX.MVCS.Model
{
    /// <summary>
    /// A single server record; its Type and Id come from IModel.
    /// </summary>
    public interface IEntity : IModel
    {
    }
}
