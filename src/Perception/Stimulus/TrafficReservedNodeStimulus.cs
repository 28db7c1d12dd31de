/*
 * Wraps a traffic node as a stimulus, exposing its point and whether the car reserving it is of
 * the Pedestrians type. It is forgotten once more than LifeTime seconds pass since the last
 * detection or refresh. Sources match by reference through the inherited IsSameSource.
 */
using Perception.Awareness;
using TellaDor.Services;
using UnityEngine;

namespace Perception.Stimulus
{
    public class TrafficReservedNodeStimulus : StimulusBase
    {
        private const float LifeTime = 2;

        public TSPoints Node { get; private set; }

        public bool PedestrianNode
        {
            get
            {
                // Returns false when no car has reserved the node.
                return ObjectUtil.IsNotNull(Node.carwhoReserved) &&
                       Node.carwhoReserved.myVehicleType == TSLaneInfo.VehicleType.Pedestrians;
            }
        }

        public Vector3 Position
        {
            get { return new Vector3(Node.point.x, Node.point.y, Node.point.z); }
        }
        
        public TrafficReservedNodeStimulus(TSPoints node, IAwareness awareness) : base(Type.Traffic_Node, awareness)
        {
            Node = node;
        }

        public override object Source
        {
            get { return Node; }
        }

        public override bool ShouldBeForgotten()
        {
            return Time.timeSinceLevelLoad - detectedTimeStamp > LifeTime;
        }
    }
}
