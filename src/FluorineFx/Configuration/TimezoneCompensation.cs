/*
 * XML serialization reads "none" or "auto" into None (0) or Auto (1).
 */
using System.Xml.Serialization;

namespace FluorineFx.Configuration
{
    public enum TimezoneCompensation
    {
        [XmlEnum(Name = "none")]
        None = 0,
        [XmlEnum(Name = "auto")]
        Auto = 1
    }
}
