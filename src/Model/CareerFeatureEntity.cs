/*
 * Wraps one career feature: a name, a category that defaults to "normal", and a nested "entity"
 * object exposed as an ASObject.
 */
using System;
using System.Collections.Generic;

namespace ELVABEX.MVCS.Model
{
    public class CareerFeatureEntity : Entity
    {
        public const string TypeName = "career_feature";

        public CareerFeatureEntity(IDictionary<string, object> dict) : base(TypeName, dict)
        {
            Postcondition.Check((Id.Length > 0), new ModelInvalidKeyException());
        }

        public String Category
        {
            get
            {
                // Falls back to "normal" only when the key is absent. If the key is present, its
                // value is returned through MapToString even when it is empty.
                if (ContainsKey("category"))
                {
                    return MapToString("category");
                }
                return "normal";
            }
        }

        public FluorineFx.ASObject Entity
        {
            get
            {
                // The `as` cast returns null whenever the stored value is not an ASObject.
                return this["entity"] as FluorineFx.ASObject;
            }
        }

        public String Name
        {
            get
            {
                return MapToString("name");
            }
        }
    }
}
