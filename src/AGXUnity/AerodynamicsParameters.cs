/*
 * Stores whether aerodynamics is on and, when the flag is set, pushes it to the native
 * wind-and-water controller for each initialized shape, wire and cable in m_objects.
 */
using UnityEngine;

namespace AGXUnity
{
    public class AerodynamicsParameters : WindAndWaterParameters<agxModel.AerodynamicsParameters>
    {
        [SerializeField]
        private bool m_aerodynamicsEnabled = true;

        public bool AerodynamicsEnabled
        {
            get
            {
                return m_aerodynamicsEnabled;
            }
            set
            {
                m_aerodynamicsEnabled = value;

                // Native objects are updated only when m_objects exists and a WindAndWaterManager
                // instance is present; otherwise only the field changes.
                if (m_objects != null && UniqueGameObject<WindAndWaterManager>.HasInstance)
                {
                    agxModel.WindAndWaterController controller = UniqueGameObject<WindAndWaterManager>.Instance.GetInitialized<WindAndWaterManager>().Native;

                    foreach (Collide.Shape shape in m_objects.Shapes)
                    {
                        // Objects whose initialization returns null are skipped, so the controller
                        // only receives native objects that exist.
                        if (shape.GetInitialized<Collide.Shape>() == null)
                            continue;
                        controller.setEnableAerodynamics(shape.NativeGeometry, m_aerodynamicsEnabled);
                    }

                    foreach (Wire wire in m_objects.Wires)
                    {
                        if (wire.GetInitialized<Wire>() == null)
                            continue;
                        controller.setEnableAerodynamics(wire.Native, m_aerodynamicsEnabled);
                    }

                    foreach (Cable cable in m_objects.Cables)
                    {
                        if (cable.GetInitialized<Cable>() == null)
                            continue;
                        // The cable's native object is cast to agxSDK.LinkedStructure for this
                        // controller call.
                        controller.setEnableAerodynamics((agxSDK.LinkedStructure)cable.Native, m_aerodynamicsEnabled);
                    }
                }
            }
        }
    }
}
