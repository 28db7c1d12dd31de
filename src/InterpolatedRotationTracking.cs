/*
 * Each frame, while both targets are set, rotates this object to a spherical blend of their
 * rotations: factor 0 matches target1, 1 matches target2 and 0.5 lies halfway.
 */
using UnityEngine;

public class InterpolatedRotationTracking : MonoBehaviour
{
	public Transform target1 = null;
	public Transform target2 = null;

	[Range(0.0f,1.0f)]
	public float factor = 0.5f;


	// Transform of this component
	
	Transform m_self = null;


	// Cache component
	
	void OnEnable ()
	{
		m_self = GetComponent<Transform>();
	}

	
	// Track target.
	
	void Update ()
	{
		if (target1 != null  &&  target2 != null) {
			m_self.rotation = Quaternion.Slerp(target1.rotation, target2.rotation, factor);
		}
	}
}
