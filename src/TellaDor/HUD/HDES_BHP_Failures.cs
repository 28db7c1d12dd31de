/*
 * Descriptor holding the engine oil pressure warning and battery images.
 */
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_BHP_Failures : AbstractHComponentDescriptor
    {
        public Image EngineOilPressureWarning;
        public Image Battery;
    }
}
