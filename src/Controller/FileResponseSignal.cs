/*
 * Strange IoC signal passing a string and a byte array together.
 */
using strange.extensions.signal.impl;

namespace ELVABEX.MVCS.Controller
{
    public class FileResponseSignal: Signal<string, byte[]>
    {
        public FileResponseSignal(): base()
        { }
    }
}
