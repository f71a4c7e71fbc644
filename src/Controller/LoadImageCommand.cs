/*
 * Resolves a sprite for PicUrl and dispatches it with ImageResponseSignal. A sprite already held
 * by AssetManager is dispatched at once. Otherwise LoadImage runs, and OnImageLoaded dispatches
 * the result and ends the exclusive run.
 */
using ELVABEX.MVCS.Model;
using UnityEngine;

namespace ELVABEX.MVCS.Controller
{
    [FiredBy(typeof(ImageRequestSignal))]
    public class LoadImageCommand : RemoteCommand
    {
        private string _mappedUrl;

        [Inject]
        public IAssetManager AssetManager { get; set; }

        [Inject]
        public IDataStorage DataStorage { get; set; }

        [Inject]
        public bool IsFacePic { get; set; }

        [Inject]
        public string PicUrl { get; set; }

        [Inject]
        public ImageResponseSignal ImageResponseSignal { get; set; }

        public override void Execute()
        {
            // A PicUrl refused by StartExclusive gets no dispatch from this command.
            if (!StartExclusive(this, PicUrl))
            {
                return;
            }

            // Face pictures go through GetFaceUrl, and only this mapped URL is used for lookup and
            // loading. The unmapped PicUrl stays the exclusive key and the signal's first
            // argument.
            _mappedUrl = IsFacePic ? DataStorage.Get<ConfigGeneralEntity>().GetFaceUrl(PicUrl) : PicUrl;

            Sprite sprite = AssetManager.GetSprite(_mappedUrl);

            if (sprite != null)
            {
                ImageResponseSignal.Dispatch(PicUrl, sprite);
                EndExclusive(this, PicUrl);
            }
            else
            {
                AssetManager.LoadImage(_mappedUrl, OnImageLoaded);
            }
        }

        private void OnImageLoaded(string imageUrl, Sprite sprite)
        {
            ImageResponseSignal.Dispatch(PicUrl, sprite);
            EndExclusive(this, PicUrl);
        }
    }
}
