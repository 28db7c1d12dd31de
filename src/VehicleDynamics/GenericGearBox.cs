/*
 * Gearbox that models only automatic modes. An index into a configured list of modes selects the
 * current one, and Gear maps that mode to a drive direction. ShiftAutomaticMode steps the index
 * with clamping, while SetAutomaticMode jumps to a listed mode; both are ignored while blocked.
 * Gear returns 0 whenever isAutomatic is false.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using VehicleDynamics.ComponentBasedModel;

namespace VehicleDynamics
{
    public class GenericGearBox : BaseVehicleComponent, IGearboxExtended
    {
        public bool isAutomatic = true;

		[SerializeField]
		private List<GearboxAutomaticGear> automaticGears;

		[SerializeField]
		private int automaticGearsIndex = 0;

		[SerializeField]
		private int m_forwardGearCount = 0;
		[SerializeField]
		private int m_reverseGearCount = 0;

        private bool _isBlocked = false;
        public bool IsBlocked => _isBlocked;

		public int ForwardGearCount
		{
			get { return m_forwardGearCount; }
			set { m_forwardGearCount = value; }
		}

		public int ReverseGearCount
		{
			get { return m_reverseGearCount; }
			set { m_reverseGearCount = value; }
		}

        public int Gear()
        {
			int currentGear = 0;
			if (isAutomatic)
			{
				// P and N give 0, D gives 1 and R gives -1; any other listed mode also leaves 0.
				if (automaticGears[automaticGearsIndex] == GearboxAutomaticGear.P || automaticGears[automaticGearsIndex] == GearboxAutomaticGear.N)
				{
				    currentGear = 0;
				}
				else if (automaticGears[automaticGearsIndex] == GearboxAutomaticGear.D)
				{
					currentGear = 1;
				}
				else if (automaticGears[automaticGearsIndex] == GearboxAutomaticGear.R)
				{
					currentGear = -1;
				}
			}

			return currentGear;
        }

        public GearboxAutomaticGear GetAutomaticMode()
        {
			// Reads the list directly, so automaticGears must be non-empty with a valid index
			// before this or Gear is called.
			return automaticGears[automaticGearsIndex];
        }
		
        public bool IsAutomatic()
        {
            return (isAutomatic);
        }

        public bool IsManual()
        {
	        return !isAutomatic;
        }

        public bool IsShifting()
        {
	        return false;
        }
		
        public bool IsTemporalMode { get => false; }

        public bool AutomaticGearUpRequiresThrottle { get; set; }
        
        public void SetAutomaticMode(int mode)
        {
        }

        /// <summary>
        /// If the mode is not in automaticGears, the request is ignored and the current mode
        /// is kept.
        /// </summary>
        public void SetAutomaticMode(GearboxAutomaticGear _mode)
        {
            if (_isBlocked) return;

            // If the list repeats a mode, IndexOf selects its first occurrence.
            int index = automaticGears.IndexOf(_mode);
            if (index < 0) return;
            automaticGearsIndex = index;
		}

        public void ShiftSecuencialGear(int shift)
        {
			
        }

        void IGearbox.SetHandBrakeParking(int mode)
        {
        }

        public void SetBlocked(bool isBlocked)
        {
            // Blocking affects only the two automatic-mode setters; GetAutomaticMode and Gear keep
            // working.
            _isBlocked = isBlocked;
        }

        public bool SetManualGear(int gear)
        {
	        return false;
        }

        public void ShiftAutomaticMode(int shift)
        {
            if (_isBlocked) return;

            // The index is clamped to the list ends rather than wrapped. With [P, R, N, D] at
            // index 1, a shift of +5 stops at 3 (D) and a shift of -5 stops at 0 (P).
            automaticGearsIndex += shift;
            if (automaticGearsIndex < 0) automaticGearsIndex = 0;
            if (automaticGearsIndex > automaticGears.Count - 1) automaticGearsIndex = automaticGears.Count - 1;
        }


        public void ShiftManualGear(int shift)
        {
        }


        public GearboxType Type() {
	        return isAutomatic ? GearboxType.Automatic : GearboxType.Manual;
        }
        
        public void SetAutoManualButton()
        {
        }
    }
}
