/*
 * Carries a ClubEntity as an entity-change message, also exposing the same instance typed through
 * the settable Club property.
 */
namespace ELVABEX.MVCS.Model
{
    public class ClubEntityVo : EntityChangedVo
    {
        #region Constructor

        public ClubEntityVo(ClubEntity entity) : base(entity)
        {
            Club = entity;
        }

        #endregion

        #region Properties

        public ClubEntity Club { get; set; }
        #endregion
    }
}
