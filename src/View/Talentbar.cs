using ELVABEX.MVCS.Model;
using UnityEngine;

namespace ELVABEX.MVCS.View
{
    /// <summary>
    /// Shows a player's talent slots: activated slots full, the next slot filled by its progress, and
    /// the rest empty. Previews show what a training card would add.
    /// </summary>
    public class Talentbar : MonoBehaviour
    {
        [SerializeField]
        private TalentIcon[] _talentIcons;

        private IPlayerCardEntity _player;

        private TalentIcon[] Icons
        {
            get { return _talentIcons ?? (_talentIcons = new TalentIcon[0]); }
        }

        public void SetPlayer(IPlayerCardEntity player)
        {
            _player = player;
            ResetPreview();
        }

        /// <summary>
        /// True while the player has a slot left above the activated ones.
        /// </summary>
        public bool HasTalentSlotForTraining()
        {
            return _player != null && _player.TotalActivatedTalentSlots < Icons.Length;
        }

        /// <summary>
        /// Previews a talent training: the next slot shows the progress the card's threshold
        /// reaches.
        /// </summary>
        public void PreviewTalentTraining(int threshold)
        {
            ResetPreview();
            int next = _player == null ? -1 : _player.TotalActivatedTalentSlots;
            if (next < 0 || next >= Icons.Length || threshold <= 0)
            {
                return;
            }

            Icons[next].ImgProgress.fillAmount = Mathf.Clamp01((_player.TalentSlotProgress + 1) / (float) threshold);
        }

        /// <summary>
        /// Previews the given number of further slots as activated.
        /// </summary>
        public void PreviewTalentSlot(int count)
        {
            ResetPreview();
            int first = _player == null ? 0 : _player.TotalActivatedTalentSlots;
            for (int i = first; i < first + count && i < Icons.Length; i++)
            {
                Icons[i].ImgForeground.enabled = true;
            }
        }

        /// <summary>
        /// Shows the player's own state again.
        /// </summary>
        public void ResetPreview()
        {
            int activated = _player == null ? 0 : _player.TotalActivatedTalentSlots;
            for (int i = 0; i < Icons.Length; i++)
            {
                Icons[i].ImgForeground.enabled = i < activated;
                Icons[i].ImgProgress.fillAmount = 0;
            }
        }
    }
}
