/*
 * Descriptor for a confirmation screen with vertical grids for scenery and vehicle parameters,
 * plus accept and cancel button objects.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
    public class HDES_ExerciseConfirm : AbstractHComponentDescriptor
    {
        public VerticalLayoutGroup gridScenaryParameters;
        public VerticalLayoutGroup gridVehicleParameters;
        public GameObject acceptButton;
        public GameObject cancelButton;
    }
}
