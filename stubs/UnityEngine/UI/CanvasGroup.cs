// Stand-in for the engine's UnityEngine.CanvasGroup: alpha, interactable and blocksRaycasts for an
// object and everything under it. Selectable.IsInteractable honours interactable;
// UnityEngine.StandIn.Finger honours blocksRaycasts.
namespace UnityEngine
{
    public sealed class CanvasGroup : Behaviour
    {
        [SerializeField]
        private float m_Alpha = 1f;

        [SerializeField]
        private bool m_Interactable = true;

        [SerializeField]
        private bool m_BlocksRaycasts = true;

        /// <summary>Opacity, clamped to 0..1.</summary>
        public float alpha
        {
            get { return m_Alpha; }
            set { m_Alpha = value < 0f ? 0f : (value > 1f ? 1f : value); }
        }

        public bool interactable
        {
            get { return m_Interactable; }
            set { m_Interactable = value; }
        }

        public bool blocksRaycasts
        {
            get { return m_BlocksRaycasts; }
            set { m_BlocksRaycasts = value; }
        }
    }
}
