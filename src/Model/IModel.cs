/*
 * Minimal model contract of a type string and an id; IDataStorage stores these.
 */
namespace ELVABEX.MVCS.Model
{
    public interface IModel
    {
        string Type { get; }
        string Id { get; }
    }
}
