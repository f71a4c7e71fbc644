using System;

namespace ELVABEX.MVCS.Model
{
    /// <summary>
    /// The class that is thrown in the event of an Error in UI
    /// </summary>
    /// <seealso cref="System.Exception"/>
    [Serializable]
    public class ViewException : Exception
    {
        /// <summary>
        ///  Initializes a new instance of the <see cref="ViewException"/> class
        /// </summary>
        /// <param name="message">The message.</param>
        public ViewException(string message) : base(message) { }
    }
}
