using UnityEngine;

/// <summary>
/// Copies the target's world position and rotation every frame, with no smoothing. A null target
/// leaves this object where it is.
/// </summary>
public class DirectTransformTracking : MonoBehaviour
{
	public Transform target = null;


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
		if (target != null) {
			m_self.position = target.position;
			m_self.rotation = target.rotation;
		}
	}
}
