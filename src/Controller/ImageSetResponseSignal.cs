/*
 * Strange IoC signal passing a string array and a Sprite array together.
 */
using strange.extensions.signal.impl;

using UnityEngine;

namespace ELVABEX.MVCS.Controller
{
    public class ImageSetResponseSignal: Signal<string[], Sprite[]>
    {
        public ImageSetResponseSignal(): base()
        { }
    }
}
