/*
 * Adjusts the loaded scene to the configured base product. Initialize first deactivates every
 * MultiTag object tagged DisabledInTM. It then loads the product's parameters using the base
 * product and country from the global configuration. For a LogSim product it hides the AGX
 * simulation object, switches the add-item buttons, and swaps dynamic-object placeholders for
 * created entities. Otherwise, if the product has deformable meshes, it shows the native Unity
 * terrains. The LogSim check comes first, so the terrain branch runs only for other products.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Zenject;
using TellaDor.Configuration;
using TellaDor.HUD;
using TellaDor.SimulatorModes;
using TellaDor.Services.DeformableTerrains;
using Tellador.DynamicObject.Descriptors;

namespace TellaDor.Services.Orchestrator.Plugins
{
    public class TMLoaderPlugin : BaseOrchestratorPlugin, ITMLoaderPlugin
    {
        /// <summary>
        /// This is optional, so the button setters below do nothing when no controller is bound.
        /// </summary>
        [Inject(Optional = true)]
        private AddItemController addItemController;

        [Inject]
        private IGameObjectCreationService goCreationService;

        public override void Initialize(IHUDMessage progressMessage)
        {
            base.Initialize(progressMessage);
            DisableObjects();            

            // Disabling runs before the product branches, so any branch that searches the scene
            // skips the objects just deactivated.
            Dictionary<string, Param> productParams = GetTMBaseProductParams();

            // Check the item. If Logsim, hide AGX license message and show logsim menu buttons
            if (IsLogsimProduct(productParams))
            {
                HideAGXLicenseMessage();
                LoadLogSimMenu();
                ShowDynamicObjectsInScene();
            }
            else if (HasDeformableTerrains(productParams))
            {
                ShowDeformableTerrains();
            }

            // Completion is reported whichever branch ran, including when neither did.
            Initialized();
        }

        private void ShowDynamicObjectsInScene()
        {
            // Replace each dynamic object placeholder in the scene with its loaded entity
            BaseDynamicObjectDescriptor[] dynamicPalletsInScene = Object.FindObjectsOfType<BaseDynamicObjectDescriptor>();

            foreach (BaseDynamicObjectDescriptor dynamicPallet in dynamicPalletsInScene)
            {
                GameObject go = null;
                // The callback stores the created object in go, and the next line places that
                // object at the placeholder's position and rotation.
                goCreationService.GetEntity(dynamicPallet.TMPlaceholderName, loadedPrefab => OnPrefabLoadedFromBundle(loadedPrefab, out go));
                go.transform.SetPositionAndRotation(dynamicPallet.gameObject.transform.position, dynamicPallet.gameObject.transform.rotation);
                // The placeholder is deactivated, leaving only the created entity visible.
                dynamicPallet.gameObject.SetActive(false);
            }
        }

        public void OnPrefabLoadedFromBundle(GameObject loadedPrefab, out GameObject go)
        {
            go = goCreationService.Create(loadedPrefab);
        }

        private void DisableObjects()
        {
            IEnumerable<GameObject> objectsToDisable =
            FindObjectsOfType<MultiTag>().Where(multiTag => multiTag.ContainsTag(Tags.DisabledInTM)).Select(multitag => multitag.gameObject);

            foreach (GameObject go in objectsToDisable)
            {
                go.SetActive(false);
            }
        }

        private void HideAGXLicenseMessage()
        {
            // Looks up the exact object name "AGXUnity.Simulation" and, if found, deactivates that
            // whole object; otherwise nothing happens.
            GameObject agx = GameObject.Find("AGXUnity.Simulation");
            if (agx != null) agx.SetActive(false);
        }

        private void LoadLogSimMenu()
        {
            // Hides the regular asset button and shows the LogSim asset button and the pallet
            // button instead.
            SetAssetButtonActive(false);
            SetLogSimAssetButtonActive(true);
            SetPalletButtonActive(true);
        }

        private void SetPalletButtonActive(bool status)
        {
            if (addItemController != null) addItemController.PalletButton.SetActive(status);
        }

        private void SetAssetButtonActive(bool status)
        {
            if (addItemController != null) addItemController.AssetButton.SetActive(status);
        }

        private void SetLogSimAssetButtonActive(bool status)
        {
            if (addItemController != null) addItemController.LogSimAssetButton.SetActive(status);
        }

        public override void Dispose()
        {
            // Only signals disposal; objects and buttons changed by Initialize stay as they are.
            Disposed();
        }

        private void ShowDeformableTerrains()
        {
            // Only terrains whose own GameObject is active are switched to show the native
            // terrain.
            IEnumerable<UnityTerrainWrapper> terrainsList = FindObjectsOfType<UnityTerrainWrapper>().Where(terrain => terrain.gameObject.activeSelf);
            foreach (var terrain in terrainsList)
            {
                terrain.ShowNativeTerrain = true;
            }

        }

        private Dictionary<string, Param> GetTMBaseProductParams()
        {
            string product;
            // The TryGetValue results are not checked, so whatever the out values hold is passed
            // to the loader.
            globalConfiguration.TryGetValue("Configuration_TMBaseProduct", out product);

            string country;
            globalConfiguration.TryGetValue("Configuration_Country", out country);

            return ProductModelFromFile.Load(product, country).ProductConfigParameters;
        }

        private bool HasDeformableTerrains(Dictionary<string, Param> productParams)
        {
            // A missing key gives false. A present value must parse as "true" or "false" in any
            // case, or bool.Parse throws FormatException.
            return productParams.TryGetValue("Product_Has_DeformableMeshes", out Param hasDeformableMeshesP) && bool.Parse(hasDeformableMeshesP.value);
        }

        private bool IsLogsimProduct(Dictionary<string, Param> productParams)
        {
            // Product_Root is compared without case, so "LogSim" or "logsim" both count as LogSim;
            // a missing key gives false.
            return productParams.TryGetValue("Product_Root", out Param productRoot)
                && "LOGSIM".Equals(productRoot.value, System.StringComparison.OrdinalIgnoreCase);
        }
    }
}
