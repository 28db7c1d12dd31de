/*
 * Binds the deformable terrain service interfaces according to the simulator mode. In
 * training-manager mode a fake operation service is bound; otherwise the real service is
 * instantiated from its prefab only when the configuration entry exists and is true, and nothing
 * is bound when it is absent or false.
 */
using TellaDor.Services.DeformableTerrains;
using UnityEngine;

namespace Assets.platform.installers
{
    public class DeformableTerrainServiceInstaller : JALTALORMonoInstaller
    {

        [SerializeField] 
        private GameObject _deformableTerrainServicePrefab;

        public override void InstallBindings()
        {
            if (SimMode.IsTrainingManagerMode())
            {
                Container.BindInterfacesTo<TellaDor.Services.FakeDeformableTerrainsOperationService>().AsSingle();
            }
            else
            {
                bool hasDeformableMesh;
                if (Configuration.TryGetValue("Product_Has_DeformableMeshes", out hasDeformableMesh) && hasDeformableMesh)
                {
                    Debug.Log("Installing Deformable Terrain Installer");
                    Container.BindInterfacesTo<global::TellaDor.Services.DeformableTerrains.DeformableTerrainService>().FromComponentInNewPrefab(_deformableTerrainServicePrefab).AsSingle(); ;
                }
            }
        }
    }
}
