using System;
using UnityEngine;
using ELVABEX.MVCS.View;

namespace ELVABEX
{
    /// <summary>
    /// Helpers around engine objects: views from prefabs, children, rect transforms and colours.
    /// In the root namespace, so that every game namespace sees its extension methods.
    /// </summary>
    public static class UnityUtils
    {
        /// <summary>
        /// Folder under Resources that holds one prefab per view, named after the view's class.
        /// </summary>
        public const string PrefabFolder = "Prefabs/";

        /// <summary>
        /// Instantiates the prefab "Prefabs/&lt;view class name&gt;" under parent and returns its
        /// view component of the given type.
        /// </summary>
        public static AbstractView CreateFromPrefab(GameObject parent, Type viewType)
        {
            var prefab = Resources.Load<GameObject>(PrefabFolder + viewType.Name);
            if (prefab == null)
            {
                throw new ArgumentException("no prefab for view " + viewType.Name);
            }

            var instance = AddChild(parent, prefab);
            instance.name = viewType.Name;

            return instance.GetComponent(viewType) as AbstractView;
        }

        /// <summary>
        /// Instantiates prefab as the last child of parent, keeping its local layout.
        /// </summary>
        public static GameObject AddChild(this GameObject parent, GameObject prefab)
        {
            var child = UnityEngine.Object.Instantiate(prefab);
            if (parent != null)
            {
                child.transform.SetParent(parent.transform, false);
                child.layer = parent.layer;
            }

            return child;
        }

        public static RectTransform AsRectTransform(this Transform transform)
        {
            return transform as RectTransform;
        }

        /// <summary>
        /// A colour given as 0xRRGGBB, fully opaque; e.g. 0xFF8000 is orange.
        /// </summary>
        public static Color IntToColor(this int color)
        {
            return new Color(((color >> 16) & 0xFF) / 255f, ((color >> 8) & 0xFF) / 255f, (color & 0xFF) / 255f, 1f);
        }

        /// <summary>
        /// The colour as "RRGGBB" hex digits, as rich-text colour tags take it after a "#".
        /// </summary>
        public static string ColorToHex(Color color)
        {
            return ToByte(color.r).ToString("X2") + ToByte(color.g).ToString("X2") + ToByte(color.b).ToString("X2");
        }

        private static int ToByte(float channel)
        {
            return Mathf.Clamp(Mathf.RoundToInt(channel * 255f), 0, 255);
        }
    }
}
