/*
 * Carries a message for entity errors. SplitId throws it for ids it can't parse.
 */
using System;

namespace ELVABEX.MVCS.Model
{
    [Serializable()]
    public class EntityException : Exception
    {
        public EntityException(string message) : base(message)
        {
        }
    }
}
