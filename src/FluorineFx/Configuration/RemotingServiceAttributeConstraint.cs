/*
 * XmlEnum maps the config strings "browse" and "access" to the explicit values 1 and 2.
 */
using System.Xml.Serialization;

namespace FluorineFx.Configuration
{
    public enum RemotingServiceAttributeConstraint
    {
        [XmlEnum(Name = "browse")]
        Browse = 1,
        [XmlEnum(Name = "access")]
        Access = 2
    }
}
