/*
 * Points the inherited Rigidbody synchronization at an assigned child Rigidbody instead of one on
 * this object, so every serialized field describes the child's body. The serialize and deserialize
 * overrides only forward to the base class.
 */
using UnityEngine;

namespace UnityEngine.Networking
{
  [AddComponentMenu("Vehicle System/Networking/Vehicle Rigidbody Child Synchronization")]
  public class VehicleRigidbodyChildSync : VehicleRigidbodySync
  {
    [SerializeField]
    private Rigidbody child = null;

    protected override void Awake()
    {


			// Every base method reads and writes through m_RigidBody3D, so child must be assigned
			// in the inspector before Awake runs.
			m_RigidBody3D = child;
      m_PrevPosition = child.transform.position;
      m_PrevRotation = child.transform.rotation;
      m_PrevVelocity = Vector3.zero;

      if (localPlayerAuthority)
      {
        m_LocalTransformWriter = new NetworkWriter();
      }
    }

    void UNetVersion()
    {
    }



		public override bool OnSerialize(NetworkWriter writer, bool forceAll)
		{
			return base.OnSerialize(writer, forceAll);
		}



    public override void OnDeserialize(NetworkReader reader, bool initialState)
    {
      base.OnDeserialize(reader, initialState);
    }
  }
}
