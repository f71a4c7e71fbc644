/*
 * Store of IModel objects, looked up by id or by type parameter alone, with GetByClubId for
 * IClubDependent types. IsLoggedIn can be read and set, and Clear keeps translations by default.
 */
namespace ELVABEX.MVCS.Model
{
    public interface IDataStorage
    {
        bool IsLoggedIn { get; set; }

        T Get<T>(string id) where T : class, IModel;
        T Get<T>() where T : class, IModel;
        T GetByClubId<T>(string clubId) where T : class, IClubDependent;
        void Add(IModel element);
        IModel AddOrUpdate(IModel element);
        bool RemoveById(string id);
        void Clear(bool keepTranslation = true);
    }
}
