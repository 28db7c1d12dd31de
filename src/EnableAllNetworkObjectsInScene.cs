using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;

public class EnableAllNetworkObjectsInScene : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// We look for all the active objects in Scene
		GameObject[] rootObjects = SceneManager.GetActiveScene().GetRootGameObjects();  
		// We activate all the active objects which contain the NetworkIdentity component
		foreach (GameObject go in rootObjects)
		{
			// Only root objects are checked. A NetworkIdentity on a child object is not found
			// here.
			if (go.GetComponent<NetworkIdentity>() != null)
			{
				    go.SetActive(true);
			}
		}
	}
	
}
