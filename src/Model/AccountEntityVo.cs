/*
 * Carries an AccountEntity as an entity-change message; Account holds the same instance typed and
 * is set only here.
 */
namespace ELVABEX.MVCS.Model
{
    public class AccountEntityVo : EntityChangedVo
    {
        #region Constructor

        public AccountEntityVo(AccountEntity entity) : base(entity)
        {
            Account = entity;
        }

        #endregion

        #region Properties

        public AccountEntity Account { get; private set; }

        #endregion
    }
}
