using UnityEngine;

public class TriangleJointSync : NetAuthorityBehaviour
{
    protected override bool ShouldAddBehaviour() {
        // GetComponentsInChildren returns an array, not null, so this check is always true.
        return GetComponentsInChildren<TriangleJointDescriptor>() != null;
    }

    protected override void AddBehaviourToGameObject() {
        TriangleJointDescriptor[] tjds = GetComponentsInChildren<TriangleJointDescriptor>();
        foreach (TriangleJointDescriptor tjd in tjds)
            NetGameObjectUtils.AddNetChild(gameObject, tjd.triangle.gameObject, true);
    }

    protected override void DefaultConfiguration() {
        // This component only registers children and removes itself right after setup.
        DestroyImmediate(this, true);
    }
}
