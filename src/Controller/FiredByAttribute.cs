using System;

namespace ELVABEX.MVCS.Controller
{
    /// <summary>
    /// Names the signal that fires the annotated command. GameContext reads it and binds the
    /// command to the signal; with once set, the binding ends after the first dispatch.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public class FiredByAttribute : Attribute
    {
        public FiredByAttribute(Type signalType, bool once = false)
        {
            SignalType = signalType;
            Once = once;
        }

        /// <summary>
        /// The signal class that fires the command.
        /// </summary>
        public Type SignalType { get; private set; }

        /// <summary>
        /// Whether the command runs only on the first dispatch of the signal.
        /// </summary>
        public bool Once { get; private set; }
    }
}
