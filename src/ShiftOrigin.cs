using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Moves every root object once in Awake. Children follow their roots, so the whole scene is
/// shifted by offset.
/// </summary>
public class ShiftOrigin : MonoBehaviour {

	public Vector3 offset = Vector3.zero;
	
	// Use this for initialization
	void Awake () {
		 // We look for all the active objects in Scene
		 GameObject[] rootObjects = SceneManager.GetActiveScene().GetRootGameObjects();  
		 
		 // We move all the active objects by an amount
		 foreach (GameObject go in rootObjects)
		 {  
			 // Objects created or loaded after this Awake are not shifted.
			 go.transform.position += offset;
		 }
	}
	
}
