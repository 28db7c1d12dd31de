/*
 * Synchronizes a Rigidbody's mass properties and motion over UNET. On the server, FixedUpdate
 * keeps the dirty bit set, so OnSerialize writes a packed flag and then the state through
 * SerializeMode3D. Clients read that state in OnDeserialize and UnserializeMode3D and snap the
 * body to it. A client with authority sends its own state from Update through SendTransform, at
 * most once per send interval. m_LastClientSyncTime is zero until the first state arrives;
 * OnStartServer and OnStartAuthority reset it, and while it is zero client interpolation stays
 * idle.
 */
using System;
using UnityEngine;

namespace UnityEngine.Networking
{
  [AddComponentMenu("Vehicle System/Networking/Vehicle Rigidbody Synchronization")]
  public partial class VehicleRigidbodySync : NetworkBehaviour
  {
    [SerializeField]
    private float m_SendInterval = 0.1f;
    /// <summary>
    /// Set after the first interpolation step disables the child wheel colliders, so that pass runs
    /// only once.
    /// </summary>
    private bool wheelsOff = false;

    public float sendInterval
    {
        get {return m_SendInterval; }
        set { m_SendInterval = value; }
    }

    public ClientMoveCallback3D clientMoveCallback3D
    {
        get { return m_ClientMoveCallback3D; }
        set { m_ClientMoveCallback3D = value; }
    }

    // this gets the 'Rigidbody' component on the same object as this component.
    protected Rigidbody m_RigidBody3D;

    /// <summary>
    /// Zero means no state has been received yet; OnDeserialize sets it to Time.time. On the
    /// server, a nonzero value makes SerializeMode3D send the client-supplied targets instead of
    /// the body's own pose.
    /// </summary>
    float m_LastClientSyncTime;
    /// <summary>
    /// Compared against Time.time in Update to space out client sends.
    /// </summary>
    float m_LastClientSendTime;

    // for convenience - to move an object transform around
    protected NetworkWriter m_LocalTransformWriter;

    public Rigidbody rigidbody3D
    {
        get { return m_RigidBody3D; }
    }

    public Vector3 targetSyncPosition
    {
        get
        {
            return m_TargetSyncPosition;
        }
    }

    public Vector3 targetSyncVelocity
    {
        get
        {
            return m_TargetSyncVelocity;
        }
    }

    public Quaternion targetSyncRotation3D
    {
        get
        {
            return m_TargetSyncRotation3D;
        }
    }

    /// <summary>
    /// A zero interval turns off both server dirtying and client interpolation, since both return
    /// early when GetNetworkSendInterval is 0.
    /// </summary>
    void OnValidate()
    {
        // these are shared settings, don't allow values < 0
        if (m_SendInterval < 0)
        {
            m_SendInterval = 0;
        }
    }



    protected virtual void Awake()
    {
        m_RigidBody3D = GetComponent<Rigidbody>();
        m_PrevPosition = m_RigidBody3D.transform.position;
        m_PrevRotation = m_RigidBody3D.transform.rotation;
        m_PrevVelocity = Vector3.zero;

        if (localPlayerAuthority)
        {
            m_LocalTransformWriter = new NetworkWriter();
        }
    }

    public override void OnStartServer()
    {
      // force send the first time the player connects
      m_LastClientSyncTime = 0f;
    }

    /// <summary>
    /// On non-initial updates the wire format begins with a packed 0 (nothing follows) or 1 (state
    /// follows); initial state carries no flag. OnDeserialize reads the flag only when initialState
    /// is false, so the two must stay in step.
    /// </summary>
    public override bool OnSerialize(NetworkWriter writer, bool initialState)
    {
      if (!initialState)
      {
        if (syncVarDirtyBits == 0u)
        {
          writer.WritePackedUInt32(0u);
          return false;
        }

        writer.WritePackedUInt32(1u);
      }

      SerializeMode3D(writer);
      return true;
    }



    /// <summary>
    /// The layout is angularDrag, mass and drag as doubles, inertiaTensor, inertiaTensorRotation,
    /// position, velocity, rotation, then angularVelocity. UnserializeMode3D reads the fields in
    /// exactly this order. Velocity always comes from the body, even on the server branch.
    /// </summary>
    void SerializeMode3D(NetworkWriter writer)
    {
      if (isServer && m_LastClientSyncTime != 0f)
      {
        writer.Write((double)m_RigidBody3D.angularDrag);
        writer.Write((double)m_RigidBody3D.mass);
        writer.Write((double)m_RigidBody3D.drag);
        writer.Write(m_RigidBody3D.inertiaTensor);
        writer.Write(m_RigidBody3D.inertiaTensorRotation);
        writer.Write(m_TargetSyncPosition);
        writer.Write(m_RigidBody3D.velocity);
        writer.Write(m_TargetSyncRotation3D);

        
      }
      else
      {
				writer.Write((double)m_RigidBody3D.angularDrag);
				writer.Write((double)m_RigidBody3D.mass);
				writer.Write((double)m_RigidBody3D.drag);
				writer.Write(m_RigidBody3D.inertiaTensor);
				writer.Write(m_RigidBody3D.inertiaTensorRotation);
				writer.Write(m_RigidBody3D.position);
				writer.Write(m_RigidBody3D.velocity);
				writer.Write(m_RigidBody3D.rotation);
			}
			

      // Written after both branches, so every reader consumes angular velocity last.
      writer.Write(m_RigidBody3D.angularVelocity);
      m_PrevPosition = m_RigidBody3D.position;
      m_PrevRotation = m_RigidBody3D.transform.rotation;
      m_PrevVelocity = m_RigidBody3D.velocity;
    }



    public override void OnDeserialize(NetworkReader reader, bool initialState)
    {
      // The previous targets become the prior state before the new values are read.
      m_PrevPosition = m_TargetSyncPosition;
      m_PrevRotation = m_TargetSyncRotation3D;
      m_PrevVelocity = m_TargetSyncVelocity;

      // Before the first sync, the stored targets are still defaults, so the prior state is seeded
      // from the live transform instead.
      if (m_LastClientSyncTime == 0f)
      {
        m_PrevPosition = m_RigidBody3D.transform.position;
        m_PrevRotation = m_RigidBody3D.transform.rotation;
        m_PrevVelocity = Vector3.zero;
      }

    

      if (isServer && NetworkServer.localClientActive)
      {
        // in host mode, locally we already know the position and shouldn't have to set it again
        return;
      }

      // A packed 0 means the sender had no changes, so there is nothing further to read.
      if (!initialState && reader.ReadPackedUInt32() == 0u)
      {
        return;
      }
      UnserializeMode3D(reader, initialState);
      // From here on FixedUpdateClient interpolates, and the server switches to sending the stored
      // targets.
      m_LastClientSyncTime = Time.time;



    }

   
		/// <summary>
		/// There are three paths. An authority owner discards the whole payload, because it
		/// simulates the body itself. A server with a move callback lets the callback adjust or
		/// reject the pose. Any other receiver takes the sender's mass properties and snaps the
		/// body.
		/// </summary>
		void UnserializeMode3D(NetworkReader reader, bool initialState)
    {
        // Nine reads that mirror the nine fields SerializeMode3D writes, so the reader ends up
        // aligned.
        if (hasAuthority)
        {
          // why were we getting position and rotation and not using it?
          reader.ReadDouble();
          reader.ReadDouble();
          reader.ReadDouble();
          reader.ReadVector3();
          reader.ReadQuaternion();
          reader.ReadVector3();
          reader.ReadVector3();
          reader.ReadQuaternion();
          reader.ReadVector3();
      }
        else
        {
        // server handling a client move?
        if (isServer && m_ClientMoveCallback3D != null)
        {
          reader.ReadDouble();
          reader.ReadDouble();
          reader.ReadDouble();
          reader.ReadVector3();
          reader.ReadQuaternion();
          Vector3 position = reader.ReadVector3();
          Vector3 velocity = reader.ReadVector3();
          Quaternion rotation = Quaternion.identity;
          rotation = reader.ReadQuaternion();


          bool result = m_ClientMoveCallback3D(ref position, ref velocity, ref rotation);
          if (result == false)
          {
            return;
          }


         

          m_TargetSyncPosition = position;
          m_TargetSyncVelocity = velocity;
          m_TargetSyncRotation3D = rotation;

					
				}
        else
        {
					m_RigidBody3D.angularDrag = (float)reader.ReadDouble();
					m_RigidBody3D.mass = (float)reader.ReadDouble();
					m_RigidBody3D.drag = (float)reader.ReadDouble();
					m_RigidBody3D.inertiaTensor = reader.ReadVector3();
					m_RigidBody3D.inertiaTensorRotation = reader.ReadQuaternion();
					m_TargetSyncPosition = reader.ReadVector3();
					m_TargetSyncVelocity = reader.ReadVector3();
					m_TargetSyncRotation3D = reader.ReadQuaternion();

					// Applied immediately rather than blended, so a remote copy jumps to each
					// received pose.
					m_RigidBody3D.position = m_TargetSyncPosition;
					m_RigidBody3D.rotation = m_TargetSyncRotation3D;
					m_RigidBody3D.velocity = m_TargetSyncVelocity;

				}
				

          m_TargetSyncAngularVelocity3D = reader.ReadVector3();

          if (m_RigidBody3D == null) { return; }

          // server handling a client move?
          if (isServer && !isClient)
          {
            m_RigidBody3D.position = m_TargetSyncPosition;
            m_RigidBody3D.rotation = m_TargetSyncRotation3D;
            m_RigidBody3D.velocity = m_TargetSyncVelocity;

        }
          else if (GetNetworkSendInterval() == 0)
          {
            m_RigidBody3D.position = m_TargetSyncPosition;
            m_RigidBody3D.velocity = m_TargetSyncVelocity;
            m_RigidBody3D.rotation = m_TargetSyncRotation3D;
            m_RigidBody3D.angularVelocity = m_TargetSyncAngularVelocity3D;
          }
          else
          {
            m_RigidBody3D.position = m_TargetSyncPosition;
            m_RigidBody3D.velocity = m_TargetSyncVelocity;
            m_RigidBody3D.rotation = m_TargetSyncRotation3D;
            m_RigidBody3D.angularVelocity = m_TargetSyncAngularVelocity3D;
            m_RigidBody3D.position = m_TargetSyncPosition;
            m_RigidBody3D.rotation = m_TargetSyncRotation3D;
          }
        }
    }




    /// <summary>
    /// In host mode both branches run on the same object.
    /// </summary>
    void FixedUpdate()
    {
      if (isServer)
      {
        FixedUpdateServer();
      }
      if (isClient)
      {
        FixedUpdateClient();
      }
    }

    /// <summary>
    /// Keeps the object dirty so each sync pass includes it. Nothing is done when the interval is
    /// zero, when a bit is already set, or when no server is active.
    /// </summary>
    void FixedUpdateServer()
    {
      if (GetNetworkSendInterval() == 0)
      {
        return;
      }

      if (syncVarDirtyBits != 0)
      {
        return;
      }

      if (!NetworkServer.active)
      {
        return;
      }

      if (!isServer)
      {
        return;
      }


        SetDirtyBit(1);
   }

    /// <summary>
    /// Runs only on non-authority copies after the first sync. Each physics step re-applies the
    /// target velocity and rotation, so the body follows the last received state between packets.
    /// </summary>
    void FixedUpdateClient()
    {
      if (m_LastClientSyncTime == 0)
      {
        return;
      }

      if (!NetworkServer.active && !NetworkClient.active)
      {
        return;
      }

      if (!isServer && !isClient)
      {
        return;
      }

      if (GetNetworkSendInterval() == 0)
      {
        return;
      }

      if (hasAuthority)
      {
        // we dont have to do anything if we have authority. the object is 
        // simulated locally.
        return;
      }

      InterpolateTransformMode3D();

      // Deactivates the GameObject of every WheelCollider found by GetComponentsInChildren, which
      // includes this object, so remote copies move only from synced state.
      if (isClient == true && wheelsOff == false)
      {
        var wheelComponents = GetComponentsInChildren<WheelCollider>();

        if (wheelComponents != null)
        {
          foreach (var wheel in wheelComponents)
          {
            wheel.gameObject.SetActive(false);
          }

          wheelsOff = true;
        }
      }

      }

    void InterpolateTransformMode3D()
		{ 
        m_RigidBody3D.velocity = m_TargetSyncVelocity;
      m_RigidBody3D.rotation = m_TargetSyncRotation3D;
    }



    // local authority client sends sync message to server for broadcast
    void Update()
    {
      if (!hasAuthority)
      {
        return;
      }

      // Also guarantees m_LocalTransformWriter exists, since Awake creates it only under
      // localPlayerAuthority.
      if (!localPlayerAuthority)
      {
        return;
      }

      // send to server if we are not the server
      // If server sends it too, remote clients will get an an extra snap
      if (!NetworkServer.active && (Time.time - m_LastClientSendTime > GetNetworkSendInterval()))
      {
        SendTransform();
        m_LastClientSendTime = Time.time;
      }
    }

    [Client]
    void SendTransform()
    {
      if (!NetworkClient.active)
      {
        Debug.LogWarning("[Client] function 'System.Void UnityEngine.Networking.VehicleRigidbodySync::SendTransform()' called on server");
        return;
      }

      // No ready connection yet, so the update is dropped and the next interval tries again.
      if (ClientScene.readyConnection == null)
      {
        return;
      }

      m_LocalTransformWriter.StartMessage(MsgType.LocalPlayerTransform);
      m_LocalTransformWriter.Write(netId);

      SerializeMode3D(m_LocalTransformWriter);

      if (m_RigidBody3D != null)
      {
        m_PrevPosition = m_RigidBody3D.position;
        m_PrevRotation = m_RigidBody3D.rotation;
        m_PrevVelocity = m_RigidBody3D.velocity;
      }
      else
      {
        m_PrevPosition = m_RigidBody3D.transform.position;
        m_PrevRotation = m_RigidBody3D.transform.rotation;
      }
     


      m_LocalTransformWriter.FinishMessage();
      ClientScene.readyConnection.SendWriter(m_LocalTransformWriter, GetNetworkChannel());
    }


    /// <summary>
    /// Packets may be lost or reordered. Each one carries the full state, so a later packet
    /// replaces a missing one.
    /// </summary>
    public override int GetNetworkChannel() { return Channels.DefaultUnreliable; }
    public override float GetNetworkSendInterval() { return m_SendInterval; }

    // this prevents old position values from being used when the client gets 
    // spawn and ready messages.
    public override void OnStartAuthority()
    {
      // Makes FixedUpdateClient idle again until fresh state is deserialized.
      m_LastClientSyncTime = 0f;
    }



    void UNetVersion()
    {
    }
  }
}
