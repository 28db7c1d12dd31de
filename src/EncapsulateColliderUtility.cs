/*
 * Measures the world-space bounds that enclose all colliders under a given object and can turn
 * them into a box collider. MakeBoundsCollider and MakeBounds reuse a private field and start it
 * at the object's pivot, so the pivot always lies inside the result. AddChildBoundsCollider
 * measures only solid colliders in a local copy and puts the box on this object.
 */
using TellaDor.Configuration;
using TellaDor.Services;
using UnityEngine;
using Zenject;

public class EncapsulateColliderUtility : MonoBehaviour
{
    public Bounds localBounds { get; private set; }
    Bounds _bounds = new Bounds(Vector3.one, Vector3.one);

    void Start()
    {

    }

    public void MakeBoundsCollider(GameObject go)
    {
        Collider[] cols = go.GetComponentsInChildren<Collider>();
        Vector3 size = Vector3.one;

        _bounds.center = go.transform.position;
        // A zero size at the pivot lets the box grow only from the pivot and the colliders. With
        // no colliders it stays a single point.
        _bounds.size = Vector3.zero;

        foreach (Collider c in cols)
        {
            _bounds.Encapsulate(c.bounds);
        }

        BoxCollider newCol = go.AddComponent<BoxCollider>();

        // BoxCollider.center is in local space, so the world centre is converted into go's space.
        newCol.center = go.transform.InverseTransformPoint(_bounds.center);
        newCol.size = _bounds.size;
        Debug.Log(_bounds.center + " " + _bounds.size);
    }

    /// <summary>
    /// Only solid colliders are measured, and the box is added to this object with its centre
    /// taken in this object's local space.
    /// </summary>
    public void AddChildBoundsCollider(GameObject go, bool isTrigger)
    {
        Collider[] cols = go.GetComponentsInChildren<Collider>();
        Bounds bounds = new Bounds(Vector3.zero, Vector3.zero);

        bounds.center = go.transform.position;
        bounds.size = Vector3.zero;

        foreach (Collider c in cols)
        {
            if (!c.isTrigger)
                bounds.Encapsulate(c.bounds);
        }

        BoxCollider newCol = gameObject.AddComponent<BoxCollider>();

        newCol.center = transform.InverseTransformPoint(bounds.center);
        newCol.size = bounds.size;
        newCol.isTrigger = isTrigger;

        // localBounds holds the local centre but keeps the size that was measured in world space.
        bounds.center = newCol.center;
        localBounds = bounds;
    }

    public void MakeBounds(GameObject go)
    {
        Collider[] cols = go.GetComponentsInChildren<Collider>();

        _bounds.center = go.transform.position;
        _bounds.size = Vector3.zero;

        foreach (Collider c in cols)
        {
            _bounds.Encapsulate(c.bounds);
        }
    }

    /// <summary>
    /// Clears the shared bounds used by MakeBounds and MakeBoundsCollider.
    /// </summary>
    public void ResetBound()
    {
        _bounds.center = Vector3.zero;
        _bounds.size = Vector3.zero;
    }
}
