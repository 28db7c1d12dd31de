using System.Collections.Generic;
using UnityEngine;

namespace TellaDor.Services
{
	public partial class TrafficService
	{
		/// <summary>
		/// Where each object asked for over the network goes once it exists, by its name.
		/// </summary>
		private Dictionary<string, TargetTransform> _netSpawningObjects = new Dictionary<string, TargetTransform>();

		private Vector3? _targetposition;
		private Quaternion? _targetrotation;
	}
}
