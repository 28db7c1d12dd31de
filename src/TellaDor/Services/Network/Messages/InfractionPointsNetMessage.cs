/*
 * Carries a security points total and an efficiency points total, set through the constructor or
 * AddData, and sends both as Int16 with security first.
 */
using System;
using NetClientEvents;
using UnityEngine.Networking;

namespace TellaDor.Services.Network.Messages
{
	/// <summary>
	/// Message carrying the security and efficiency infraction points.
	/// </summary>
	public class InfractionPointsNetMessage : BaseNetMessage
	{
		public int SecurityPoints { get; private set; }
		public int EfficiencyPoints { get; private set; }

		public InfractionPointsNetMessage()
		{
		}

		public InfractionPointsNetMessage(int securityPoints, int efficiencyPoints)
		{
			SecurityPoints = securityPoints;
			EfficiencyPoints = efficiencyPoints;
		}

		public void AddData(int securityPoints, int efficiencyPoints)
		{
			SecurityPoints = securityPoints;
			EfficiencyPoints = efficiencyPoints;
		}

		public override void Serialize(NetworkWriter writer)
		{
			// Both totals are cast to Int16, so a value outside -32768..32767 arrives changed.
			// Deserialize must keep reading security before efficiency.
			writer.Write((Int16)SecurityPoints);
			writer.Write((Int16)EfficiencyPoints);
		}

		public override void Deserialize(NetworkReader reader)
		{
			SecurityPoints = reader.ReadInt16();
			EfficiencyPoints = reader.ReadInt16();
		}
	}
}
