// Stand-in for FluorineFx's FluorineFx.AMF3.ClassDefinition: the traits of an AMF3 object.
namespace FluorineFx.AMF3
{
    public sealed class ClassDefinition
    {
        public ClassDefinition(string className, string[] members, bool externalizable, bool dynamic)
        {
            ClassName = className;
            Members = members;
            IsExternalizable = externalizable;
            IsDynamic = dynamic;
        }

        public string ClassName { get; }
        public string[] Members { get; }
        public bool IsExternalizable { get; }
        public bool IsDynamic { get; }
    }
}
