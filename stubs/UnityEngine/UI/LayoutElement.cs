// Stand-in for the engine's UnityEngine.UI.LayoutElement: holds the size a layout should give its
// object; no layout runs.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class LayoutElement : UIBehaviour
    {
        [SerializeField]
        private float m_PreferredHeight = -1f;

        /// <summary>Preferred height; -1 means unset.</summary>
        public virtual float preferredHeight
        {
            get { return m_PreferredHeight; }
            set { m_PreferredHeight = value; }
        }
    }
}
