using System;

namespace ELVABEX.MVCS.Model
{
    /// <summary>
    /// Thrown when an entity or aggregate has no valid id after construction.
    /// </summary>
    [Serializable]
    public class ModelInvalidKeyException : EntityException
    {
        public ModelInvalidKeyException() : base("invalid model key")
        {
        }
    }
}
