using System.Collections;
using System.Collections.Generic;

namespace ELVABEX.MVCS.Model
{
    /// <summary>
    /// All formation types (constant data), in the order the server sent them.
    /// </summary>
    public class FormationTypesAggregate : Aggregate, IEnumerable<FormationTypeEntity>
    {
        public const string TypeName = "v_formation_types";

        private readonly FormationTypeEntity[] _formationTypes;

        public FormationTypesAggregate(FormationTypeEntity[] formationTypes) : base(TypeName)
        {
            _formationTypes = formationTypes;
            Id = TypeName;
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public IEnumerator<FormationTypeEntity> GetEnumerator()
        {
            return ((IEnumerable<FormationTypeEntity>)_formationTypes).GetEnumerator();
        }

        /// <summary>
        /// The formation type with the given formation_type_id, or null.
        /// </summary>
        public FormationTypeEntity GetFormationTypeByRowId(uint rowId)
        {
            foreach (var formationType in _formationTypes)
            {
                if (formationType.FormationTypeId == rowId)
                    return formationType;
            }

            return null;
        }
    }
}
