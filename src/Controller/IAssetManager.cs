/*
 * Supplies Unity sprites by name or by URL; URL loads answer through a callback that receives the
 * URL and the sprite.
 */
using UnityEngine;


namespace ELVABEX.MVCS.Controller
{
    public interface IAssetManager
    {
        void PreloadAtlases();
        Sprite GetSprite(string name);
        void LoadImage(string url, System.Action<string,Sprite> callback);
        void Add(string imageUrl, Sprite sprite);
    }
}
