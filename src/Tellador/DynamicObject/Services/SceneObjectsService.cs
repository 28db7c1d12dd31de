using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Tellador.DynamicObject.Services
{
    /// <summary>
    /// Keeps the scene objects registered by the object managers and finds them by tag (their
    /// MultiTag); destroyed objects are skipped.
    /// </summary>
    public class SceneObjectsService : ISceneObjectsService
    {
        private readonly List<GameObject> sceneObjects = new List<GameObject>();

        public void Register(GameObject sceneObject)
        {
            if (!sceneObjects.Contains(sceneObject)) sceneObjects.Add(sceneObject);
        }

        public void Unregister(GameObject sceneObject)
        {
            sceneObjects.Remove(sceneObject);
        }

        public IEnumerable<GameObject> GetObjects(Tags tag)
        {
            return sceneObjects.Where(sceneObject => sceneObject != null && sceneObject.GetComponent<MultiTag>() is MultiTag tags && tags.ContainsTag(tag));
        }
    }
}
