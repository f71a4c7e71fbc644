using ELVABEX.MVCS.Model;
using UnityEngine;
using UnityEngine.UI;

namespace ELVABEX.MVCS.View
{
    /// <summary>
    /// A shirt icon for a player: shirt number, position colour, special-role badges, rating, cards
    /// and, on request, the player's strength.
    /// </summary>
    public class PlayerJersey : MonoBehaviour
    {
        /// <summary>
        /// Shirt colours by position, in the order of BasePlayerEntity.PositionType; the last entry
        /// is the neutral colour used without a position.
        /// </summary>
        [SerializeField]
        private Color[] _typeColors =
        {
            new Color(0.11764706f, 0.11764706f, 0.11764706f),
            new Color(0.1254902f, 0.53333336f, 0.92156863f),
            new Color(0.5647059f, 0.6117647f, 0.1764706f),
            new Color(0.8784314f, 0.7294118f, 0.02745098f),
            new Color(0.7176471f, 0.31764707f, 0.3254902f),
            new Color(0.5921569f, 0.5921569f, 0.5921569f)
        };

        [SerializeField]
        private Image _imgJersey;

        [SerializeField]
        private Image _imgTrainingType;

        [SerializeField]
        private GameObject _pnlCaptain;

        [SerializeField]
        private GameObject _pnlFreekick;

        [SerializeField]
        private GameObject _pnlCorner;

        [SerializeField]
        private GameObject _pnlPenalty;

        [SerializeField]
        private GameObject _pnlYellowCard;

        [SerializeField]
        private GameObject _pnlRedCard;

        [SerializeField]
        private Text _txtRating;

        [SerializeField]
        private Text _txtStrength;

        [SerializeField]
        private Text _txtNumber;

        private IPlayerCardEntity _player;

        public bool IsEnabled { get; private set; }

        public bool CaptainEnabled { get; private set; }

        public bool FreekickEnabled { get; private set; }

        public bool CornerEnabled { get; private set; }

        public bool PenaltyEnabled { get; private set; }

        protected Text TxtNumber
        {
            get { return _txtNumber; }
        }

        protected void Awake()
        {
            // No badge, card or training mark shows until a player or role asks for it.
            _pnlCaptain.SetActive(false);
            _pnlFreekick.SetActive(false);
            _pnlCorner.SetActive(false);
            _pnlPenalty.SetActive(false);
            _pnlYellowCard.SetActive(false);
            _pnlRedCard.SetActive(false);
            _imgTrainingType.gameObject.SetActive(false);
        }

        public virtual void SetTrikotNumber(int num)
        {
            _txtNumber.text = num.ToString();
        }

        /// <summary>
        /// Colours the shirt for the position; no position gives the neutral colour.
        /// </summary>
        public void SetTypeColor(BasePlayerEntity.PositionType? type = null)
        {
            _imgJersey.color = type.HasValue ? _typeColors[(int) type.Value] : _typeColors[_typeColors.Length - 1];
        }

        /// <summary>
        /// Shows the player's number, position colour and the cards counted for the match type.
        /// </summary>
        public void SetPlayer(IPlayerCardEntity player, MatchType matchType = MatchType.Unknown)
        {
            _player = player;
            if (player == null)
            {
                return;
            }

            SetTrikotNumber(player.TrikotNumber);
            SetTypeColor(player.TypeCurrent);

            int yellow = matchType == MatchType.Cup ? player.YellowCardsActualCup : player.YellowCardsActual;
            int red = matchType == MatchType.Cup ? player.RedCardsActualCup : player.RedCardsActual;
            _pnlYellowCard.SetActive(yellow > 0);
            _pnlRedCard.SetActive(red > 0);
        }

        public IPlayerCardEntity GetPlayer()
        {
            return _player;
        }

        public void EnableJersey()
        {
            IsEnabled = true;
            SetVisible(true);
        }

        /// <summary>
        /// Hides the jersey and forgets its player, roles and rating.
        /// </summary>
        public void DisableJersey()
        {
            IsEnabled = false;
            _player = null;
            foreach (FormationEntity.SpecialRoles role in System.Enum.GetValues(typeof(FormationEntity.SpecialRoles)))
            {
                DisableSpecialRole(role);
            }
            _txtRating.text = string.Empty;
            SetVisible(false);
        }

        public void EnableSpecialRole(FormationEntity.SpecialRoles role)
        {
            SetSpecialRole(role, true);
        }

        public void DisableSpecialRole(FormationEntity.SpecialRoles role)
        {
            SetSpecialRole(role, false);
        }

        public void EnableRating(string rating)
        {
            _txtRating.text = rating;
        }

        /// <summary>
        /// Marks the position the player is being trained for when it differs from his own.
        /// </summary>
        public void SetTrainingType(BasePlayerEntity.PositionType? type, BasePlayerEntity.PositionType? trainingType)
        {
            bool show = trainingType.HasValue && trainingType != type;
            _imgTrainingType.gameObject.SetActive(show);
            if (show)
            {
                _imgTrainingType.color = _typeColors[(int) trainingType.Value];
            }
        }

        /// <summary>
        /// Shows or hides the player's strength on the shirt; the slot arguments let subclasses
        /// place it.
        /// </summary>
        public virtual void ShowStrengthOnJersey(bool show, FormationTypeEntity.PositionType slotType, bool isBenchPos = false, float slotX = 0)
        {
            _txtStrength.text = show && _player != null ? Mathf.RoundToInt(_player.Strength).ToString() : string.Empty;
        }

        /// <summary>
        /// Shows or hides the shirt's graphics; the object stays active so that
        /// GetComponentInChildren still finds a disabled jersey.
        /// </summary>
        private void SetVisible(bool visible)
        {
            _imgJersey.enabled = visible;
            _txtNumber.enabled = visible;
            _txtStrength.enabled = visible;
            _txtRating.enabled = visible;
        }

        private void SetSpecialRole(FormationEntity.SpecialRoles role, bool enabled)
        {
            switch (role)
            {
                case FormationEntity.SpecialRoles.Captain:
                    CaptainEnabled = enabled;
                    _pnlCaptain.SetActive(enabled);
                    break;
                case FormationEntity.SpecialRoles.Freekick:
                    FreekickEnabled = enabled;
                    _pnlFreekick.SetActive(enabled);
                    break;
                case FormationEntity.SpecialRoles.Corner:
                    CornerEnabled = enabled;
                    _pnlCorner.SetActive(enabled);
                    break;
                case FormationEntity.SpecialRoles.Penalty:
                    PenaltyEnabled = enabled;
                    _pnlPenalty.SetActive(enabled);
                    break;
            }
        }
    }
}
