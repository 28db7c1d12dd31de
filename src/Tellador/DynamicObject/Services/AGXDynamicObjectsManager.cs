using AGXUnity;
using TellaDor.Services.Algoryx;
using UnityEngine;
using Zenject;

namespace Tellador.DynamicObject.Services
{
    /// <summary>
    /// Brings dynamic AGX objects into the exercise: each is grouped under the manager, its tagged
    /// body is registered with the collisions service (so its contacts carry its tags) and it joins
    /// the scene objects. Objects without a tagged AGX body are refused.
    /// </summary>
    public class AGXDynamicObjectsManager : MonoBehaviour, IAGXDynamicObjectsManager
    {
        [Inject] private IAlgoryxCollisionsService collisionsService;
        [Inject] private ISceneObjectsService sceneObjectsService;

        public bool AddDynamicObject(GameObject dynamicObject)
        {
            var body = dynamicObject.GetComponent<RigidBody>();
            var tags = dynamicObject.GetComponent<MultiTag>();
            if (body == null || tags == null) return false;
            dynamicObject.transform.SetParent(transform, true);
            if (collisionsService.IsServiceReady) collisionsService.RegisterDynamicRigidBody(body, tags);
            sceneObjectsService.Register(dynamicObject);
            return true;
        }

        public void RemoveDynamicObject(GameObject dynamicObject)
        {
            if (collisionsService.IsServiceReady) collisionsService.DesregisterDynamicRigidBody(dynamicObject.GetComponent<RigidBody>());
            sceneObjectsService.Unregister(dynamicObject);
        }
    }
}
