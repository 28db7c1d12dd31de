// Stand-in for AGXUnity.UniqueGameObject<T>: the one component of its kind in the scene, made on a new
// GameObject when none is there (physics package stand-in).
using UnityEngine;

namespace AGXUnity
{
    public abstract class UniqueGameObject<T> : ScriptComponent where T : ScriptComponent
    {
        public static bool HasInstance => FindObjectOfType<T>() != null;

        public static T Instance => FindObjectOfType<T>() ?? new GameObject(typeof(T).FullName).AddComponent<T>();
    }
}
