/*
 * Lets a type write its own AMF3 form to an IDataOutput and read it back from an IDataInput.
 */
namespace FluorineFx.AMF3
{
    public interface IExternalizable
    {
        void ReadExternal(IDataInput input);
        void WriteExternal(IDataOutput output);
    }
}
