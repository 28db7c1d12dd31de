/*
 * Defines ScriptableObject data describing camera behaviours. The abstract base serializes only
 * its id; pivot type is marked non-serialized, and Behaviour, Target and Pivot are auto-properties
 * that Unity does not serialize, so they are set at runtime. Each subclass constructor fixes the
 * behaviour kind, some also fix the pivot type, and a few add public tuning fields. Copy returns a
 * shallow memberwise clone typed as ICameraBehaviourData.
 */
using UnityEngine;

namespace TellaDor.Services.AWSCamera
{
    public abstract class AbstractCameraBehaviourData : ScriptableObject, ICameraBehaviourData
    {
        [SerializeField]
        protected string id;
        /// <summary>
        /// Left out of serialization, so its value comes from a subclass constructor or the setter
        /// rather than from saved asset data.
        /// </summary>
        [System.NonSerialized]
        protected PIVOT_TYPE pivotType;

        public PIVOT_TYPE PivotType
        {
            get
            {
                return pivotType;
            }
            set
            {
                pivotType = value;
            }
        }

        public string ID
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

        public CAMERA_BEHAVIOUR Behaviour { get; set; }

        public GameObject Target { get; set; }

        public Pivot Pivot { get; set; }

        /// <summary>
        /// MemberwiseClone copies fields shallowly, so the copy shares its Target and Pivot
        /// references with the source.
        /// </summary>
        public ICameraBehaviourData Copy()
        {
            return (AbstractCameraBehaviourData)MemberwiseClone();
        }

        public override string ToString()
        {
            // Produces text such as "OrbitBehaviourData: ID [main], Behaviour [ORBITAL]".
            return string.Format("{0}: ID [{1}], Behaviour [{2}]", GetType().Name, ID, Behaviour);
        }
    }

    /// <summary>
    /// Uses the clone-transform behaviour and leaves pivotType unset.
    /// </summary>
    public class SimpleCameraBehaviourData : AbstractCameraBehaviourData
    {
        public SimpleCameraBehaviourData()
        {
            Behaviour = CAMERA_BEHAVIOUR.CLONE_TRANSFORM;
        }
    }

    /// <summary>
    /// Holds sensitivity, damping and speed tuning for free movement; vertical limits default to
    /// -80..80 and horizontal limits to -180..180.
    /// </summary>
    public class FreeBehaviourData : AbstractCameraBehaviourData
    {
        public float sensitivityH = 5f;
        public float sensitivityV = 5f;
        public float dampingH = 4f;
        public float dampingV = 4f;
        public float moveSpeed = 15f;
        public float moveDamping = 5f;
        public float minV = -80f;
        public float maxV = 80f;
        public float minH = -180f;
        public float maxH = 180f;

        public FreeBehaviourData()
        {
            Behaviour = CAMERA_BEHAVIOUR.FREE;
        }
    }

    /// <summary>
    /// The default Distance of 10 lies inside the distMinLimit..distMaxLimit range of 5 to 50.
    /// </summary>
    public class OrbitBehaviourData : AbstractCameraBehaviourData
    {
        public float Distance = 10f;
        public float xSpeed = 5f;
        public float ySpeed = 2.5f;
        public float distSpeed = 10f;
        public float yMinLimit = -20f;
        public float yMaxLimit = 80f;
        public float distMinLimit = 5f;
        public float distMaxLimit = 50f;
        public float orbitDamping = 4f;
        public float distDamping = 4f;

        public OrbitBehaviourData()
        {
            Behaviour = CAMERA_BEHAVIOUR.ORBITAL;
        }
    }

    public class ParentTransformBehaviourData : AbstractCameraBehaviourData
    {
        public ParentTransformBehaviourData()
        {
            Behaviour = CAMERA_BEHAVIOUR.PARENT;
        }
    }

    public class HeadOutBehaviourData : AbstractCameraBehaviourData
    {
        public HeadOutBehaviourData()
        {
            Behaviour = CAMERA_BEHAVIOUR.HEAD_OUT;
            // Assigns through the PivotType setter, which sets the same field the other
            // constructors write directly.
            PivotType = PIVOT_TYPE.HEAD_OUT;
        }
    }

    public class VRBehaviourData : AbstractCameraBehaviourData
    {
        public VRBehaviourData()
        {
            Behaviour = CAMERA_BEHAVIOUR.VR;
            pivotType = PIVOT_TYPE.DRIVING;
        }
    }

    public class SimDriverParentTransformBehaviourData : AbstractCameraBehaviourData
    {
        public SimDriverParentTransformBehaviourData()
        {
            Behaviour = CAMERA_BEHAVIOUR.SIM_DRIVER;
            pivotType = PIVOT_TYPE.DRIVING;
        }
    }

    public class LiftDriverBehaviourData : AbstractCameraBehaviourData
    {
        public LiftDriverBehaviourData()
        {
            Behaviour = CAMERA_BEHAVIOUR.FORK_FOLLOW;
            pivotType = PIVOT_TYPE.DRIVING;
        }
    }
    public class MotorBikeDriverBehaviourData : AbstractCameraBehaviourData
    {
        public MotorBikeDriverBehaviourData()
        {
            Behaviour = CAMERA_BEHAVIOUR.SIM_DRIVER_DETACHED;
            pivotType = PIVOT_TYPE.DRIVING;
        }
    }

    public class MachineryDriverBehaviourData : AbstractCameraBehaviourData
    {
        public MachineryDriverBehaviourData()
        {
            Behaviour = CAMERA_BEHAVIOUR.BUCKET_FOLLOW;
            pivotType = PIVOT_TYPE.DRIVING;
        }
    }

    public class BackhoeLoaderDriverBehaviourData : AbstractCameraBehaviourData
    {
        public BackhoeLoaderDriverBehaviourData()
        {
            Behaviour = CAMERA_BEHAVIOUR.ROTATING_SEAT;
            PivotType = PIVOT_TYPE.DRIVING;
        }
    }

    /// <summary>
    /// Neither this class nor the block-transform data sets a pivot type.
    /// </summary>
    public class FollowTransformBehaviourData : AbstractCameraBehaviourData
    {
        public FollowTransformBehaviourData()
        {
            Behaviour = CAMERA_BEHAVIOUR.PARENT_FOLLOW;
        }
    }

    public class BlockTransformBehaviourData : AbstractCameraBehaviourData
    {
        public BlockTransformBehaviourData()
        {
            Behaviour = CAMERA_BEHAVIOUR.BLOCK_TRANSFORM;
        }
    }

    /// <summary>
    /// All four tuning fields default to 0; as read by SmoothFollowBehaviour, zero dampings make
    /// its lerps keep the current yaw and height, and a zero Distance puts the camera on the
    /// target.
    /// </summary>
    public class SmoothFollowCameraBehaviourData : AbstractCameraBehaviourData
    {
        public float Distance;
        public float Height;
        public float HeightDamping;
        public float RotationDamping;


        public SmoothFollowCameraBehaviourData()
        {
            Behaviour = CAMERA_BEHAVIOUR.SMOOTH_FOLLOW;
            // The only subclass here that sets the external pivot type.
            pivotType = PIVOT_TYPE.EXTERNAL;
        }
    }
}
