/*
 * Provides a tuning panel for Vegetation Studio. DoStart copies distances and densities from the
 * first vegetation system's settings into local slider values. The sliders edit only those copies,
 * and "Reload vegetation" passes all six values to the injected IVegetationService. A separate
 * button flips the enabled flag on every vegetation system.
 */
using UnityEngine;
using Zenject;
using TellaDor.Services;

namespace FENVENIA.PerformanceDebugger.Windows
{
    public class VegetationWindow : BaseWindow
    {
        [Inject]
        private IVegetationService vegetationService;

        private Vector2 scroll = new Vector2(250, 362);
        private Vector2 size = new Vector2(250, 200);

        /// <summary>
        /// These defaults last only until LoadValues replaces them from the first system.
        /// </summary>
        private float fVegetationDistance = 75;
        private float fTreeDistance = 300;
        private float fBillboardDistance = 20000;

        private float fPlantDensity = 1;
        private float fTreeDensity = 1;
        private float fGrassDensity = 1;

        protected override Vector2 WindowSize()
        {
            return size;
        }

        protected override void DoStart()
        {
            LoadValues();
        }

        private void LoadValues()
        {
            // Precondition: VegetationStudioManager.Instance exists and its system list has at
            // least one entry. The settings of the other systems are never read.
            fBillboardDistance = AwesomeTechnologies.VegetationStudio.VegetationStudioManager.Instance.VegetationSystemList[0].VegetationSettings.AdditionalBillboardDistance;
            fTreeDistance = AwesomeTechnologies.VegetationStudio.VegetationStudioManager.Instance.VegetationSystemList[0].VegetationSettings.AdditionalTreeMeshDistance;
            // The vegetation slider is seeded from PlantDistance, while the two Additional
            // distance settings feed the tree and billboard sliders.
            fVegetationDistance = AwesomeTechnologies.VegetationStudio.VegetationStudioManager.Instance.VegetationSystemList[0].VegetationSettings.PlantDistance;

            fPlantDensity = AwesomeTechnologies.VegetationStudio.VegetationStudioManager.Instance.VegetationSystemList[0].VegetationSettings.PlantDensity;
            fTreeDensity = AwesomeTechnologies.VegetationStudio.VegetationStudioManager.Instance.VegetationSystemList[0].VegetationSettings.TreeDensity;
            fGrassDensity = AwesomeTechnologies.VegetationStudio.VegetationStudioManager.Instance.VegetationSystemList[0].VegetationSettings.GrassDensity;
        }

        private void SetValues()
        {
            // The argument order differs between the two calls: distances go vegetation, tree,
            // billboard, while densities go tree, plant, grass.
            vegetationService.UpdateVegetationDistances(fVegetationDistance, fTreeDistance, fBillboardDistance);
            vegetationService.UpdateVegetationDensity(fTreeDensity, fPlantDensity, fGrassDensity);
        }

        protected override void PrintWindow()
        {
            scroll = GUILayout.BeginScrollView(scroll);

            // Each press inverts enabled on every system, so a second press turns them back on;
            // systems whose flags differed keep differing.
            if (GUILayout.Button("Disable Vegetation"))
                foreach (var vegetation in AwesomeTechnologies.VegetationStudio.VegetationStudioManager.Instance.VegetationSystemList)
                    vegetation.enabled =! vegetation.enabled;

            GUILayout.BeginHorizontal();
            {
                GUILayout.BeginVertical();
                {
                    GUILayout.Label($"VegetationDistance: {fVegetationDistance}");
                    fVegetationDistance = GUILayout.HorizontalSlider(fVegetationDistance, 0, 1000);

                    GUILayout.Label($"TreeDistance: {fTreeDistance}");
                    fTreeDistance = GUILayout.HorizontalSlider(fTreeDistance, 0, 1000);

                    GUILayout.Label($"BillboardDistance: {fBillboardDistance}");
                    fBillboardDistance = GUILayout.HorizontalSlider(fBillboardDistance, 0, 20000);

                    GUILayout.Label($"PlantDensity: {fPlantDensity}");
                    fPlantDensity = GUILayout.HorizontalSlider(fPlantDensity, 0, 1);

                    GUILayout.Label($"TreeDensity: {fTreeDensity}");
                    fTreeDensity = GUILayout.HorizontalSlider(fTreeDensity, 0, 1);

                    GUILayout.Label($"GrassDensity: {fGrassDensity}");
                    fGrassDensity = GUILayout.HorizontalSlider(fGrassDensity, 0, 1);
                }
                GUILayout.EndVertical();
            }
            GUILayout.EndHorizontal();

            // Only this button applies slider changes, and it sends all six values whether they
            // changed or not.
            if (GUILayout.Button("Reload vegetation")) SetValues();

            GUILayout.EndScrollView();
        }
    }
}
