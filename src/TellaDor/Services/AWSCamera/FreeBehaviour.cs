/*
 * Free-fly camera action. On entry it places the owner 7 units above and 10 behind the target
 * along world axes and aims it at the target, taking its settings from FreeBehaviourData over the
 * constructor defaults. Each LateUpdate, mouse axes turn the camera within clamped yaw and pitch
 * while the left button is held. Strafe and move axes shift a desired local position that the
 * transform eases toward. OnUpdate only hides the cursor during the drag. Late updates do nothing
 * unless the FSM bool named by ENABLE_INPUTS is true.
 */
using UnityEngine;
using HutongGames.PlayMaker;
using Zenject;

namespace TellaDor.Services.AWSCamera
{
	[ActionCategory("JALTALOR Camera Behaviours")]
	public class FreeBehaviour : BaseCameraBehaviourAction
	{
		/// <summary>
		/// Name of the FSM bool variable read in every late update to gate all camera input.
		/// </summary>
		public const string ENABLE_INPUTS = "EnableInputs";
		private  IInputService _inputService;

		float sensitivityH;
		float sensitivityV;
		float dampingH;
		float dampingV;
		float moveSpeed;
		float moveDamping;
		float minV;
		float maxV;
		float minH;
		float maxH;

		/// <summary>
		/// Accumulated target yaw and pitch in degrees, reset to zero on entry. The first drag
		/// therefore turns toward angles around zero, not from the pose set by LookAt.
		/// </summary>
		float m_rotH;
		float m_rotV;
		/// <summary>
		/// Desired local position. The transform lerps toward it, so movement input is smoothed by
		/// moveDamping.
		/// </summary>
		Vector3 m_Pos;

		GameObject cachedTarget;
		GameObject cachedObject;

		bool incrSpeedFreeCamera;
		float incrSpeed;

		[Inject]
		private void ResolveDependencies(IInputService inputService)
		{
			_inputService = inputService;
		}

		public FreeBehaviour()
		{
			sensitivityH = 5.0F;
			sensitivityV = 5.0F;
			dampingH = 4.0F;
			dampingV = 4.0F;
			moveSpeed = 2.0F;
			moveDamping = 5.0F;
			minV = -30.0F;
			maxV = 50.0F;
			minH = -180.0F;
			maxH = 180.0F;
			m_rotH = 0.0f;
			m_rotV = 0.0f;
			m_Pos = new Vector3(0, 0, 0);
			incrSpeed = 8.0F;
		}

		// Use this for initialization
		public override void OnEnter()
		{
			var behaviour = cameraBehaviourData.Value;
			FreeBehaviourData fsdata = (FreeBehaviourData)behaviour;

			sensitivityH = fsdata.sensitivityH;
			sensitivityV = fsdata.sensitivityV;
			dampingH = fsdata.dampingH;
			dampingV = fsdata.dampingV;
			moveSpeed = fsdata.moveSpeed;
			moveDamping = fsdata.moveDamping;
			minV = fsdata.minV;
			maxV = fsdata.maxV;
			minH = fsdata.minH;
			maxH = fsdata.maxH;
			cachedTarget = fsdata.Target;
			cachedObject = Fsm.GetOwnerDefaultTarget(gameObject);
			cachedObject.transform.position = cachedTarget.transform.position + new Vector3(0, 7f, -10f);
			cachedObject.transform.LookAt(cachedTarget.transform.position);

			// Seeded from the new pose so the lerp in OnLateUpdate does not pull the camera away
			// before any movement input.
			m_Pos = cachedObject.transform.localPosition;
			incrSpeedFreeCamera = false;
			m_rotH = 0.0f;
			m_rotV = 0.0f;
		}

		// Update is called once per frame
		public override void OnUpdate()
		{
			if (_inputService.GetButton(ButtonActions.MOUSE_LEFT_BUTTON))
			{
				Cursor.visible = false;
			}
			else
			{
				Cursor.visible = true;
			}
		}

		public override void OnLateUpdate()
		{
			if (_inputService == null) return; 

			if (cachedObject == null) return;
		
			if (!Fsm.GetFsmBool(ENABLE_INPUTS).Value) return;

			if (_inputService.GetButton(ButtonActions.MOUSE_LEFT_BUTTON))
			{
				m_rotH += _inputService.GetAxis(InputActionAxis.CAMERA_MOUSE_X) * sensitivityH;
				m_rotV += _inputService.GetAxis(InputActionAxis.CAMERA_MOUSE_Y) * sensitivityV;
				m_rotH = ClampAngle(m_rotH, minH, maxH);
				m_rotV = ClampAngle(m_rotV, minV, maxV);
				// LerpAngle takes the short way around, so going from 350 toward 10 passes through
				// 0. Roll is kept as it is.
				var yaw = Mathf.LerpAngle(cachedObject.transform.localEulerAngles.y, m_rotH, dampingH * Time.deltaTime);
				var pitch = Mathf.LerpAngle(cachedObject.transform.localEulerAngles.x, m_rotV, dampingV * Time.deltaTime);
				cachedObject.transform.localRotation = Quaternion.Euler(pitch, yaw, cachedObject.transform.localEulerAngles.z);
			}

			incrSpeedFreeCamera = _inputService.GetButton(ButtonActions.ACTION_ACCELERATE);

			// A moveSpeed of zero or below disables translation input, but the lerp below still
			// runs. Holding accelerate multiplies the speed by incrSpeed: with the defaults, 2 × 8
			// = 16 units per second before axis scaling.
			if (moveSpeed > 0)
			{
				float finalMoveSpeed = (incrSpeedFreeCamera ? moveSpeed * incrSpeed : moveSpeed) * Time.deltaTime;
				m_Pos += _inputService.GetAxis(InputActionAxis.CAMERA_STRAFE) * cachedObject.transform.right * finalMoveSpeed;
				var fwd = new Vector3(cachedObject.transform.forward.x, cachedObject.transform.forward.y, cachedObject.transform.forward.z);
				m_Pos += _inputService.GetAxis(InputActionAxis.CAMERA_MOVE) * fwd.normalized * finalMoveSpeed;
			}

			cachedObject.transform.localPosition = Vector3.Lerp(cachedObject.transform.localPosition, m_Pos, moveDamping * Time.deltaTime);

		}


		/// <summary>
		/// Sets the yaw and pitch the damped turn aims for, and applies only the roll immediately.
		/// </summary>
		void SetLocalEulerAngles(Vector3 angles)
		{
			m_rotH = angles.y;
			m_rotV = angles.x;

			Vector3 old = cachedObject.transform.localRotation.eulerAngles;
			cachedObject.transform.localRotation = Quaternion.Euler(old.x, old.y, angles.z);
		}
	}

}
