/*
 * Strange IoC signal passing a string and a Unity Sprite together.
 */
using strange.extensions.signal.impl;

using UnityEngine;

namespace ELVABEX.MVCS.Controller
{
    public class ImageResponseSignal: Signal<string, Sprite>
    {
        public ImageResponseSignal(): base()
        { }
    }
}
