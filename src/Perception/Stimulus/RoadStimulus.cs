/*
 * Holds the lane the observer is on and the lane before it. IsSameSource matches every object, so
 * new road stimuli are merged into an existing one through Refresh. A forced stimulus replaces the
 * current lane at once. Otherwise, reaching a connector lane sets startCrossing, and a
 * non-connector lane replaces the current lane only when timestamps differ by more than
 * thresholdTime. Update lets the last lane catch up with the current one after LifeTime.
 */
using UnityEngine;
using System.Collections.Generic;
using Perception.Awareness;
using TellaDor.Services;

namespace Perception.Stimulus
{
    public class RoadStimulus : StimulusBase
    {
        private const float LifeTime = 4;
        private const float thresholdTime = 2;

        public LaneInfo lastLaneInfo;
        public LaneInfo currentLaneInfo;
        public bool startCrossing;
        public bool forceUpdate;
        public bool isBridge;
        
        public List<TSLaneInfo.VehicleType> ValidVehicles
        {
            get { return currentLaneInfo.AllowedVehicleTypes; }
        }

        public override object Source { get { return currentLaneInfo; } }

        public RoadStimulus(LaneInfo laneInfo, IAwareness awareness) : base(Type.Traffic_Road, awareness)
        {
            // Both fields start as the same copy, so they compare equal until Refresh changes
            // currentLaneInfo.
            lastLaneInfo = new LaneInfo(laneInfo);
            currentLaneInfo = lastLaneInfo;
            startCrossing = false;
            isBridge = currentLaneInfo.Lane.laneAuxInfo.HasValue(TSLaneInfo.LaneTypeInfo.Bridge); 
        }

        public RoadStimulus(LaneInfo laneInfo, IAwareness awareness, bool forceUpdate) : base(Type.Traffic_Road, awareness)
        {
            lastLaneInfo = new LaneInfo(laneInfo);
            currentLaneInfo = lastLaneInfo;
            this.forceUpdate = forceUpdate;
            startCrossing = false;
            isBridge = currentLaneInfo.Lane.laneAuxInfo.HasValue(TSLaneInfo.LaneTypeInfo.Bridge);
        }

        public override bool IsSameSource(object other)
        {
            return true;
        }

        public override void Refresh(StimulusBase stimulus)
        {
            if (stimulus is RoadStimulus)
            {
                // A forced refresh skips the crossing and time checks. It does not update
                // isBridge.
                if (((RoadStimulus)stimulus).forceUpdate)
                {
                    base.Refresh(stimulus);
                    lastLaneInfo = currentLaneInfo;
                    currentLaneInfo = ((RoadStimulus)stimulus).currentLaneInfo;
                    return;
                }

                // Connector lanes are never stored by this path; they only set startCrossing.
                if (!startCrossing && ObjectUtil.IsNotNull(((RoadStimulus) stimulus).currentLaneInfo.Connector))
                {
                    // a crossing starts when the new lane is a connector
                    startCrossing = true;
                }

                if (ObjectUtil.IsNull(((RoadStimulus)stimulus).currentLaneInfo.Connector))
                {
                    if(startCrossing)
                    {
                        // if something start appear or when current vehicle or other vehicle enter destination node lane
                        startCrossing = false;
                    }

                    // For example, with this stimulus stamped at 10.0, a new one at 11.5 differs
                    // by 1.5 and is ignored, while one at 12.5 is accepted. base.Refresh then
                    // restamps with the current time, not the new stimulus's stamp.
                    if (Mathf.Abs(((RoadStimulus) stimulus).detectedTimeStamp - this.detectedTimeStamp) > thresholdTime)
                    {
                        // if more than 2 secs appear something not currently in crossing. (connected valid lanes)
                        base.Refresh(stimulus);
                        lastLaneInfo = currentLaneInfo;
                        currentLaneInfo = ((RoadStimulus)stimulus).currentLaneInfo;
                        isBridge = ((RoadStimulus) stimulus).isBridge;
                    }
                }
            }
        }

        public override void Update()
        {
            if (ObjectUtil.IsNotNull(Source) && lastLaneInfo != currentLaneInfo)
            {
                // After a change, lastLaneInfo keeps the previous lane for LifeTime seconds. If
                // the last refresh was at 20, it becomes the current lane after 24.
                if (Time.timeSinceLevelLoad - detectedTimeStamp > LifeTime)
                {
                    lastLaneInfo = currentLaneInfo;
                }
            }
        }
    }
}
