// Stand-in for the Obi particle package's colliders and particle renderer: a terrain collider gets
// a terrain shape tracker; ids of colliders are kept in idToCollider. Nothing collides or draws.
using System.Collections.Generic;
using UnityEngine;

namespace Obi
{
    public class ObiColliderBase : MonoBehaviour
    {
        public static Dictionary<int, Component> idToCollider = new Dictionary<int, Component>();
    }

    public class ObiCollider : ObiColliderBase
    {
        public ObiCollisionMaterial CollisionMaterial;

        private ObiShapeTracker _tracker;
        public ObiShapeTracker Tracker => _tracker ??= GetComponent<TerrainCollider>() != null ? new ObiTerrainShapeTracker() : new ObiShapeTracker();

        public void UpdateIfNeeded(object sender, System.EventArgs e) { }
    }

    public class ObiShapeTracker
    {
    }

    public class ObiTerrainShapeTracker : ObiShapeTracker
    {
        public void UpdateHeightData() { }
    }

    public class ObiCollisionMaterial : ScriptableObject
    {
    }

    public class ObiInstancedParticleRenderer : MonoBehaviour
    {
        public Mesh mesh;
        public Material material;
    }
}
