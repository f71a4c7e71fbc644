// Stand-in for FluorineFx's FluorineFx.ASObject: an ActionScript object as a string-keyed dictionary
// (insertion order kept), with the class name of a typed object in TypeName.
using System.Collections.Generic;

namespace FluorineFx
{
    public class ASObject : Dictionary<string, object>
    {
        public ASObject()
        {
        }

        public ASObject(string typeName)
        {
            TypeName = typeName;
        }

        public ASObject(IDictionary<string, object> dictionary) : base(dictionary)
        {
        }

        /// <summary>The ActionScript class name; null or empty for an anonymous object.</summary>
        public string TypeName { get; set; }
    }
}
