/*
 * Sends one comma-separated text line over UDP to host:port on each fixed step. The line holds
 * roll, pitch and yaw in degrees, then the local accelerations in g, then three zeros.
 * InvariantCulture keeps the dot as the decimal separator.
 */
using UnityEngine;
using System;
using System.Text;
using EdyCommonTools;


namespace VehiclePhysics
{
	public class VPSimtoolsOutput : VehicleBehaviour
	{
		public string host = "127.0.0.1";
		public string port = "4123";

		UdpConnection m_udp = new UdpConnection();

		public override void OnEnableVehicle()
		{
			int destinationPort;
			// A numeric port is clamped to 1024–65500, so "70000" becomes 65500, and text that
			// does not parse falls back to 4123.
			if (Int32.TryParse(port, out destinationPort))
				destinationPort = Mathf.Clamp(destinationPort, 1024, 65500);
			else
				destinationPort = 4123;

			try
			{
				// The local socket binds 20 above the destination port, for example 4143 for the
				// default.
				m_udp.StartConnection(destinationPort + 20);
				m_udp.SetDestination(host, destinationPort);
			}
			catch (System.Exception e)
			{
				DebugLogWarning("Connection error: " + e.Message + ". Component disabled.");
				enabled = false;
			}
		}


		public override void OnDisableVehicle()
		{
			m_udp.StopConnection();
		}


		public override void FixedUpdateVehicle()
		{
			Vector3 angles = vehicle.cachedTransform.eulerAngles;

			// Transform acceleration to g's. Clamp body angles
			float x = MathUtility.ClampAngle(angles.z);
			float y = MathUtility.ClampAngle(angles.x);
			float z = angles.y;

			Vector3 acc = vehicle.localAcceleration;

			// The y and x acceleration axes are swapped into the first two slots, matching the
			// roll/pitch order of the angles.
			float bx = acc.y / 9.807f;
			float by = acc.x / 9.807f;
			float bz = acc.z / 9.807f;

			string msg = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0},{1},{2},{3},{4},{5},{6},{7},{8}", x, y, z, bx, by, bz, 0.0f, 0.0f, 0.0f);

			// Send as a byte array not ending in 0
			byte[] d = System.Text.Encoding.Default.GetBytes(msg);
			m_udp.SendMessageBinary(d);
		}
	}

}
