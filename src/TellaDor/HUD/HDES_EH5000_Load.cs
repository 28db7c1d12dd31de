/*
 * Descriptor for a load readout: loading and load icons, load and unloaded ton texts, and their
 * unit symbol texts.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_EH5000_Load : AbstractHComponentDescriptor
    {
        //LOAD
        [Header("Load")]
        public Image truckLoadingIcon;
        public Text load;
        public Text tonsSymbol;
        public Image loadIcon;
        public Text unloadedTon;
        public Text tSymbol;
    }
}
