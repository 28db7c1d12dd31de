/*
 * Debug window that loads a prefab by name in one of three ways, from the injected bundle service,
 * from an asset bundle file at a typed path, or from Resources, and places an instance in front of
 * the scene camera. All three paths end in OnLoad, which starts a coroutine that removes the
 * previous instance before creating the new one, so each load replaces the last object.
 */
using System.Collections;
using TellaDor.Services;
using UnityEngine;
using Zenject;
using Object = UnityEngine.Object;

namespace FENVENIA.PerformanceDebugger.Windows
{
    public class BundleWindow : BaseWindow
    {
        [Inject]
        private IBundleService bundleService;
        
        private Vector2 windowSize = new Vector2(300, 250);
        private string goToInstantiate = "Name of Go To Instantiate (No Extension)";
        private string bundlePath = "Path to the Bundle";
        
        private GameObject instancedObject;
        
        protected override Vector2 WindowSize()
        {
            return windowSize;
        }

        protected override void PrintWindow()
        {
            GUILayout.BeginHorizontal();
            GUILayout.Label("Name: ");
            goToInstantiate = GUILayout.TextArea(goToInstantiate);
            GUILayout.EndHorizontal();
            
            GUILayout.BeginHorizontal();
            GUILayout.Label("Bundle: ");
            bundlePath = GUILayout.TextArea(bundlePath);
            GUILayout.EndHorizontal();
            
            if(GUILayout.Button("Bundle Service")) LoadFromBundleService();
            if(GUILayout.Button("Embedded Bundle")) LoadFromEmbeddedBundle();
            if(GUILayout.Button("From Resources")) LoadFromResources();
            
            if(GUILayout.Button("Delete Last")) DeleteLast();
        }

        private void LoadFromBundleService()
        {
            // The service takes the name with the prefab extension and calls OnLoad when the asset
            // is ready.
            bundleService.LoadAsset(goToInstantiate.AddExtension("prefab"), OnLoad);
        }
        
        private void LoadFromEmbeddedBundle()
        {
            var myLoadedAssetBundle = AssetBundle.LoadFromFile(bundlePath);
            if (myLoadedAssetBundle != null)
            {
                var asset = myLoadedAssetBundle.LoadAsset(goToInstantiate.AddExtension("prefab"));
                // Unloading with false frees the bundle but keeps the asset already loaded from
                // it, so it can still be instantiated.
                myLoadedAssetBundle.Unload(false);
                OnLoad(asset);
            }
            else Debug.LogWarning("Error Loading Embedded Bundle " + bundlePath);
        }

        private void OnLoad(Object asset)
        {
            StartCoroutine(InstantiateGO(asset));
        }

        private IEnumerator InstantiateGO(Object asset)
        {
            DeleteLast();
            // The new instance is created on the next frame, after the previous one has been
            // destroyed.
            yield return null;

            // Looks for Camera_1 first and falls back to Camera_0. If neither is found the object
            // goes to the world origin; otherwise it goes ten units along the camera's forward
            // direction.
            var camera = GameObject.Find("Camera_1");
            if (camera.IsNull()) camera = GameObject.Find("Camera_0");

            if (camera != null)
                instancedObject = Instantiate(asset, camera.transform.position + (camera.transform.forward * 10),
                    Quaternion.identity) as GameObject;
            else instancedObject = Instantiate(asset, Vector3.zero, Quaternion.identity) as GameObject;
        }
        
        private void LoadFromResources()
        {
            // Resources.Load takes the name as typed, without the prefab extension that the other
            // two paths add.
            OnLoad(Resources.Load<GameObject>(goToInstantiate));
        }

        private void DeleteLast()
        {
            if (instancedObject.IsNotNull()) DestroyImmediate(instancedObject);
        }
    }
}
