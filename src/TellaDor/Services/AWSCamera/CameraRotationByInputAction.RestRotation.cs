using UnityEngine;

namespace TellaDor.Services.AWSCamera
{
	public partial class CameraRotationByInputAction
	{
		/// <summary>
		/// The camera's local rotation to ease back to when no camera button is held.
		/// </summary>
		Quaternion initialRotation;
	}
}
