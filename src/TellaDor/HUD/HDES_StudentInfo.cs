/*
 * Holds references for a student info card: name, age, gender, CS, CIP, zip and token texts, a
 * photo, a token object and a background.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{

    public class HDES_StudentInfo : AbstractHComponentDescriptor
    {
        public Text studentName;
        public Text age;
        public Text gender;
        public Text CS;
        public Text CIP;
        public Text zip;
        public Text ppuTokens;
        public Image texturePhoto;
        public GameObject ppuGO;
        public Image background;
    }
}
