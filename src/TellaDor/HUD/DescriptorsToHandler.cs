/*
 * Defines the XML shape for handler descriptors: a DescriptorsToHandler root with common,
 * simulation and pi sections, each a list of Param entries read as BaseParam.
 */
using TellaDor.Configuration;
using System;
using System.Xml.Serialization;

namespace TellaDor.HUD
{
	[XmlRoot("DescriptorsToHandler")]
	public class DescriptorsToHandler
	{
		[XmlArray("common")]
		[XmlArrayItem("Param")]
		public BaseParam[] Common;

		[XmlArray("simulation")]
		[XmlArrayItem("Param")]
		public BaseParam[] Simulation;

		[XmlArray("pi")]
		[XmlArrayItem("Param")]
		public BaseParam[] Pi;

		public override string ToString()
		{
			return String.Format(
				String.Format("[DescriptorsToHandler: Common={0}, Simulation={1}, Pi={2}]",
				Common,
				Simulation,
				Pi)
			);
		}
	}
}
