/*
 * Internal connection client: connects with a command and arguments, closes, and calls remote
 * commands whose replies go to an HttpResponse callback.
 */
using ELVABEX.MVCS.Service;

namespace FluorineFx.Net
{
    internal interface INetConnectionClient
    {
        bool Connected { get; }
        void Connect(string command, params object[] arguments);
        void Close();
        void Call(string command, HttpResponse callback, params object[] arguments);
    }
}
