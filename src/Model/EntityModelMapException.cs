/*
 * Subclass of EntityException, so handlers that catch EntityException also catch it.
 */
namespace ELVABEX.MVCS.Model
{
    public class EntityModelMapException : EntityException
    {
        public EntityModelMapException(string message) : base(message)
        {
        }
    }
}
