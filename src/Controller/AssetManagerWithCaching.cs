using System;
using System.Collections.Generic;
using ELVABEX.MVCS.Model;
using UnityEngine;
using strange.extensions.injector.api;
using BestHTTP;

namespace ELVABEX.MVCS.Controller
{
	/// <summary>
	/// One instance per context, so every requester shares the same sprite cache and
	/// pending-callback table.
	/// </summary>
	[Implements(typeof(IAssetManager), InjectionBindingScope.SINGLE_CONTEXT)]
    public class AssetManagerWithCaching : IAssetManager
    {
        // We store callbacks in a dictionary using the requested url as key. We need to do that because
        // before image download is completed, we might get more image requests. In that case we can notify
        // them as well when download is completed because we store the callbacks. So we try to download
        // each png only once even when we have more than one request.
        Dictionary<string, List<Action<string, Sprite>>> _dictCallbacks = new Dictionary<string, List<Action<string, Sprite>>>();
        Dictionary<string, Sprite> _dictSprites = new Dictionary<string, Sprite>();


        public AssetManagerWithCaching()
        {
        }

        public void PreloadAtlases()
        {
            // Preloaded sprites are keyed by their bare name, not a url, so GetSprite can find
            // them by name.
            var loaded = Resources.LoadAll<Sprite>("Atlases/");
            foreach(var s in loaded) {
                // Duplicate names across atlas files would collide on the key; Add below would
                // throw on one.
                Assertion.Check(!_dictSprites.ContainsKey(s.name), "a sprite with name '" + s.name + "' already exists");
                _dictSprites.Add(s.name, s);
            }
        }

        /// <summary>
        /// Loads an png image from given url 
        /// </summary>
        /// <param name="url">Where to download the image from</param>
        /// <param name="callback">What to do when download is completed</param>

        public void LoadImage(string url, Action<string, Sprite> callback)
        {
            Uri uri = new Uri(url);

            // A url ending in "swf" is rewritten to the "png" at the same path, e.g.
            // "/a/logo.swf?x=1" becomes "/a/logo.png?x=1". The port and fragment are not carried
            // over.
            if(uri.LocalPath.Substring(Math.Max(0, uri.LocalPath.Length - 3)) == "swf") {
                url = string.Format("{0}{1}{2}{3}{4}", uri.Scheme, "://", uri.Host, uri.LocalPath.Substring(0, uri.LocalPath.Length - 3) + "png", uri.Query);
            }

            // already cached, return it now
            Sprite sprite;
            // The cache is checked with the rewritten url, so an swf request and its png share one
            // entry.
            if (_dictSprites.TryGetValue(url, out sprite)) {
                if (callback != null)
                    callback(url, sprite);
            }
            // if there is already a download request, just store the callback
            // (after the download is completed, in the callback function
            // we will check the dictionary to call all the stored callbacks)
            else if (_dictCallbacks.ContainsKey(url)) {
                // A null callback is still stored here; the loop in OnImageLoaded skips nulls.
                _dictCallbacks[url].Add(callback);
            } else {
                _dictCallbacks.Add(url, new List<Action<string, Sprite>>() { callback });

                var httpRequest = new HTTPRequest(new Uri(url), OnImageLoaded);
                // Lets BestHTTP serve the image from its own disk cache when it can.
                httpRequest.DisableCache = false;
                httpRequest.Send();
            }
        }

        public void Add(string imageUrl, Sprite sprite)
        {
            // Existing entries are never replaced; a duplicate key is refused with a warning
            // instead of throwing.
            if (string.IsNullOrEmpty(imageUrl) || sprite == null || _dictSprites.ContainsKey(imageUrl)) {
                if (Debug.isDebugBuild)
                    Debug.LogWarning("Sprite couldn't be added to the cache.");
                return;
            }

            _dictSprites.Add(imageUrl, sprite);
        }

        /// <summary>
        /// Searches for given sprite from the cache
        /// </summary>
        public Sprite GetSprite(string name)
        {
            if (string.IsNullOrEmpty(name))
                return null;

            Sprite sprite;
            return _dictSprites.TryGetValue(name, out sprite) ? sprite : null; 
        }

        /// <summary>
        /// This is the callback function of the web request sent at the LoadImage function
        /// </summary>
        void OnImageLoaded(HTTPRequest originalrequest, HTTPResponse response)
        {
            // This must equal the key used in LoadImage, or the callback lookup below fails.
            string url = originalrequest.Uri.OriginalString;  // the requested url
            // create a texture and load the image data into it
            Sprite sprite = null;

            // Success
            if (originalrequest.State == HTTPRequestStates.Finished && originalrequest.Response != null && originalrequest.Response.IsSuccess) {
                // The 2x2 size is replaced by the real image size when LoadImage decodes the data.
                Texture2D tex = new Texture2D(2, 2, TextureFormat.RGBAHalf, false);
                tex.LoadImage(originalrequest.Response.Data);

                sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
                // Only successful downloads are cached, so a failed url is requested again next
                // time.
                _dictSprites.Add(url, sprite);
            }

            // Call all the callbacks (we have to call all because there may be other classes
            // requested the same png earlier while that was not downloaded yet)
            foreach (var callback in _dictCallbacks[url]) {
                if (callback != null)
                    callback(url, sprite);
            }
            // Removing the entry lets a later request for a failed url start a new download.
            _dictCallbacks.Remove(url);
        }
    }
}
