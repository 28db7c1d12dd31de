/*
 * Descriptor for a load readout: a bucket icon with fill rate and percent symbol texts, and a
 * dumper load icon with unloaded ton and unit texts.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_EX5500_Load : AbstractHComponentDescriptor
    {
        //LOAD

        [Header("Load")]
        public Image bucketIcon;

        public Text fillRate;
        public Text percentajeSymbol;
        public Image loadOnDumperIcon;
        public Text unloadedTonOnDumper;
        public Text tSymbol;
    }
}
