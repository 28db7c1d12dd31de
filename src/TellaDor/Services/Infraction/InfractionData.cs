/*
 * Holds an infraction's identifier and points as strings mapped to the XML elements ID and POINTS,
 * with a ToString that prints both.
 */
using System.Xml.Serialization;

namespace TellaDor.Services.Infraction
{
    public class InfractionData
    {
        [XmlElement("ID")]
        public string ID{ get; set;}

        [XmlElement("POINTS")]
        public string Points{ get; set;}
        public override string ToString ()
        {
            return "[Infraction: ID=" + ID + ", POINTS=" + Points + "]";
        }        
    }
}
