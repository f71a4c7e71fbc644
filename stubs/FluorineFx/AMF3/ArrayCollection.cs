// Stand-in for FluorineFx's FluorineFx.AMF3.ArrayCollection: a list sent as the externalizable
// "flex.messaging.io.ArrayCollection" object that wraps an AMF3 array.
using System.Collections;

namespace FluorineFx.AMF3
{
    public class ArrayCollection
    {
        public const string ClassName = "flex.messaging.io.ArrayCollection";

        public ArrayCollection(IList list)
        {
            List = list;
        }

        public IList List { get; }
    }
}
