/*
 * Decides whether the observer is under a tunnel ceiling. It casts a ray up to 10 units from
 * origin plus offset against layers, and counts a hit only if the first collider hit carries the
 * T_Tunel tag. The result goes into a FilteredSignalEdge, whose high and low edges raise
 * onCeilingChanged with IsIn. Update repeats the cast whenever elapsedTime is zero, which happens
 * on the first Update and then roughly once per refresh second. Init must run first because it
 * sets origin and creates the filter.
 */
using System;
using UnityEngine;

namespace Perception.Sensor
{
    [Serializable]
    public class CeilingSensor : SensorBase
    {
        [SerializeField]
        public LayerMask layers = -1;
        
        private GameObject origin;

        private FilteredSignalEdge flankedHasCeiling;

        public event Action<bool> onCeilingChanged;

        private bool hasCeiling;
        
        private const string CEILING_ZONE_TAG = "T_Tunel";
        private float elapsedTime;
        private float refresh = 1f;

        public void Init(GameObject i_origin, Vector3 i_offset)
        {
            origin = i_origin;
            offset = i_offset;

            flankedHasCeiling = new FilteredSignalEdge(0.1f, 0.1f);
            flankedHasCeiling.OnHigh += CeilingChanged;
            flankedHasCeiling.OnLow += CeilingChanged;
        }

        public override void OnEnable()
        {
            CheckCeiling();
            // The event is raised here directly, so listeners get the current state on enable even
            // when no edge occurs.
            CeilingChanged();
        }

        public override void OnDisable()
        {
            elapsedTime = 0;
        }

        void CeilingChanged()
        {
            // IsIn reports the raw result of the last cast, not the filtered signal.
            onCeilingChanged?.Invoke(IsIn);
        }

        public bool IsIn
        {
            get
            {
                return hasCeiling;
            }
        }

        public bool IsOut
        {
            get
            {
                return !hasCeiling;
            }
        }

        public override void Update()
        {
            // elapsedTime returns to 0 only after it exceeds refresh. With refresh 1, a cast runs
            // on the first frame after the count passes one second, then the count restarts.
            if (elapsedTime == 0)
            {
                CheckCeiling();
            }

            elapsedTime += Time.deltaTime;
            if (elapsedTime > refresh)
                elapsedTime = 0;
        }

        private void CheckCeiling()
        {
            RaycastHit hit;
            hasCeiling = Physics.Raycast(origin.transform.position + offset, Vector3.up, out hit, 10f, layers);

            if (hasCeiling)
            {
                // A hit on an untagged object reads as no ceiling.
                hasCeiling = hit.collider.gameObject.CompareTag(CEILING_ZONE_TAG);
            }

            flankedHasCeiling.Update(hasCeiling);
        }

        public override void FinalizeInScene()
        {
            flankedHasCeiling.OnHigh -= CeilingChanged;
            flankedHasCeiling.OnLow -= CeilingChanged;
        }
    }
}
