/*
 * Descriptor holding the over run, prelub and heavy load indicator images.
 */
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_EX5500_PrelubHeavyLoadAndOverRun : AbstractHComponentDescriptor
    {
        public Image overRun;

        public Image prelub;

        public Image heavyLoad;
    }
}
