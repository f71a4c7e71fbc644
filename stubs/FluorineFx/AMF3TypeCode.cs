// Stand-in for FluorineFx's FluorineFx.AMF3TypeCode: the AMF3 value markers (in namespace FluorineFx, where
// both writers in src/FluorineFx/IO/Writers find it).
namespace FluorineFx
{
    public enum AMF3TypeCode : byte
    {
        Undefined = 0x00,
        Null = 0x01,
        BooleanFalse = 0x02,
        BooleanTrue = 0x03,
        Integer = 0x04,
        Number = 0x05,
        String = 0x06,
        XmlDocument = 0x07,
        DateTime = 0x08,
        Array = 0x09,
        Object = 0x0A,
        Xml = 0x0B,
        ByteArray = 0x0C
    }
}
