/*
 * Holds an alcohol test state that XML reads and writes as the string element ALCOHOL_TEST_STATE,
 * with an integer view converted to and from that string.
 */
using System;
using System.Xml.Serialization;

namespace TellaDor
{
    public class AlcoholTest
    {
        public int _State
        {
            // Int32.Parse throws when State is null or not an integer.
            get { return Int32.Parse(State); }
            set { State = value.ToString(); }
        }
        [XmlElement("ALCOHOL_TEST_STATE")]
        public string State { get; set; }

        public virtual void Reset()
        {
            this.State = "0";
            this._State = 0;
        }

        public override string ToString()
        {
            return string.Format("[AlcoholTest: State={0}]",
                this.State);
        }
    }
}
