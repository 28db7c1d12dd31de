using System.Collections.Generic;
using UnityEngine;

namespace Tellador.DynamicObject.Services
{
    /// <summary>
    /// The tagged objects of the scene (static and dynamic) that the exercise works with.
    /// </summary>
    public interface ISceneObjectsService
    {
        void Register(GameObject sceneObject);
        void Unregister(GameObject sceneObject);
        IEnumerable<GameObject> GetObjects(Tags tag);
    }
}
