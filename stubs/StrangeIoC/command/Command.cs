// Stand-in for StrangeIoC's command.impl.Command: Execute, and Retain/Release for commands that
// finish later (there are no command sequences here).
using strange.extensions.command.api;

namespace strange.extensions.command.impl
{
    public class Command : ICommand
    {
        public bool retain { get; private set; }

        public virtual void Execute() { }

        /// <summary>Keeps the command running after Execute returns, until Release.</summary>
        public void Retain()
        {
            retain = true;
        }

        public void Release()
        {
            retain = false;
        }

        public void Fail()
        {
            Release();
        }
    }
}
