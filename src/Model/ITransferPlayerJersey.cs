/*
 * Extends IPlayerJersey with a jersey number and the current position type.
 */
using ELVABEX.MVCS.Model;
using UnityEngine;

namespace ELVABEX.MVCS.Model
{
    public interface ITransferPlayerJersey : IPlayerJersey
    {
        int JerseyTrikotNumber { get; }
        BasePlayerEntity.PositionType JerseyTypeCurrent { get; }
    }
}
