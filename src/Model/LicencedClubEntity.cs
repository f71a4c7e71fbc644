using System.Collections.Generic;

namespace ELVABEX.MVCS.Model
{
    /// <summary>
    /// A licensed real-world club: a club stored under the type "licenced_club", with the id
    /// "licenced_club/&lt;licenced_club_db&gt;/&lt;licenced_club_id&gt;". It reads the same keys
    /// as a ClubEntity and may also use "prem_" avatars.
    /// </summary>
    public class LicencedClubEntity : ClubEntity
    {
        public new const string TypeName = "licenced_club";

        public LicencedClubEntity(IDictionary<string, object> dictParams) : base(TypeName, dictParams)
        {
        }
    }
}
