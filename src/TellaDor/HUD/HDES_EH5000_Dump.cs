/*
 * Descriptor holding the hoist light and dump up images.
 */
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_EH5000_Dump : AbstractHComponentDescriptor
    {
        public Image HoistLightDumpNotFloating;
        public Image DumpUp;
    }
}
