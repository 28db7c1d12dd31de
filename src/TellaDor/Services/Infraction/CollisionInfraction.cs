/*
 * Classifies contacts of the main vehicle and its trailers and turns them into infractions with a
 * per-id count. Init resolves the floor layers, seeds the counters and subscribes to the
 * rigidbody's collision, raw-collision and trigger events. Each handler ignores floor layers and
 * Carriable objects, picks an infraction id and category from the contacted object's MultiTag tags
 * or layer, and sets _isInfringing for a cooldown coroutine. Update feeds that flag into the
 * signal edge, and its OnHigh calls FireInfractionEvent, which counts the id. Example: hitting an
 * object with a Hard-tagged entry sets the flag for 1 s and ends with that id's count rising by
 * one.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using Zenject;
using VehicleDynamics;
using Perception;
using System;
/// <summary>
/// Use this class for detect real vehicle crashes. Triggers various options depending on the crash
/// You must supply the label of the object that generates the crash that we want to control
///
/// Works as a MultiColliderTag, you can indicate the tags that you are going to use in the collision and a numerical id
/// to be able to indicate at the end of the exercise how many crashes you have had with each element
/// </summary>
namespace TellaDor.Services.Infraction
{
    public class CollisionInfraction : InfractionMonobehaviour
    {
        /// <summary>
        /// Maps a MultiTag tag to the infraction id and category recorded on contact; Soft entries
        /// are reported only by the raw-collision path, Hard ones by the regular collision path.
        /// </summary>
        [Serializable]
        public class TagInfractionId
        {
            public Tags Tag;
            public InfractionId InfractionId;
            public Category category = Category.Security;
            public CollisionIntensity collisionIntensity = CollisionIntensity.Hard;
        }
        public List<TagInfractionId> TagsToCheck;
        /// <summary>
        /// Category in effect when Init runs, restored whenever a contact does not match a
        /// TagsToCheck entry.
        /// </summary>
        private Category defaultCategory;
        /// <summary>
        /// Both values go straight into the FilteredSignalEdge constructor in Init.
        /// </summary>
        public float TimeToLowColdDownTime;
        public float TimeToHigh;

        private VehicleDynamics.IVehicleService vehicleService;
        private IVehicleSpawnerService vehicleSpawnerService;
        private VehicleDynamics.IVehicle _query;
        /// <summary>
        /// Set together when a contact is classified: _isInfringing is what Update feeds the edge,
        /// and _infractionSent blocks new detections until a cooldown coroutine clears both.
        /// </summary>
        private bool _isInfringing = false;
        private bool _infractionSent = false;
        private FilteredSignalEdge flankedCollisionSignalEdge;
        /// <summary>
        /// Layer indices resolved by name in Init; LayerMask.NameToLayer gives -1 for a name that
        /// is not defined.
        /// </summary>
        private int pUserVehicleLayer = 0;
        private int pGroundLayer = 0;
        private int _pSandTerrainLayer = 0;
        private int pGroundTerrainLayer = 0;

        /// <summary>
        /// Per-id counts of fired infractions, seeded in Init and incremented in
        /// FireInfractionEvent.
        /// </summary>
        private Dictionary<InfractionId, int> _countDictionary = new Dictionary<InfractionId, int>();

        /// <summary>
        /// Cached waits: 1 s after a collision and 0.05 s after a cone trigger, before detection is
        /// re-armed.
        /// </summary>
        private readonly WaitForSeconds setInfractionToFalseCooldown = new WaitForSeconds(1.0f);
        private readonly WaitForSeconds triggerInfractionToFalseCooldown = new WaitForSeconds(0.05f);

        /// <summary>
        /// Returns if the event is being produced. Required method to filter if it is not produced in a coldown period
        /// </summary>
        public override bool IsInfringing()
        {
            return flankedCollisionSignalEdge != null ? flankedCollisionSignalEdge.RawSignal : false;
        }

        /// <summary>
        /// Reports the count for whichever id the most recent classification stored; 0 before Init
        /// seeds the dictionary.
        /// </summary>
        public override int EventCount { get { return _countDictionary.Count == 0 ? 0 : _countDictionary[this.id]; } }

        [InjectAttribute]
        private void Inject(IVehicleService vehicle, IVehicleSpawnerService vehicleSpawner)
        {
            vehicleSpawnerService = vehicleSpawner;
            vehicleService = vehicle;
        }

        public override void Init()
        {
            pUserVehicleLayer = LayerMask.NameToLayer("P_UserVehicle");
            _pSandTerrainLayer = LayerMask.NameToLayer("P_SandTerrain");
            pGroundLayer = LayerMask.NameToLayer("P_Ground");
            pGroundTerrainLayer = LayerMask.NameToLayer("P_GroundTerrain");
            // Collision and InstructorCollision are seeded because OnCollisionDetected can assign
            // them without any TagsToCheck entry.
            _countDictionary.Add(InfractionId.Collision, 0);
            _countDictionary.Add(InfractionId.InstructorCollision, 0);

            defaultCategory = category;
            foreach (TagInfractionId i in TagsToCheck)
            {
                // Ids shared by several entries get a single counter; for example, two
                // ConeCollision entries yield one key.
                if (!_countDictionary.ContainsKey(i.InfractionId))
                    _countDictionary.Add(i.InfractionId, 0);
            }

            _query = vehicleService.MainVehicle.Dynamics;
            // Without vehicle dynamics nothing is subscribed and the edge stays null, so Update
            // and IsInfringing do nothing.
            if (_query != null)
            {
                _query.VehicleRigidbody.OnVehicleCollision += OnCollisionDetected;
                // Trailer contacts feed the same handler, so they count as collisions of this
                // infraction.
                foreach (var trailer in vehicleService.Trailers)
                    trailer.Dynamics.VehicleRigidbody.OnVehicleCollision += OnCollisionDetected;

                //Trigger collision subscription without collider for the moment
                _query.VehicleRigidbody.OnVehicleRawCollision += OnRawCollisionDetected;
                _query.VehicleRigidbody.OnVehicleTrigger += OnTriggerDetected;

                flankedCollisionSignalEdge = new FilteredSignalEdge(TimeToHigh, TimeToLowColdDownTime);
                // Gives the edge a first false sample before OnHigh is attached.
                flankedCollisionSignalEdge.Update(false);
                flankedCollisionSignalEdge.OnHigh += OnCollisionSignalEdgeDetected;
            }

            _initialized = true;

        }

        private void OnCollisionSignalEdgeDetected()
        {
            FireInfractionEvent();
        }

        private void OnTriggerDetected(Collider other)
        {
            GameObject go = other.gameObject;
            // Category is reset on every trigger, even for objects that are then ignored.
            category = defaultCategory;
            // Contacts on the ground, ground-terrain and sand layers are ignored, as are objects
            // tagged Carriable and objects with no MultiTag in their parents.
            if ((go.layer != pGroundLayer) && (go.layer != pGroundTerrainLayer) && go.layer != _pSandTerrainLayer)
            {
                if (go.CompareTag("Carriable"))
                    return;

                if (go.GetComponentInParent<MultiTag>())
                {
                    // Only cones are handled on the trigger path; id and category come from the
                    // first TagsToCheck entry whose id is ConeCollision.
                    if (MultiTagUtils.HasTag(go, Tags.Cone))
                    {
                        id = TagsToCheck.Find(x => x.InfractionId == InfractionId.ConeCollision).InfractionId;
                        category = TagsToCheck.Find(x => x.InfractionId == InfractionId.ConeCollision).category;

                        // A trigger uses the short 0.05 s cooldown, so cone detection re-arms
                        // quickly.
                        if (!_infractionSent)
                        {
                            _infractionSent = true;
                            _isInfringing = true;
                            StartCoroutine(SetTriggerInfractionToFalse());
                        }
                    }

                }
            }
        }

        private void OnCollisionDetected(CollisionData collision)
        {
            // Contacts are ignored while this component's GameObject is inactive.
            if (!gameObject.activeSelf)
                return;
            // Check is ground of LevelLoader
            GameObject go = collision.LastContactedCollider.gameObject;
            if ((go.layer != pGroundLayer) && (go.layer != pGroundTerrainLayer) && go.layer != _pSandTerrainLayer)
            {
                if (go.CompareTag("Carriable"))
                    return;

                if (go.GetComponentInParent<MultiTag>())
                {
                    // The first entry whose tag the object carries decides. A Soft entry returns
                    // here because soft contacts belong to OnRawCollisionDetected, while a Hard
                    // one sets id and category and stops the loop. Each non-matching entry falls
                    // back to the default category and Collision, so an object with none of the
                    // listed tags ends up as a plain collision.
                    foreach (TagInfractionId i in TagsToCheck)
                    {
                        if (MultiTagUtils.HasTag(go, i.Tag))
                        {
                            if (i.collisionIntensity == CollisionIntensity.Soft)
                                return;
                            id = i.InfractionId;
                            category = i.category;

                            break;
                        }

                        category = defaultCategory;
                        id = InfractionId.Collision;
                    }
                    // A train contact still counts; after 2 s the coroutine also requests a
                    // respawn and deactivates the train's rigidbody object.
                    if (MultiTagUtils.HasTag(go, Tags.Train))
                        StartCoroutine(SpawnOnCollisionWithTrain(go, 2.0f));
                }

                else
                {
                    // Objects without MultiTag: a vehicle on the user-vehicle layer that the
                    // vehicle service reports as remote counts as InstructorCollision, anything
                    // else as Collision.
                    if (go.layer == pUserVehicleLayer && vehicleService.IsRemoteVehicle(go.transform))
                    {
                        category = defaultCategory;
                        id = InfractionId.InstructorCollision;
                    }
                    else
                    {
                        category = defaultCategory;
                        id = InfractionId.Collision;
                    }
                }

                // Classification above runs even during a cooldown, but a new 1 s window starts
                // only after the previous one has ended.
                if (!_infractionSent)
                {
                    _infractionSent = true;
                    _isInfringing = true;
                    StartCoroutine(SetInfractionToFalse());
                }

            }

        }

        private void OnRawCollisionDetected(Collider other)
        {
            // Skipped entirely while a cooldown is running.
            if (_infractionSent)
                return;
            GameObject go = other.gameObject;
            if ((go.layer != pGroundLayer) && (go.layer != pGroundTerrainLayer) && go.layer != _pSandTerrainLayer)
            {
                if (go.CompareTag("Carriable"))
                    return;

                MultiTag multitag = go.GetComponentInParent<MultiTag>();
                if (multitag != null)
                {
                    // Only Soft entries are considered: the first whose tag matches sets id and
                    // category and starts the 1 s cooldown. Objects without MultiTag, or without a
                    // matching Soft tag, are ignored.
                    foreach (TagInfractionId i in TagsToCheck)
                    {
                        if (i.collisionIntensity == CollisionIntensity.Soft)
                        {
                            if (MultiTagUtils.HasTag(go, i.Tag))
                            {
                                id = i.InfractionId;
                                category = i.category;
                                _infractionSent = true;
                                _isInfringing = true;
                                StartCoroutine(SetInfractionToFalse());
                                break;
                            }
                        }
                    }


                }
            }
        }

        private IEnumerator SpawnOnCollisionWithTrain(GameObject go, float time)
        {
            yield return new WaitForSeconds(time);
            vehicleSpawnerService.RequestSpawn();
            // GetComponentInParent searches upward from the contacted object, so the whole
            // rigidbody object is deactivated, not just the collider.
            go.GetComponentInParent<Rigidbody>().gameObject.SetActive(false);
        }

        /// <summary>
        /// Clears both flags after the wait, re-arming detection; the next Update then feeds false
        /// to the edge.
        /// </summary>
        private IEnumerator SetInfractionToFalse()
        {
            yield return setInfractionToFalseCooldown;
            _isInfringing = false;
            _infractionSent = false;
        }

        private IEnumerator SetTriggerInfractionToFalse()
        {
            yield return triggerInfractionToFalseCooldown;
            _isInfringing = false;
            _infractionSent = false;
        }

        private void Update()
        {
            if (flankedCollisionSignalEdge == null)
                return;
            // Each frame the edge sees the current flag; its OnHigh is what finally raises the
            // infraction.
            flankedCollisionSignalEdge.Update(_isInfringing);
        }

        private void OnEnable()
        {
            // _query is only set in Init, so enabling before Init attaches nothing.
            if (_query == null)
                return;
            flankedCollisionSignalEdge.OnHigh += OnCollisionSignalEdgeDetected;
        }

        private void OnDisable()
        {
            if (flankedCollisionSignalEdge == null)
                return;
            flankedCollisionSignalEdge.OnHigh -= OnCollisionSignalEdgeDetected;
        }

        protected override void FireInfractionEvent()
        {
            // Only ids seeded in Init are counted; any other id still fires but leaves the counts
            // unchanged.
            if (_countDictionary.ContainsKey(this.id))
            {
                _countDictionary[id]++;
            }
            base.FireInfractionEvent();
        }


        /// <summary>
        /// Dispose Method 
        /// </summary>
        public override void Dispose()
        {
            // Counts are emptied and released before the vehicle subscriptions are detached.
            _countDictionary.Clear();
            _countDictionary = null;
            // Detaching mirrors Init: main rigidbody, each trailer, then the trigger and
            // raw-collision events.
            if (_initialized && ObjectUtil.IsNotNull(_query))
            {
                _query.VehicleRigidbody.OnVehicleCollision -= OnCollisionDetected;
                foreach (var trailer in vehicleService.Trailers)
                    trailer.Dynamics.VehicleRigidbody.OnVehicleCollision -= OnCollisionDetected;

                _query.VehicleRigidbody.OnVehicleTrigger -= OnTriggerDetected;
                _query.VehicleRigidbody.OnVehicleRawCollision -= OnRawCollisionDetected;
            }
            base.Dispose();
        }
    }
}
