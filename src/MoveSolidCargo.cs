/*
 * Lets keypad keys shift the position of the vehicle's solid cargo during vehicle updates, with
 * one key pair per local axis. The cargo is cached in OnEnableVehicle, which must run before
 * UpdateVehicle.
 */
using UnityEngine;
using VehiclePhysics;

	[RequireComponent(typeof(VPSolidCargo))]
	public class MoveSolidCargo : VehicleBehaviour
	{
		public KeyCode moveUpKey = KeyCode.KeypadPlus;
		public KeyCode moveDownKey = KeyCode.KeypadMinus;

		public KeyCode moveLeftKey = KeyCode.Keypad4;
		public KeyCode moveRightKey = KeyCode.Keypad6;
		
		public KeyCode moveForwardKey = KeyCode.Keypad8;
		public KeyCode moveBackKey = KeyCode.Keypad2;

		public float moveSpeed = 0.01f;

		VPSolidCargo m_cargo = null;

		public override void OnEnableVehicle()
		{
			m_cargo = GetComponent<VPSolidCargo>();
		}

		public override void UpdateVehicle()
		{
			// Each key is checked separately, so holding both keys of a pair cancels out within
			// the same frame; steps scale with Time.deltaTime.
			if (Input.GetKey(moveUpKey)) {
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
