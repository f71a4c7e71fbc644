/*
 * AMF encoding choice; the explicit values 0 and 3 match the digits in the names.
 */
namespace FluorineFx
{
    public enum ObjectEncoding
    {
        AMF0 = 0,
        AMF3 = 3
    }
}
