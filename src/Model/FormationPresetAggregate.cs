/*
 * Groups a club's formation presets into one aggregate whose Id is the club id. Callers can
 * enumerate the preset array passed to the constructor directly, through both generic and
 * non-generic enumerators.
 */
using System.Collections;
using System.Collections.Generic;

namespace ELVABEX.MVCS.Model
{
    public class FormationPresetAggregate : Aggregate, IEnumerable, IEnumerable<FormationPresetEntity>
    {
        public const uint PresetsPerClub = 6;
        public const string TypeName = "FormationPresetAggregate";

        public string ClubId { get; private set; }

        public FormationPresetEntity[] FormationPresets;

        public FormationPresetAggregate(string clubId, FormationPresetEntity[] formationPresets) : base(TypeName)
        {
            // string.Format turns a null clubId into an empty Id, while ClubId keeps the null.
            Id = string.Format("{0}", clubId);
            ClubId = clubId;
            FormationPresets = formationPresets;
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return FormationPresets.GetEnumerator();
        }

        public IEnumerator<FormationPresetEntity> GetEnumerator()
        {
            // The cast is needed because an array's public GetEnumerator returns only the
            // non-generic IEnumerator.
            return ((IEnumerable<FormationPresetEntity>) FormationPresets).GetEnumerator();
        }
    }
}
