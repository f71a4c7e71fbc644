// Stand-in for StrangeIoC's command.api: commands and the (signal) command binder.
using System;

namespace strange.extensions.command.api
{
    public interface ICommand
    {
        void Execute();
        void Retain();
        void Release();
        void Fail();
        bool retain { get; }
    }

    public interface ICommandBinding
    {
        ICommandBinding To<T>();
        ICommandBinding To(Type commandType);
        /// <summary>The binding is removed after its first dispatch.</summary>
        ICommandBinding Once();
    }

    public interface ICommandBinder
    {
        ICommandBinding Bind<T>();
        ICommandBinding Bind(Type signalType);
    }
}
