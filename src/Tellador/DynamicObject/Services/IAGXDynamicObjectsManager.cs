using UnityEngine;

namespace Tellador.DynamicObject.Services
{
    /// <summary>
    /// Adds and removes the AGX objects that move in the exercise (pallets, loads).
    /// </summary>
    public interface IAGXDynamicObjectsManager
    {
        bool AddDynamicObject(GameObject dynamicObject);
        void RemoveDynamicObject(GameObject dynamicObject);
    }
}
