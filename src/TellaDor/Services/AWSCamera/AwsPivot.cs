/*
 * Describes a camera pivot: a string id plus a list of per-pivot-type entries. Each entry's
 * position and rotation offsets switch to VR-specific values when its VR override is on and an XR
 * device is present. A static helper maps pivot types to camera states.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.XR;

namespace TellaDor.Services.AWSCamera
{
    public class Pivot : MonoBehaviour
    {
        [HideInInspector]
        public List<PivotTypeIsUsed> Pivots = new List<PivotTypeIsUsed>();
        [SerializeField]
        string id;

        public string Id
        {
            get
            {
                return id;
            }
            set
            {
                id = value;
            }
        }

        /// <summary>
        /// Presence in the list is what counts; the entry's IsActive flag is not consulted.
        /// </summary>
        public bool IsPivotTypeActive(PIVOT_TYPE ptype)
        {
            for (var i = 0; i < Pivots.Count; i++)
            {
                if (Pivots[i].pivotType == ptype)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Returns the first entry of that type, or null when none exists.
        /// </summary>
        public PivotTypeIsUsed GetPivotTypeInfo(PIVOT_TYPE ptype)
        {
            for (var i = 0; i < Pivots.Count; i++)
            {
                if (Pivots[i].pivotType == ptype)
                    return Pivots[i];
            }
            return null;
        }

        public override string ToString()
        {
            return string.Format("[Pivot: id={0}, Pivots={1}]", id, Pivots);
        }

    }

    public static class PivotTypeExtensions
    {
        public static TCameraState Convert(PIVOT_TYPE pivot)
        {
            // DRIVING is the fallback, so a pivot type without a case maps to the driving state.
            TCameraState state = TCameraState.DRIVING;
            switch (pivot)
            {
                // HEAD_OUT maps to CINEMATIC, the one case whose names differ.
                case PIVOT_TYPE.HEAD_OUT:
                    state = TCameraState.CINEMATIC;
                    break;
                case PIVOT_TYPE.DRIVING:
                    state = TCameraState.DRIVING;
                    break;
                case PIVOT_TYPE.EXTERNAL:
                    state = TCameraState.EXTERNAL;
                    break;
                case PIVOT_TYPE.SCENE:
                    state = TCameraState.SCENE;
                    break;
                case PIVOT_TYPE.TRAFFIC:
                    state = TCameraState.TRAFFIC;
                    break;
                case PIVOT_TYPE.PASSENGER:
                    state = TCameraState.PASSENGER;
                    break;
            }
            return state;
        }
    }

    [Serializable]
    public partial class PivotTypeIsUsed
    {
        public PIVOT_TYPE pivotType = PIVOT_TYPE.DRIVING;
        public bool IsActive = false;

        public bool OverrideVr = false;

        public Vector3 PositionOffset
        {
            get
            {
                // Picks the VR offset only while ShouldOverride holds, which is re-evaluated on
                // every read.
                return ShouldOverride() ? positionOffsetVR : positionOffset;
            }
        }

        public Vector3 RotationOffset
        {
            get
            {
                return ShouldOverride() ? rotationOffsetVR : rotationOffset;
            }
        }

        private bool ShouldOverride()
        {
            // XRDevice.isPresent is read on each call, so connecting or removing a headset changes
            // the offsets returned.
            return OverrideVr && XRDevice.isPresent;
        }

        public PivotTypeIsUsed(PIVOT_TYPE pType, bool active)
        {
            pivotType = pType;
            IsActive = active;
        }

        public override string ToString()
        {
            // Prints the non-VR offsets even when the properties would return VR values.
            return string.Format("[PivotTypeIsUsed: pivotType={0}, IsActive={1}, PositionOffset={2}, RotationOffset={3}]", pivotType, IsActive, positionOffset, rotationOffset);
        }
    }
}
