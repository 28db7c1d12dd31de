using UnityEngine;
using Zenject;

/// <summary>
/// HGZenject tooling class.
/// </summary>
public class SMKNGUITools {
    /// <summary>
    /// Add a new child with position and rotation set to zero but match scale to its parent.
    /// </summary>
    public static GameObject AddChild (IInstantiator gameObjectCreator, GameObject parent, GameObject prefab)
    {
        // Instantiation goes through the injector so the new object receives its bindings.
        GameObject go = gameObjectCreator.InstantiatePrefab(prefab);

        // With a null parent the object is returned as instantiated, untouched.
        if (go != null && parent != null) {
            Transform t = go.transform;
            t.parent = parent.transform;
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
            t.localScale    = Vector3.one;
            // Copies the parent's layer so cameras and raycasts that filter by layer treat the
            // child like its parent.
            go.layer = parent.layer;
        }

        return go;
    }
}
