/*
 * Builds a "FormationPresetAggregate" request for a club. String.Format with "{0}" turns a null
 * club id into an empty id string, while ClubId keeps the raw value.
 */
using System;

namespace ELVABEX.MVCS.Model
{
    public class FormationPresetRequestVo : RequestVo
    {
        public FormationPresetRequestVo(string clubId)
            : base("FormationPresetAggregate", String.Format("{0}", clubId))
        {
            ClubId = clubId;
        }

        public string ClubId { get;  private set; }
    }
}
