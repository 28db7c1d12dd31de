/*
 * Moves an AGX-simulated object, with all its child rigid bodies and constraints, to a new pose
 * and restarts its physics after a delay. Awake records the starting pose and caches the local
 * pose of each body and constraint. Translate then disables simulation and deregisters the bodies
 * from the collisions service. It places each native body at the root pose combined with that
 * body's cached local pose. Finally it starts a coroutine that re-enables and re-registers the
 * bodies after two physics steps. IsSpawning stays true from the Translate call until that
 * coroutine ends, and Respawn replays Translate with the recorded starting pose.
 */
using System.Collections;
using AGXUnity;
using AGXUnity.Utils;
using Leap.Unity;
using TellaDor.Services.Algoryx;
using UnityEngine;
using Quaternion = UnityEngine.Quaternion;
using Vector3 = UnityEngine.Vector3;

namespace TellaDor.Cargo
{
    public partial class PhysicsOperationBehaviour : MonoBehaviour, ISimulationPhysicsOperations
    {
        /// <summary>
        /// Optional: every use is null-conditional, so with no service assigned the bodies are
        /// still moved and toggled but never registered for collisions.
        /// </summary>
        public IAlgoryxCollisionsService CollisionsService;

        private static readonly agx.Vec3 _velocityZero = new agx.Vec3(0, 0, 0);

        private RigidBody[] _allRigidbodies;
        private Constraint[] _allConstraint;

        /// <summary>
        /// Becomes true only once at least one rigid body or constraint has been found and its
        /// local pose cached.
        /// </summary>
        private bool _initrb = false; 

        public bool IsSpawning { get; set; } = false;

        /// <summary>
        /// Captures the pose before any Translate so that Respawn can return to it.
        /// </summary>
        private void Awake()
        {
            _initialPosition = transform.position;
            _initialRotation = transform.rotation;

           InitRb();
        }

        private void InitRb()
        {
            _allRigidbodies = GetComponentsInChildren<RigidBody>();
            _allConstraint = GetComponentsInChildren<Constraint>();
            
            // With no bodies and no constraints, nothing is cached and _initrb stays false, so
            // each later Translate calls InitRb again and can pick up children added after Awake.
            if (_allRigidbodies.Length != 0 || _allConstraint.Length != 0)
            {
                CacheTransforms();
                _initrb = true;
            }
        }

        public void Translate(Vector3 pos , Quaternion rot)
        {
            if (!_initrb)
                InitRb();
            
            // Set before physics is switched off; DelayedEnablePhysics clears it at the very end.
            IsSpawning = true;
            EnablePhysics(false);
            InternalTranslate(pos, rot);
            StartCoroutine(DelayedEnablePhysics());
        }

        /// <summary>
        /// The two WaitForFixedUpdate yields let the moved pose pass through two physics steps
        /// while the bodies are disabled. After re-enabling, the hasChanged flags are forced true
        /// at about 0.25 s and 0.5 s, cleared at 0.75 s, and only then does spawning end.
        /// </summary>
        IEnumerator DelayedEnablePhysics()
        {
            yield return new WaitForFixedUpdate();
            yield return new WaitForFixedUpdate();
            EnablePhysics(true);
            yield return new WaitForSeconds(0.25f);
            forceHasMoved(true);
            yield return new WaitForSeconds(0.25f);
            forceHasMoved(true);
            yield return new WaitForSeconds(0.25f);
            forceHasMoved(false);
            IsSpawning = false;
        }
        
        /// <summary>
        /// Same as the two-argument overload, except that with makeInitial true the given pose also
        /// becomes the one Respawn returns to.
        /// </summary>
        public void Translate(Vector3 pos, Quaternion rot, bool makeInitial)
        {
            if (!_initrb)
                InitRb();
            
            IsSpawning = true;

            if (makeInitial)
            {
                _initialPosition = pos;
                _initialRotation = rot;
            }
           
            EnablePhysics(false);
            
            InternalTranslate(pos, rot);

            StartCoroutine(DelayedEnablePhysics());
        }

        public void Respawn()
        {
            Translate(_initialPosition, _initialRotation);
        }

        /// <summary>
        /// Sets the Unity transform hasChanged flag on every rigid body, marking them as moved
        /// (true) or not moved (false).
        /// </summary>
        void forceHasMoved(bool _force)
        {
            for (int i = 0; i < _allRigidbodies.Length; i++)
            {
                _allRigidbodies[i].transform.hasChanged = _force;
            }
        }

        private void EnablePhysics(bool enabled)
        {
            for (int i =0; i < _allRigidbodies.Length; i++)
            {
                // GetInitialized ensures the AGXUnity component has created its native object
                // before Native is used further down.
                _allRigidbodies[i] = _allRigidbodies[i].GetInitialized<RigidBody>();
                
                // Bodies are registered with their MultiTag component when enabling and
                // deregistered when disabling, so the collisions service does not track them while
                // they are being moved.
                if(enabled)
                    CollisionsService?.RegisterDynamicRigidBody(_allRigidbodies[i],_allRigidbodies[i].GetComponent<MultiTag>());
                else
                    CollisionsService?.DesregisterDynamicRigidBody(_allRigidbodies[i]);
            }
            
            for(int i =0; i < _allConstraint.Length; i++)
            {
                _allConstraint[i] = _allConstraint[i].GetInitialized<Constraint>();
            }

            if(_allRigidbodies == null)
                return;
            
            string geomIndexInterop = "geomsInsideMSSensors";
            
            for (int i = 0; i < _allRigidbodies.Length; i++)
            {
                _allRigidbodies[i].Native.setEnable(enabled);
                if (!enabled)
                {
                    // Zeroing linear and angular velocity drops any motion from before the move,
                    // so each body starts at rest when it is re-enabled.
                    _allRigidbodies[i].Native.setVelocity(_velocityZero);
                    _allRigidbodies[i].Native.setAngularVelocity(_velocityZero);
                }
                else
                {
                    _allRigidbodies[i].transform.hasChanged = true;
                    
                    // On re-enable, merge and split are switched back on for every body that has
                    // MergeSplitProperties.
                    var splitMerge = _allRigidbodies[i].GetComponent<MergeSplitProperties>();
                    if (splitMerge != null)
                    {
                        splitMerge.EnableMerge = true;
                        splitMerge.EnableSplit = true;
                    }

                    agx.PropertyContainer pc = _allRigidbodies[i].Native.getPropertyContainer();
               
                    // The integer property is reset to 0 only when the native body already holds
                    // it; other bodies are left unchanged.
                    if (pc.hasPropertyInt(geomIndexInterop))
                    {
                        pc.setPropertyInt(geomIndexInterop, 0);
                    }
                }
            }
        }

        /// <summary>
        /// Called only from InitRb. The cached arrays are index-aligned with _allRigidbodies and
        /// _allConstraint, and InternalTranslate relies on that alignment.
        /// </summary>
        void CacheTransforms()
        {
            //Get local position and local rotation
            _cachedRbTransforms = new LocalTransforms[_allRigidbodies.Length];
            _cachedConstraintsTransforms = new LocalTransforms[_allConstraint.Length];
            
            for (int i = 0; i < _allRigidbodies.Length; i++)
            {
                _cachedRbTransforms[i] = new LocalTransforms(_allRigidbodies[i].transform.localPosition, _allRigidbodies[i].transform.localRotation);
            }
            
            for(int i =0; i < _allConstraint.Length; i++)
            {
                _cachedConstraintsTransforms[i] = new LocalTransforms(_allConstraint[i].transform.localPosition, _allConstraint[i].transform.localRotation);
            }
        }
        
        void InternalTranslate(Vector3 pos, Quaternion rot)
        {
            transform.position = pos;
            transform.rotation = rot;
            
            for (int i = 0; i < _allRigidbodies.Length; i++)
            {
                // Each body's world pose is recomputed from the root. For example, with the root
                // at (10,0,0) and identity rotation, a body cached at local (0,1,0) gets native
                // position (10,1,0), which is then converted to AGX handedness. The native body is
                // set directly because simulation is disabled at this point.
                _allRigidbodies[i].Native.setPosition(transform.TransformPoint(_cachedRbTransforms[i].position).ToHandedVec3());
                _allRigidbodies[i].Native.setRotation(transform.TransformRotation(_cachedRbTransforms[i].rotation).ToHandedQuat());
            }
            
            for(int i =0; i < _allConstraint.Length; i++)
            {
                // Constraints are restored to their cached local pose through their Unity
                // transforms rather than through native calls.
                _allConstraint[i].transform.localPosition = _cachedConstraintsTransforms[i].position;
                _allConstraint[i].transform.localRotation = _cachedConstraintsTransforms[i].rotation;
            }
            
        }
    }

}
