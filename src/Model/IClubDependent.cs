/*
 * Implemented by data that belongs to a club; IDataStorage.GetByClubId uses it as its type
 * constraint.
 */
namespace ELVABEX.MVCS.Model
{
    public interface IClubDependent
    {
        string GetClubId();
    }
}
