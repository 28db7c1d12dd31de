/*
 * Registers the triangle object of each TriangleJointDescriptor on this object or its children as
 * a networked child of this object.
 */
using UnityEngine;

public class TriangleJointSync : NetAuthorityBehaviour
{
    protected override bool ShouldAddBehaviour() {
        return GetComponentsInChildren<TriangleJointDescriptor>() != null;
    }

    protected override void AddBehaviourToGameObject() {
        TriangleJointDescriptor[] descriptors = GetComponentsInChildren<TriangleJointDescriptor>();
        foreach (TriangleJointDescriptor descriptor in descriptors)
            NetGameObjectUtils.AddNetChild(gameObject, descriptor.triangle.gameObject, true);
    }

    protected override void DefaultConfiguration() {
        // Removes this component immediately, and the true flag allows this on assets too.
        DestroyImmediate(this, true);
    }
}
