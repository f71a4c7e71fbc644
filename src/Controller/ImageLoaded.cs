/*
 * Callback signature that pairs a loaded image's URL with its Sprite.
 */
using UnityEngine;

namespace ELVABEX.MVCS.Controller
{
    public delegate void ImageLoaded(string url, Sprite sprite);
}
