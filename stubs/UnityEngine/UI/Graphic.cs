// Stand-in for the engine's UnityEngine.UI.Graphic and MaskableGraphic: the base of Text and Image,
// holding their colour; nothing is drawn.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField]
        private Color m_Color = Color.white;

        public virtual Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }

        /// <summary>The object's RectTransform (its transform, as UI objects have one).</summary>
        public RectTransform rectTransform
        {
            get { return transform as RectTransform; }
        }

        /// <summary>Sizes the graphic to its content; with no art data there is nothing to size to.</summary>
        public virtual void SetNativeSize()
        {
        }

        /// <summary>Fades the renderer's tint toward a colour. The tint lives on the renderer, not in
        /// <see cref="color"/>, and nothing here renders, so there is no state to change.</summary>
        public virtual void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha)
        {
        }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }
}
