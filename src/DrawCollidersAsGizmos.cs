using UnityEngine;
using EdyCommonTools;

/// <summary>
/// Draws the solid colliders under this transform in the editor.
/// </summary>
public class DrawCollidersAsGizmos : MonoBehaviour
{
	// Color of the collider gizmo
	
	public Color color = GColor.green;
	
	
	Collider[] m_colliders = null;


	// Make sure the list of colliders is reevaluated (ex: adapt to a serialization change)
	
	void OnEnable ()
	{
		// Clearing the cache makes OnDrawGizmos collect the colliders again, so the gizmos follow
		// edits made while disabled.
		m_colliders = null;
	}

	// Draw collider gizmos.
	void OnDrawGizmos ()
	{
		if (!isActiveAndEnabled) return;
		if (m_colliders == null) m_colliders = ColliderUtility.GetSolidColliders(transform, false);

		ColliderUtility.DrawColliderGizmos(m_colliders, color, false, false);

	}
}
