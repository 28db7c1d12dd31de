// Stand-in for the iTS traffic system's TSTrafficVolume: a box of road where traffic may appear (traffic package stand-in).
using System.Collections.Generic;
using UnityEngine;

public class TSTrafficVolume : MonoBehaviour
{
	public Bounds bounds = new Bounds(Vector3.zero, Vector3.one * 100000f);
	public List<TSTrafficAI> carsOnThisSection = new List<TSTrafficAI>();
}
