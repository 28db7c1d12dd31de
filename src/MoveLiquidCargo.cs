/*
 * Lets keypad keys nudge the position of the vehicle's liquid cargo during vehicle updates, with
 * one key pair per local axis. The cargo component is cached when the vehicle is enabled, so
 * UpdateVehicle depends on OnEnableVehicle having run first.
 */
using UnityEngine;
using VehiclePhysics;


	[RequireComponent(typeof(VPLiquidCargo))]
	public class MoveLiquidCargo : VehicleBehaviour
	{
		public KeyCode moveUpKey = KeyCode.KeypadPlus;
		public KeyCode moveDownKey = KeyCode.KeypadMinus;

		public KeyCode moveLeftKey = KeyCode.Keypad4;
		public KeyCode moveRightKey = KeyCode.Keypad6;
		
		public KeyCode moveForwardKey = KeyCode.Keypad8;
		public KeyCode moveBackKey = KeyCode.Keypad2;

		public float moveSpeed = 0.01f;

		VPLiquidCargo m_cargo = null;

		public override void OnEnableVehicle()
		{
			m_cargo = GetComponent<VPLiquidCargo>();
		}

		public override void UpdateVehicle()
		{
			if (Input.GetKey(moveUpKey)) {
				// The step is scaled by frame time, so moveSpeed is in units per second: at 0.01
				// and 60 fps each frame adds about 0.000167.
				m_cargo.localPosition += Vector3.up * moveSpeed * Time.deltaTime;
			}

			if (Input.GetKey(moveDownKey)) {
				m_cargo.localPosition -= Vector3.up * moveSpeed * Time.deltaTime;
			}

			if (Input.GetKey(moveLeftKey)) {
				m_cargo.localPosition -= Vector3.right * moveSpeed * Time.deltaTime;
			}

			if (Input.GetKey(moveRightKey)) {
				m_cargo.localPosition += Vector3.right * moveSpeed * Time.deltaTime;
			}

			if (Input.GetKey(moveForwardKey)) {
				m_cargo.localPosition += Vector3.forward * moveSpeed * Time.deltaTime;
			}

			if (Input.GetKey(moveBackKey)) {
				m_cargo.localPosition -= Vector3.forward * moveSpeed * Time.deltaTime;
			}
		}
		
	}
