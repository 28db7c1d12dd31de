/*
 * For objects with a BellowsDescriptor and a child found by the name "root", registers each child
 * of that root as a networked child, then removes itself.
 */
using UnityEngine;

public class VehicleBellowSync : NetAuthorityBehaviour
{
    protected override bool ShouldAddBehaviour() {
        var bellowDescriptor = GetComponent<BellowsDescriptor>();
        var root = gameObject.transform.FindChildByName("root");
        return bellowDescriptor != null && root != null;
    }

    protected override void AddBehaviourToGameObject() {
        var root = gameObject.transform.FindChildByName("root");
        // Iterating a Transform visits only its direct children.
        foreach (Transform child in root.transform)
        {
            NetGameObjectUtils.AddNetChild(gameObject, child.gameObject, true);
        }
    }

    protected override void DefaultConfiguration() {
        DestroyImmediate(this, true);
    }

}
