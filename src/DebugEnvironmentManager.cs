/*
 * Creates a GameObject named DebugEnvironmentManager, adds an Environment transform under it, and
 * exposes the object through Transform. The preset lists are plain properties that stay null until
 * assigned. The rain members do nothing: RainOut is null, AddToRainOut ignores its argument, and
 * GetRainObjects returns a new empty list.
 */
using System;
using System.Collections.Generic;
using TellaDor.Services.EnvironmentService;
using UnityEngine;

public class DebugEnvironmentManager{

	UnityEngine.Transform dummyTransform;

	public DebugEnvironmentManager(){
		dummyTransform = new GameObject("DebugEnvironmentManager").transform;

		//environment
		this.dummyTransform.AddTransformTo("Environment");


	}

	public Transform Transform{ get{ return this.dummyTransform; } }

	/// <summary>
	/// The setter is private and nothing in this class assigns it, so FogPresets reads null.
	/// </summary>
	public List<string> FogPresets { get; private set; }
	public GameObject RainOut{ get{ return null; } }

	public List<string> WindPresets { 
		get;
		set;
	}

	public List<string> AquaplaningPresets {
		get;
		set;
	}

	public List<string> OilPresets {
		get;
		set;
	}

	public List<string> IcyPresets {
		get;
		set;
	}

	public List<string> RainyPresets {
		get;
		set;
	}

	public List<string> HailPresets {
		get;
		set;
	}

	public List<string> DegradedAsphaltPresets {
		get;
		set;
	}

	public void AddToRainOut(UnityEngine.Transform t){ }

	public List<GameObject> GetRainObjects(){ return new List<GameObject>(); }
}
