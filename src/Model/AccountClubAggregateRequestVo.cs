/*
 * Builds a RequestVo with the key "account" and the id the caller passes in.
 */
namespace ELVABEX.MVCS.Model
{
    public class AccountClubAggregateRequestVo : RequestVo
    {
        public AccountClubAggregateRequestVo(string id)
            : base("account", id)
        {
        }
    }
}
