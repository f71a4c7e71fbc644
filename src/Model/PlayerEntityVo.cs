/*
 * Carries an IBasePlayerEntity as an entity-change message, exposing the same instance through the
 * settable Player property.
 */
namespace ELVABEX.MVCS.Model
{
    public class PlayerEntityVo : EntityChangedVo
    {
        #region Constructor

        public PlayerEntityVo(IBasePlayerEntity entity) : base(entity)
        {
            Player = entity;
        }

        #endregion

        #region Properties

        public IBasePlayerEntity Player { get; set; }

        #endregion
    }
}
