using ELVABEX.MVCS.Model;
using UnityEngine;
using UnityEngine.UI;

namespace ELVABEX.MVCS.View
{
    /// <summary>
    /// A miniature pitch that shows a formation, a tactic or a marking, named in its caption.
    /// ContextParam holds what it shows: the formation type's entity id, the tactic or the marking.
    /// </summary>
    public class PlayingFieldThumbnail : MonoBehaviour
    {
        [SerializeField]
        private Text _txtCaption;

        public string ContextParam { get; private set; }

        public void ShowFormationType(FormationTypeEntity formation)
        {
            ContextParam = formation.Id;
            _txtCaption.text = formation.Label;
        }

        /// <summary>
        /// Shows a tactic given without its "prop_" prefix, e.g. "counterattack" or "none".
        /// </summary>
        public void ShowTactic(string tactic)
        {
            ContextParam = tactic;
            _txtCaption.text = tactic;
        }

        /// <summary>
        /// Shows man marking ("man") or zonal marking (anything else).
        /// </summary>
        public void ShowMarking(string marking)
        {
            ContextParam = marking;
            _txtCaption.text = marking == "man" ? "man" : "zonal";
        }
    }
}
