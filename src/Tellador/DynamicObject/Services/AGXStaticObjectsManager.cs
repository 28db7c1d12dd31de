using AGXUnity.Collide;
using UnityEngine;
using Zenject;

namespace Tellador.DynamicObject.Services
{
    /// <summary>
    /// Registers the scene's static AGX objects (tagged shapes with no rigid body: walls, ground,
    /// shelving) as scene objects when the scene starts.
    /// </summary>
    public class AGXStaticObjectsManager : IInitializable
    {
        [Inject] private ISceneObjectsService sceneObjectsService;

        public void Initialize()
        {
            foreach (var shape in Object.FindObjectsOfType<Shape>())
            {
                if (shape.GetComponentInParent<AGXUnity.RigidBody>() != null) continue;
                if (shape.GetComponent<MultiTag>() == null) continue;
                sceneObjectsService.Register(shape.gameObject);
            }
        }
    }
}
