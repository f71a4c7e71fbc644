/*
 * Holds the background, foreground and progress images of a talent icon, assigned in the Unity
 * inspector, and exposes them to other code read-only.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ELVABEX.MVCS.View
{
    public class TalentIcon : MonoBehaviour
    {
        [SerializeField] Image _imgBackground;
        [SerializeField] Image _imgForeground;
        [SerializeField] Image _imgProgress;

        public Image ImgBackground
        {
            get { return _imgBackground; }
        }

        public Image ImgForeground
        {
            get { return _imgForeground; }
        }

        public Image ImgProgress
        {
            get { return _imgProgress; }
        }
    }
}
