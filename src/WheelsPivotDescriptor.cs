using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The visual wheels of a traffic vehicle's graphics, front and back, that the physics wheels turn.
/// </summary>
public class WheelsPivotDescriptor : BaseDescriptor
{
	public List<Transform> FrontWheels = new List<Transform>();
	public List<Transform> BackWheels = new List<Transform>();
}
