/*
 * Preferences record whose constructor stamps its own type and a fresh random Id.
 */
#region Using Directives

using System;
using System.Collections.Generic;

#endregion

namespace ELVABEX.MVCS.Model
{
    #region Classes

    public class PreferencesEntity : Entity
    {
        #region Constructors

        public PreferencesEntity(IDictionary<string, object> dict)
            : base(TypeName, dict)
        {
            Type = TypeName;
            // The Id becomes "preferences/" plus a new GUID, so two instances built from the same
            // dictionary still get different Ids.
            Id = string.Format("{0}/{1}", TypeName, Guid.NewGuid());
        }

        #endregion

        #region Constants

        public const string TypeName = "preferences";

        #endregion
    }

    #endregion
}
