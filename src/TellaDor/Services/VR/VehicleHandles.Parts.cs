/*
 * Adds fields to the continuous movable-axis handles and their descriptors: the feedback and
 * initial colours, and the top and bottom pairs that tie an input value to a Vector3 graphic
 * value. FloatVector3Pair closes the generic ValuePair as a non-generic class so that Unity can
 * serialize it.
 */
using System;
using UnityEngine;

namespace TellaDor.Services.VR
{
    public partial class VehicleMovableAxisContinous
    {
        private Color initialColor;
        [SerializeField] public Color feedbackColor = Color.green;
    }

    public partial class VehicleMovableAxisContinousVector3
    {
        /// <summary>
        /// These are the two end points of the axis, each pairing an input value with the Vector3
        /// shown for it.
        /// </summary>
        [SerializeField] public FloatVector3Pair topValue;
        [SerializeField] public FloatVector3Pair bottomValue;
    }

    public partial class VehicleMovableAxisContinousComponent
    {
        private Color _initialColor;
    }

    public sealed partial class VehicleMovableAxisContinousDescriptor
    {
        [SerializeField] public Color FeedbackColor = Color.green;
    }

    public sealed partial class VehicleMovableAxisContinousVector3Descriptor
    {
        [SerializeField] public FloatVector3Pair TopValue;
        [SerializeField] public FloatVector3Pair BottomValue;
    }

    [Serializable]
    public class FloatVector3Pair : ValuePair<float, Vector3>
    {
        public FloatVector3Pair(float inputValue, Vector3 graphicValue) : base(inputValue, graphicValue)
        {
        }
    }
}
