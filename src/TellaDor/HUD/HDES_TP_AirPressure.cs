/*
 * Holds main and secondary air pressure needles with their offsets, plus a telltale Image for
 * each.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace TellaDor.HUD
{
	public class HDES_TP_AirPressure : AbstractHComponentDescriptor
	{
		/// <summary>
		/// Range clamps only the Inspector slider; code may set any value.
		/// </summary>
		[Range(-4, 4)]
		public float MainNeedleOffset;
		public Needle AirPressureMainNeedle;

		[Range(-4, 4)]
		public float SecondaryNeedleOffset;
		public Needle AirPressureSecondaryNeedle;

		public Image MainPressureTelltale;
		public Image SecondaryPressureTelltale;
	}
}
