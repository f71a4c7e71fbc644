/*
 * Builds a RequestVo with the key "account_club" and the id the caller passes in.
 */
namespace ELVABEX.MVCS.Model
{
    public class ActivateAccountClubVo : RequestVo
    {
        public ActivateAccountClubVo(string id)
            : base("account_club", id)
        {
        }
    }
}
