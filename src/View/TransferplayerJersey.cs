/*
 * A jersey for transfer players that shows the number and type colour taken from an
 * ITransferPlayerJersey, without any strength display.
 */
using UnityEngine;
using UnityEngine.UI;


using strange.extensions.context.api;
using strange.extensions.signal.impl;

using ELVABEX.MVCS.Model;
using ELVABEX.MVCS.View.Elements;

namespace ELVABEX.MVCS.View
{
	public class TransferplayerJersey:PlayerJersey
	{

		private ITransferPlayerJersey _player;

		public TransferplayerJersey ()
		{
		}

        /// <summary>
        /// Left empty, so this jersey never shows strength.
        /// </summary>
        public override void ShowStrengthOnJersey(bool show, ELVABEX.MVCS.Model.FormationTypeEntity.PositionType slotType, bool isBenchPos = false, float slotX = 0)
        {
        }

        public override void SetTrikotNumber(int num)
        {
            TxtNumber.text = num.ToString();
        }

        public void SetPlayer(ITransferPlayerJersey player)
        {
            // A null player is ignored, and the previous player and its display are kept.
            if (player == null)
            {
                return;
            }
            _player = player;
            SetTrikotNumber(_player.JerseyTrikotNumber);
            SetTypeColor(_player.JerseyTypeCurrent);
        }

        public IPlayerJersey GetPlayer()
        {
            // Returns the player as IPlayerJersey; it is null until SetPlayer receives a non-null
            // player.
            return _player;
        }
    }
}
