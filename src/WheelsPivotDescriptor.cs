using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The visual wheels of a traffic vehicle's graphics, front and back, that the physics wheels turn,
/// and the wheel pivots on which the wheel creator puts its wheel objects, each showing a row of
/// their texture.
/// </summary>
public class WheelsPivotDescriptor : BaseDescriptor
{
	public List<Transform> FrontWheels = new List<Transform>();
	public List<Transform> BackWheels = new List<Transform>();
	public List<VehicleTextureDescriptor.MyList> TransformPivots = new List<VehicleTextureDescriptor.MyList>();
	public List<GameObject> GosToInstiantate = new List<GameObject>();
	public bool IsInitialized { get; set; }

	/// <summary>
	/// The texture's offset for one row: the texture holds four rows.
	/// </summary>
	public static class OffsetTextures
	{
		public static readonly Vector4 OffsetY = new Vector4(0f, 0.25f, 0f, 0f);
	}
}
