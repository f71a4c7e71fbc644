/*
 * Loads one sprite per entry in Urls and dispatches all of them together. _loadedSprites runs
 * parallel to Urls, and _numOfRequests counts the loads still pending. Each completion is matched
 * back to a slot, and CheckReady dispatches and releases the command when the count reaches zero.
 */
using ELVABEX.MVCS.Model;
using UnityEngine;

namespace ELVABEX.MVCS.Controller
{
    using strange.extensions.command.impl;

    [FiredBy(typeof(ImageSetRequestSignal))]
    public class LoadImageSetCommand : Command
    {
        private Sprite[] _loadedSprites;

        /// <summary>
        /// Starts at Urls.Length. It drops for each empty URL and for each completion that fills a
        /// slot.
        /// </summary>
        private int _numOfRequests;

        [Inject]
        public bool AreFacePics { get; set; }

        [Inject]
        public IAssetManager AssetManager { get; set; }

        [Inject]
        public IDataStorage DataStorage { get; set; }

        [Inject]
        public ImageSetResponseSignal ImageSetResponseSignal { get; set; }

        [Inject]
        public string[] Urls { get; set; }

        public override void Execute()
        {
            Retain();

            _loadedSprites = new Sprite[Urls.Length];
            _numOfRequests = Urls.Length;

            ConfigGeneralEntity configGeneralEntity = DataStorage.Get<ConfigGeneralEntity>();

            foreach (string url in Urls)
            {
                // Null or empty URLs are never requested and leave a null sprite in their slot.
                // Example: {"a","","b"} starts at 3 and drops to 2 here, so two completions finish
                // the set.
                if (string.IsNullOrEmpty(url))
                {
                    _numOfRequests--;
                }
                else
                {
                    string requestUrl = AreFacePics ? configGeneralEntity.GetFaceUrl(url) : url;
                    AssetManager.LoadImage(requestUrl, OnDownloadFinish);
                }
            }

            // If every URL was empty, or Urls is empty, the count is already zero. The set is then
            // dispatched immediately with only null sprites.
            CheckReady();
        }

        private void CheckReady()
        {
            if (_numOfRequests == 0)
            {
                ImageSetResponseSignal.Dispatch(Urls, _loadedSprites);
                Release();
            }
        }

        private void OnDownloadFinish(string loadedUrl, Sprite sprite)
        {
            ConfigGeneralEntity configGeneralEntity = DataStorage.Get<ConfigGeneralEntity>();

            for (int i = 0; i < Urls.Length; i++)
            {
                string url = Urls[i];

                // The URL is compared after the same face mapping used for the request. Requiring
                // an empty slot lets duplicate URLs fill separate slots: with {"a","a"}, the first
                // callback fills slot 0 and the second fills slot 1. A callback matching no empty
                // slot changes nothing.
                if (loadedUrl == (AreFacePics ? configGeneralEntity.GetFaceUrl(url) : url) && _loadedSprites[i] == null)
                {
                    _loadedSprites[i] = sprite;
                    _numOfRequests--;

                    CheckReady();
                    break;
                }
            }
        }
    }
}
