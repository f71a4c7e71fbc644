// Stand-in for FluorineFx's FluorineFx.AMF3.IDataOutput: type only (parameter of IExternalizable).
namespace FluorineFx.AMF3
{
    public interface IDataOutput
    {
    }
}
