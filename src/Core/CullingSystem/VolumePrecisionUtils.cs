/*
 * Fills a list with sample points around a trigger's position for frustum and occlusion tests.
 * Each VolumePrecision level adds points to those of the previous one: Center gives 1 point,
 * CenterXZ gives 5, Full gives 7, and any other value gives 15.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using Core.CullingSystem.Behaviours;
namespace Core.CullingSystem
{
    public class VolumePrecisionUtils
    {
        public static void LoadBounds(List<Vector3> bounds, VolumePrecision precision, CullingTrigger trigger)
        {
            // Clearing first means calling this again on the same list does not add to the old
            // points.
            bounds.Clear();
            Vector3 center = trigger.transform.position;

            AddCenter(bounds,center);
            if (precision == VolumePrecision.Center) return;

            AddXZ(bounds,trigger,center);
            if (precision == VolumePrecision.CenterXZ) return;

            AddY(bounds,trigger,center);
            if (precision == VolumePrecision.Full) return;

            // Any precision value not matched above falls through to the full 15-point set.
            AddDouble(bounds, trigger, center);
        }

        private static void AddCenter(List<Vector3> bounds, Vector3 center)
        {
            bounds.Add(center);
        }

        private static void AddXZ(List<Vector3> bounds, CullingTrigger trigger, Vector3 center)
        {
            // Example: with the center at the origin and Half() equal to (1,2,3), these points are
            // (±1,0,0) and (0,0,±3).
            bounds.Add(new Vector3(center.x+trigger.Half().x, center.y,center.z));
            bounds.Add(new Vector3(center.x-trigger.Half().x, center.y, center.z));
            bounds.Add(new Vector3(center.x, center.y, center.z + trigger.Half().z));
            bounds.Add(new Vector3(center.x, center.y, center.z - trigger.Half().z));
        }

        private static void AddY(List<Vector3> bounds, CullingTrigger trigger, Vector3 center)
        {
            // With the same example, these points are (0,2,0) and (0,-2,0).
            bounds.Add(new Vector3(center.x, center.y + trigger.Half().y, center.z));
            bounds.Add(new Vector3(center.x, center.y - trigger.Half().y, center.z));
        }

        private static void AddDouble(List<Vector3> bounds, CullingTrigger trigger, Vector3 center)
        {
            // The eight corners of the box. With the same example, they are every combination of
            // (±1,±2,±3).
            bounds.Add(new Vector3(center.x + trigger.Half().x, center.y +trigger.Half().y, center.z + trigger.Half().z));
            bounds.Add(new Vector3(center.x - trigger.Half().x, center.y + trigger.Half().y, center.z - trigger.Half().z));
            bounds.Add(new Vector3(center.x + trigger.Half().x, center.y + trigger.Half().y, center.z - trigger.Half().z));
            bounds.Add(new Vector3(center.x - trigger.Half().x, center.y + trigger.Half().y, center.z + trigger.Half().z));
            bounds.Add(new Vector3(center.x + trigger.Half().x, center.y - trigger.Half().y, center.z + trigger.Half().z));
            bounds.Add(new Vector3(center.x - trigger.Half().x, center.y - trigger.Half().y, center.z - trigger.Half().z));
            bounds.Add(new Vector3(center.x + trigger.Half().x, center.y - trigger.Half().y, center.z - trigger.Half().z));
            bounds.Add(new Vector3(center.x - trigger.Half().x, center.y - trigger.Half().y, center.z + trigger.Half().z));
        }
    }
}
