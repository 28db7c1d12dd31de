using UnityEngine;
using HutongGames.PlayMaker;
using Zenject;

namespace TellaDor.Services.AWSCamera
{
	/// <summary>
	/// Orbit camera around the target. Dragging with the left mouse button turns it and the scroll
	/// wheel zooms.
	/// </summary>
	[ActionCategory("JALTALOR Camera Behaviours")]
	public class OrbitalBehaviour : BaseCameraBehaviourAction
	{
		private IInputService _inputService;

		GameObject cachedTarget;
		GameObject cachedObject;

		/// <summary>
		/// The wanted distance starts at 10 and is not read from the data, while the smoothed
		/// distance starts at the data's value.
		/// </summary>
		float distance = 10;

		// camera horizontal orbit rotation movement speed
		float xSpeed = 5;

		// camera vertical orbit rotation movement speed
		float ySpeed = 2.5f;

		// camera distance movement speed
		float distSpeed = 10;

		// camera vertical orbit rotation limit - lower
		float yMinLimit = -20;

		// camera vertical orbit rotation limit - upper
		float yMaxLimit = 80;

		// camera distance limit - minimum
		float distMinLimit = 5;

		// camera distance limit -maximum
		float distMaxLimit = 50;

		// camera horizontal orbit rotation movement damping
		float orbitDamping = 4;

		// camera distance movement damping
		float distDamping = 4;

		float dist;

		float x = 0;
		float y = 0;

		OrbitBehaviourData orbitalData = null;

		[Inject]
		private void ResolveDependencies(IInputService inputService)
		{
			_inputService = inputService;
		}

		// Use this for initialization
		public override void OnEnter()
		{
			var behaviour = cameraBehaviourData.Value;
			orbitalData = (OrbitBehaviourData)behaviour;
			cachedTarget = orbitalData.Target;
			dist = orbitalData.Distance;
			xSpeed = orbitalData.xSpeed;
			ySpeed = orbitalData.ySpeed;
			distSpeed = orbitalData.distSpeed;
			yMinLimit = orbitalData.yMinLimit;
			yMaxLimit = orbitalData.yMaxLimit;
			distMinLimit = orbitalData.distMinLimit;
			distMaxLimit = orbitalData.distMaxLimit;
			orbitDamping = orbitalData.orbitDamping;
			distDamping = orbitalData.distDamping;
		}
	
		// Update is called once per frame
		public override void OnLateUpdate()
		{
			if (_inputService == null) return;

			GameObject owner = Fsm.GetOwnerDefaultTarget(gameObject);
			if (owner == null) return;
			{
				// Owner and behaviour data are checked every frame, so a missing one skips the
				// update.
				if (cameraBehaviourData == null)return;
				cachedObject = owner;
				if (_inputService.GetButton( ButtonActions.MOUSE_LEFT_BUTTON ) )
				{
					x += _inputService.GetAxis( InputActionAxis.CAMERA_MOUSE_X ) * xSpeed;

					y -= _inputService.GetAxis(InputActionAxis.CAMERA_MOUSE_Y) * ySpeed;
				}

				// affect the desired distance away your object is when scrolling the mouse scroll wheel
				var scroll = _inputService.GetAxis(InputActionAxis.MOUSE_SCROLL);
				// Scrolling forward shortens the distance; the clamp keeps it within the data's
				// limits, 5 to 50 by default.
				distance -= scroll * distSpeed;

				// apply vertical min and max clamp angle
				y = ClampAngle (y, yMinLimit, yMaxLimit);

				// apply distance min and max clamp
				distance = Mathf.Clamp (distance, distMinLimit, distMaxLimit);
				dist = Mathf.Lerp (dist, distance, distDamping * Time.deltaTime);

				// calculate the desired rotation
				cachedObject.transform.rotation = Quaternion.Slerp(cachedObject.transform.rotation, Quaternion.Euler(y, x, 0), Time.deltaTime * orbitDamping);

				// calculate desired position
				cachedObject.transform.position = (cachedObject.transform.rotation * new Vector3 (0, 0, -dist)) + cachedTarget.transform.position;
			
			}
		}
	}
}
