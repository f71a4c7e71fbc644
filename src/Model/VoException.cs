/*
 * An exception type that takes only a message and is marked Serializable.
 */
using System;

namespace ELVABEX.MVCS.Model
{
    [Serializable]
    public class VoException : Exception
    {
        public VoException(string message) : base(message)
        {
        }
    }
}
