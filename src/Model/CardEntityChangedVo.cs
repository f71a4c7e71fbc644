/*
 * Carries a changed CardEntity to EntityChangedVo, adding no typed property of its own.
 */
namespace ELVABEX.MVCS.Model
{
    public class CardEntityChangedVo : EntityChangedVo
    {
        #region Constructor

        public CardEntityChangedVo(CardEntity entity) : base(entity)
        {
        }

        #endregion
    }
}
