using System;
using System.Collections;
using System.Collections.Generic;
using Obi;
using UnityEngine;

namespace TellaDor.Services.DeformableTerrains
{
    /*
        This is the lowest-level manager for Deformable Terrains. It controls how the particles are spawned, colliding with the Terrains registered
        and calling them with the needed information every fixedUpdate.
    */
    [RequireComponent(typeof(ObiSolver))]
    [RequireComponent(typeof(ObiEmitter))]
    [RequireComponent(typeof(ObiInstancedParticleRenderer))]
    public class Manager : MonoBehaviour, IParticleManager
    {
        [Tooltip("How much the particles grow on each fixedUpdate after they are created")]
        public float GrowingSpeed = 0.1f;

        [Tooltip("Multiply the calculated mass by this value to change the value by a scaled fake one")]
		public float CargoDensity = 1.0f;

        [Tooltip("When we register pieces to collide with particles on runtime, they will have this collision material set on the new Obi Collider")]
		public ObiCollisionMaterial DefaultObiCollisionMaterial;

        [Tooltip("Neighbours are found by unity native connections. Turn this on to make it find neighbours by position if they are not detected correctly.")]
        public bool FindNeighboursAutomatically = true;

        [Tooltip("Neighbours are set on Unity terrains after the 3rd frame. We run a little delay to detect them afterwards")]
        [Min(0)]
        public int SecondsWaitToDetectNeighbours = 3;
		
		private bool _isInitialized = false;
        private List<TerrainModifier> _terrainModifiers = new List<TerrainModifier>();
        private List<DeformableTerrain> _deformableTerrains = new List<DeformableTerrain>();
        public bool IsInitialized => _isInitialized;

        private class TerrainContactData
        {
            public DeformableTerrain terrain;
            public TerrainCollider collider;
            public int counter = 0;
            public int sliceStart = 0;
            public int sliceEnd = 0;

            public TerrainContactData(DeformableTerrain terrain, TerrainCollider collider)
            {
                this.terrain = terrain;
                this.collider = collider;
            }
        }
        //Keep a list of terrains found in last fixedUpdate, stored in the slices DB with indices going from-to
        //we will then iterate it and call NotifyParticlesImpact everytime with the same contactsArray (which is nothing more than an abstraction to avoid obituous copying, just a reference) 
        //and a slice of it, to eliminate the rest of the array
        private List<TerrainContactData> _terrainAndContactsDB = new List<TerrainContactData>();
        public struct ContactData
        {
            //terrain data
            public DeformableTerrain terrain;
            public float distance;
            public int terrainDBIndex;

            public ContactData(DeformableTerrain terrain, float distance, int terrainDB)
            {
                this.terrain = terrain;
                this.distance = distance;
                terrainDBIndex = terrainDB;
            }
        }

        private int terrainsLayer = -1;
        private int lastTerrainId = -1;
        private int lastTerrainDBIndex = -1;
        private TerrainContactData lastTerrainData = null;
        private int lastContactId = -1;
        private TerrainCollider lastContactTerrainCollider = null;
        private Component lastContactComponent = null;

        //obi components shortcuts
        private ObiSolver _obiSolver;
        public ObiSolver ObiSolver
        {
            get
            {
                return _obiSolver;
            }
        }

        private ObiEmitter _obiEmitter;
        public ObiEmitter ObiEmitter
        {
            get
            {
                return _obiEmitter;
            }
        }

        private ObiInstancedParticleRenderer _obiParticleRenderer;
        protected internal ObiEmitterShape _obiEmitterShape;

        //Contact Data
        private ContactData[] _contacts;
        private int[] _contactIndices;

        //particles
        private float[] _particleVolumes;
        private float[] _growingParticleVolumes;
        private List<int> _growingParticles;
        private List<int> _growingParticlesAux; //auxiliar list so we dont create an array every frame. We change them with a swap between the two to make it faster
        private int _currentParticle = -1;

        //keeping track of the particle size so we can change the size of the particles of each terrain (if has different particle size from the original one)
        //without risking to catch a lower one and change it (since shrinking would change (lots) the volume created so the removed terrain volume wouldn't match)
        private float _maxCommonParticleRadius;

        //particles pending to emit
        public List<BornParticleData> PendingParticlesData { get; } = new List<BornParticleData>();

        public struct BornParticleData
        {
            public float volume;
            public float particleRadius;

            public BornParticleData(float vol, float goalSize)
            {
                volume = vol;
                particleRadius = goalSize;
            }
        }
		
		public delegate void TerrainLoadedHandler(int id);
		public event TerrainLoadedHandler OnTerrainLoaded;
		public event TerrainLoadedHandler OnTerrainUnloaded;
		public event EventHandler OnInitialized;
		
        void Awake()
        {
            //solver
            _obiSolver = GetComponent<ObiSolver>();
            // Both arrays are indexed by solver particle index, so they are sized to the solver's
            // maximum particle count and never grow.
            _contacts = new ContactData[_obiSolver.maxParticles];
            _contactIndices = new int[_obiSolver.maxParticles];
            // Contacts are gathered in OnSolverCollisionEvent and handed to terrains at the end of
            // that handler. Terrain updates, growth and emission run in OnSolverStepBegan.
            _obiSolver.OnCollision += OnSolverCollisionEvent;
            _obiSolver.OnStepBegin += OnSolverStepBegan;
            // Starts at infinity so the first registered terrain's radius always becomes the
            // minimum in RegisterTerrain.
            _maxCommonParticleRadius = float.PositiveInfinity;

            //emitter
            _obiEmitter = GetComponent<ObiEmitter>();
            _obiEmitter.OnKillParticle += OnParticleKilled;
            if (_obiEmitter.EmitterMaterial == null)
                Debug.LogError("No emitter material assigned to the Emitter in: " + gameObject.name + ". Errors with terrains will happen");

            //renderer
            _obiParticleRenderer = GetComponent<ObiInstancedParticleRenderer>();

            //particles
            _particleVolumes = new float[_obiSolver.maxParticles];
            _growingParticleVolumes = new float[_obiSolver.maxParticles];
            // Each list starts with half the solver capacity. GrowParticles swaps the two lists
            // every step so they keep reusing their storage.
            _growingParticles = new List<int>(_obiSolver.maxParticles / 2);
            _growingParticlesAux = new List<int>(_obiSolver.maxParticles / 2);

            // Only a warning: the duplicate manager still subscribes to the solver and keeps
            // running.
            Manager[] allManagers = FindObjectsOfType<Manager>();
            if (allManagers.Length > 1)
                Debug.LogError("There is more than one Deformable Terrain Manager on the scene. There can be only one, otherwise errors and repeated computation will happen.");

            //emitter shape, if none , then new from scratch. Has to have one.
            _obiEmitterShape = _obiEmitter.GetComponent<ObiEmitterShapeBasic>();
            // EmitPendingParticles reads the distribution of this shape, so the manager needs one
            // even when none was set up in the scene.
            if (_obiEmitterShape == null)
            {
                _obiEmitterShape = _obiEmitter.gameObject.AddComponent<ObiEmitterShapeBasic>();
                _obiEmitterShape.Emitter = _obiEmitter;
            }

            //set initial index of active particle to -1
            _currentParticle = -1;

            //trigger end of frame actions
            StartCoroutine(EndOfFrameActions());
        }

        /// <summary>
        /// This runs before the solver step, so terrains update first, then existing particles
        /// grow, and only then are new particles emitted. Particles emitted in this step start
        /// growing in the next one.
        /// </summary>
        void OnSolverStepBegan(object sender, EventArgs e)
        {

            //fixed update all DetT
            foreach (DeformableTerrain terrain in _deformableTerrains)
                terrain._FixedUpdate();

            //grow particles before their first collision check
            GrowParticles();

            EmitPendingParticles();

        }

        /// <summary>
        /// Each particle keeps only its closest contact against a terrain collider. Contacts are
        /// then grouped per terrain into consecutive slices of _contactIndices, and each terrain
        /// gets the shared arrays plus its own inclusive slice bounds. Contacts against
        /// ParticleDetector colliders are handled right away instead.
        /// </summary>
        void OnSolverCollisionEvent(object sender, ObiSolver.ObiCollisionEventArgs e)
        {
            //we have to go contact by contact searching terrains
            //take the lists of terrains (and maybe its components to check if they are ParticleDetectors or something) and the contact
            //everytime we found a terrain contacted on this frame, we erase the previous one ( if it is not null - and this is the first time)
            //if not, we keep the contact and store it in a different data structure (ContactData)

            //at the end of the fixedupdate, we sort all the terrains in our terrain db and send them as many ContactData as they have on their terrain db entry
            //then we erase all the contact dbs

            int numContacts = e.contacts.Count;

            // With no contacts nothing is sent to terrains and the contact data is not cleared,
            // which is fine because it was already cleared at the end of the last non-empty call.
            if (numContacts == 0)
                return;

            Oni.Contact[] contactArray = e.contacts.Data;

            //CALC CONTACTS
            //for each particle, if its penetration is lower than the one on the DB, change it to the current collider terrain + the updated-if-necessary contact data info
            for (int i = 0; i < numContacts; i++)
            {
                int pIndex = contactArray[i].particle;

                //do something with this contact
                //if its penetration is lower than the registered contact on that index particle, substitute it
                //overwrite the contact of our manager to be of the same particle if the particle collider has less penetration

                //assuming particle and terrain
                TerrainCollider terrainCollider = null;

                // Contacts often come in runs against the same collider, so the last id and its
                // resolved collider are cached to skip the dictionary lookup.
                if (contactArray[i].other == lastContactId)
                    terrainCollider = lastContactTerrainCollider;
                else
                {
                    // If the id is unknown, TryGetValue leaves lastContactComponent null, and the
                    // detector lookup below then uses that null component.
                    ObiColliderBase.idToCollider.TryGetValue(contactArray[i].other, out lastContactComponent);
                    terrainCollider = lastContactComponent as TerrainCollider;
                    lastContactTerrainCollider = terrainCollider;
                    lastContactId = contactArray[i].other;
                }

                //if this is not terrain, just avoid this contact iteration. 
                if (terrainCollider == null)
                {
                    //if it is a particle detector, let it gather the particle volume and destroy the particle if needed
                    var particleDetector = lastContactComponent.GetComponent<ParticleDetector>();

                    if (particleDetector != null)
                    {
                        // Only contacts at or within 0.001 of the surface count for a detector, so
                        // particles merely passing close are not added or killed.
                        if (contactArray[i].distance > 0.001f)
                            continue;

                        //flag particle to be destroyed (on interface)
                        
                        int particleIndexInActor = _obiSolver.particleToActor[pIndex].indexInActor;
                        // A life above zero means the particle is still alive, so a particle
                        // already flagged for killing is not counted a second time.
                        if (particleDetector.gatherVolume && _obiEmitter.life[particleIndexInActor] > 0f)
                        {
                            // Example: radius 0.1 gives 4/3 * pi * 0.001 = about 0.00419 units of
                            // volume.
                            float particleRadius = GetParticleRadius(pIndex);
                            //particle is a sphere by default, volume = 4/3 * pi * r^3
                            float particleVolume = (4f / 3f) * Mathf.PI * particleRadius * particleRadius * particleRadius;
                            particleDetector.ChangeVolume(particleVolume);
                        }

                        if (particleDetector.destroyParticlesOnContact)
                            KillParticle(pIndex);
                    }

                    //if it is not, it is a terrain separation piece that is not generating particles. Skip it.
                    continue;
                }

                //if lower, we update the data of this contact on this given particle index
                float currentDistance = contactArray[i].distance < 0 ? -contactArray[i].distance : contactArray[i].distance;
                // Distances are compared as absolute values, so the deepest penetration and the
                // closest separation rank the same. ClearContactInfo resets the stored distance to
                // float.MaxValue, so the first terrain contact of a particle always passes this
                // test.
                if (currentDistance < _contacts[pIndex].distance)
                {
                    //Now try to find the terrain. Start from lastTerrainId, which should be the partial best candidate
                    TerrainContactData newTerrainPair = null;
                    int terrainDBIndex = -1;
                    // The cached pair lets runs of contacts against the same terrain skip the
                    // linear search through the terrain list.
                    if (lastTerrainData != null && lastTerrainData.collider == terrainCollider)
                    {
                        newTerrainPair = lastTerrainData;
                        terrainDBIndex = lastTerrainDBIndex;
                    }
                    else
                    {
                        // The collider is expected to belong to a registered terrain. If no entry
                        // matches, newTerrainPair stays null.
                        terrainDBIndex = 0;
                        for (; terrainDBIndex < _terrainAndContactsDB.Count; terrainDBIndex++)
                        {
                            TerrainContactData pair = _terrainAndContactsDB[terrainDBIndex];

                            if (terrainCollider == pair.collider)
                            {
                                newTerrainPair = pair;
                                lastTerrainData = pair;
                                lastTerrainDBIndex = terrainDBIndex;
                                break;
                            }
                        }
                    }
                    if (newTerrainPair == null)
                        continue;

                    //using max value here to note this is a new contact against Deformable terrain which should already have been registered so we know we want to count it on the counted array
                    if (_contacts[pIndex].distance >= float.MaxValue)
                        newTerrainPair.counter++;
                    else
                    {
                        //if the terrain changed between contacts in the same terrain (rare), substract one to the old terrain, begin a new counter for the new one

                        //this way, we ensure this particle doens't consider contacts against another terrain
                        if (_contacts[pIndex].terrain != newTerrainPair.terrain)
                        {
                            // The particle moves to the other terrain, so the old terrain's count
                            // drops and the new one's rises. Each particle is counted once in
                            // total.
                            _terrainAndContactsDB[_contacts[pIndex].terrainDBIndex].counter--;
                            newTerrainPair.counter++;
                        }
                    }

                    //either way, update contact data
                    _contacts[pIndex].terrain = newTerrainPair.terrain;
                    _contacts[pIndex].distance = contactArray[i].distance;
                    _contacts[pIndex].terrainDBIndex = terrainDBIndex;
                }
            }

            //CALL TERRAINS
            if (_terrainAndContactsDB.Count == 0)
            {
                ClearContactInfo();
                return;
            }

            //calculate slices
            int currentIndex = 0;
            // Slices are inclusive. Example: counts 3, 0 and 2 give slices 0..2, 3..2 and 3..4. An
            // empty slice ends one before its start, so a loop over it does nothing.
            int lastIndex = -1;
            foreach (TerrainContactData pair in _terrainAndContactsDB)
            {
                pair.sliceStart = currentIndex;
                lastIndex += pair.counter;
                pair.sliceEnd = lastIndex;
                currentIndex = lastIndex + 1;

                // Counters are reset here and reused below as write offsets within each slice.
                pair.counter = 0;
            }

            //we already know that lastIndex is in the starting point of the last slice (total contacts - 1), so we use it as total contacts max limit
            //fill the array of indices for the structure we have now
            for (int terrainCounter = 0; terrainCounter < _contacts.Length; terrainCounter++)
            {
                // Particles are scanned in ascending solver index, so each slice lists its
                // particle indices in increasing order.
                DeformableTerrain currTerrain = _contacts[terrainCounter].terrain;
                if (currTerrain == null)
                    continue;

                foreach (TerrainContactData pair in _terrainAndContactsDB)
                {
                    if (pair.terrain == currTerrain)
                    {
                        // This stores the solver particle index. The terrain uses it to look up
                        // _contacts.
                        _contactIndices[pair.sliceStart + pair.counter] = terrainCounter;
                        pair.counter++;
                        break;
                    }
                }
            }

            //call this with the slices data
            foreach (TerrainContactData pair in _terrainAndContactsDB)
                pair.terrain.NotifyParticlesImpact(this, _contacts, _contactIndices, pair.sliceStart, pair.sliceEnd);

            // Clearing here restores the float.MaxValue sentinel for the next collision event.
            ClearContactInfo();
        }

        /// <summary>
        /// Resets every particle to the "no contact" state: no terrain, float.MaxValue distance and
        /// DB index -1. It also zeroes all slice data.
        /// </summary>
        void ClearContactInfo()
        {
            for (int i = 0; i < _contacts.Length; i++)
                _contacts[i] = new ContactData(null, float.MaxValue, -1);

            for (int i = 0; i < _contactIndices.Length; i++)
                _contactIndices[i] = -1;

            foreach (TerrainContactData pair in _terrainAndContactsDB)
            {
                pair.counter = 0;
                pair.sliceStart = 0;
                pair.sliceEnd = 0;
            }
        }

        public int GetMaxParticles()
        {
            return _obiSolver.maxParticles;
        }

        public Vector3 GetParticlePosition(int solverIndex)
        {
            return _obiSolver.positions[solverIndex];
        }

        public Quaternion GetParticleOrientation(int solverIndex)
        {
            return _obiSolver.orientations[solverIndex];
        }

        public float GetDefaultParticleDiameter()
        {
            // Only the first registered terrain's diameter is used. Without any terrains the
            // method falls back to 1 and logs an error.
            if (_deformableTerrains.Count <= 0)
            {
                Debug.LogError("Trying to gather the particle size without having registered any terrain. Returning size 1");
                return 1;
            }
            return _deformableTerrains[0].SizeData.ParticleDiameter;
        }

        /*they seem to be the same glitch than those described on 
        https://forum.unity.com/threads/obisolver-getparticleslottodistancefielddirection-always-return-the-center-of-the-solver.1018342/
        for calculating triangle positions and solver points
        Explained here:
        https://developer.obi.virtualmethodstudio.com/api-guide/upgrading/upgrade-from-5.1-to-6.0.html?highlight=relative#integration
        positions are now relative to the solver when dealing with script :facepalm*/
        public float GetParticleRadius(int solverIndex)
        {
            return _obiSolver.principalRadii[solverIndex].x;
        }
        /// <summary>
        /// The radius is written on the solver and also on the emitter actor, found through
        /// particleToActor, so both copies stay the same.
        /// </summary>
        public void SetParticleRadius(int solverIndex, float newRadius)
        {
            _obiSolver.principalRadii[solverIndex] = new UnityEngine.Vector3(newRadius, newRadius, newRadius);

            //set on the actor as well
            _obiEmitter.principalRadii[_obiSolver.particleToActor[solverIndex].indexInActor] = new UnityEngine.Vector3(newRadius, newRadius, newRadius);
        }

        public Material GetParticleMaterial()
        {
            return _obiParticleRenderer.material;
        }

        public Mesh GetParticleMesh()
        {
            return _obiParticleRenderer.mesh;
        }
        public int GetNActiveParticles()
        {
            return _obiEmitter.ActiveParticles;
        }
        /// <summary>
        /// The index passed in is a position among the emitter's active particles. The value
        /// returned is a solver index.
        /// </summary>
        public int GetActiveParticle(int actorIndex)
        {
            //access the emitter through the emitters active particle indices, so it gives an actor index
            //then translate that actor index by actor.particleIndices[index] to get the solver index for it
            return _obiEmitter.particleIndices[actorIndex];
        }

        public float GetParticleVolume(int solverIndex)
        {
            return _particleVolumes[solverIndex];
        }

        public void SetParticleVolume(int solverIndex, float newVolume)
        {
            _particleVolumes[solverIndex] = newVolume;
        }

        public float GetParticleGrowingVolumeLeft(int solverIndex)
        {
            return _growingParticleVolumes[solverIndex];
        }
        public void SetParticleGrowingVolumeLeft(int solverIndex, float newVolumeLeft)
        {
            _growingParticleVolumes[solverIndex] = newVolumeLeft;
        }

        public Vector3 GetParticleVelocity(int solverIndex)
        {
            return _obiSolver.velocities[solverIndex];
        }

        public void KillParticle(int solverIndex)
        {
            int particleIndexInActor = _obiSolver.particleToActor[solverIndex].indexInActor;
            _obiEmitter.life[particleIndexInActor] = 0;
        }

        public bool IsParticleDead(int solverIndex)
        {
            return _obiEmitter.life[_obiSolver.particleToActor[solverIndex].indexInActor] <= 0;
        }

        void EmitPendingParticles()
        {
            // The number of shape distribution entries decides how many particles are emitted.
            // PendingParticlesData is read with the same index, so both lists are expected to hold
            // matching entries in the same order.
            int nParticlesToEmit = _obiEmitterShape.distribution.Count;
            if (nParticlesToEmit <= 0)
                return;

            for (int i = 0; i < nParticlesToEmit; i++)
            {
                // Emission stops once the emitter's particles are all in use. The remaining
                // pending data is still cleared below, so that soil is not emitted.
                if (_currentParticle >= _obiEmitter.NumParticles - 1)
                {
                    break;
                }

                _obiEmitter.EmitParticle(0);
                var pData = PendingParticlesData[i];

                //get actorIndex of the new particle
                int actorIndex = _obiEmitter.particleIndices[++_currentParticle];

                //tell the emitter what that particle should contain
                _particleVolumes[actorIndex] = pData.volume;
                // The volume still to grow is the bounding cube minus the sphere. Example: radius
                // 0.05 gives 0.001 - 0.000524 = about 0.000476.
                _growingParticleVolumes[actorIndex] = Mathf.Pow(pData.particleRadius * 2f, 3) - (4 * Mathf.PI * pData.particleRadius * pData.particleRadius * pData.particleRadius) / 3f;
                _growingParticles.Add(actorIndex);

                //give random looking sides
                var randOrientation = UnityEngine.Random.rotation;

                _obiSolver.orientations[actorIndex] = randOrientation;
                _obiSolver.restOrientations[actorIndex] = randOrientation;

                // The particle starts at its goal radius, and GrowParticles then adds the
                // remaining volume on top of it.
                SetParticleRadius(actorIndex, pData.particleRadius);
            }
            // A single push after the loop sends the orientations and radii set above to the
            // solver.
            _obiEmitter.PushDataToSolver(ParticleData.PROPERTIES);

            _obiEmitterShape.distribution.Clear();
            PendingParticlesData.Clear();
        }

        public void RegisterParticleCollider(UnityEngine.Collider collider)
        {
            // A collider that already has an ObiCollider gets a second one added.
            var newObiCollider = collider.gameObject.AddComponent<ObiCollider>();

            if (newObiCollider == null)
                newObiCollider = collider.gameObject.AddComponent<ObiCollider>();

            if (newObiCollider == null)
                Debug.LogError("Cannot register this collider (" + collider.gameObject.name + " as a particle collider for Obi on DeformableTerrains");
            else if (DefaultObiCollisionMaterial != null)
                newObiCollider.CollisionMaterial = DefaultObiCollisionMaterial;
        }

        public void SetCargoDensityToAllParticleDetectors()
        {
            var particleDetectors = FindObjectsOfType<ParticleDetector>();
            foreach (var particleDetector in particleDetectors)
            {
                particleDetector.density = CargoDensity;
            }
        }

        /// <summary>
        /// The emitter keeps its active count internally, so the manager mirrors it here to keep
        /// _currentParticle in line.
        /// </summary>
        void OnParticleKilled(object sender, ObiEmitter.ObiParticleEventArgs e)
        {
            //this change to _currentParticle should be happening on emitter but it is internal
            _currentParticle--;
        }

        /// <summary>
        /// Growth adds a fixed volume per step, not a fixed radius. Particles that have finished
        /// are dropped from the list.
        /// </summary>
        void GrowParticles()
        {
            //exit despawning the particles for the next cycle.
            //should reduce iteration count
            if (_growingParticles.Count == 0)
                return;

            //we will operate with volume instead of direct radius (so the change is faster at the same speed visually) so we pass radius to volume before
            //https://soft-matter.github.io/soft-matter-meta/meta/meta_012-Sphere_properties_cheat-sheet.html
            float traslatedGrowingSpeed = Time.fixedDeltaTime * GrowingSpeed;
            // This turns volume into radius cubed: r^3 = 3V / (4 pi).
            const float portionFactor = 3f / (4f * Mathf.PI);
            foreach (var actorIndex in _growingParticles)
            {
                //get the growing volume left
                float volumeLeft = _growingParticleVolumes[actorIndex];

                //calculate total traslation to the speed for this fixedUpdate
                float growNow = traslatedGrowingSpeed;

                // If the remaining volume is smaller than one step, the particle grows by the
                // remainder and is not carried into the next step.
                if (traslatedGrowingSpeed > volumeLeft) //if going to overflow when applying translation, cap it to the value it exceeded
                {
                    growNow = volumeLeft;
                    _growingParticleVolumes[actorIndex] = 0;
                }
                else
                {
                    _growingParticleVolumes[actorIndex] = volumeLeft - traslatedGrowingSpeed;

                    _growingParticlesAux.Add(actorIndex);
                }

                float currentRadius = GetParticleRadius(actorIndex);

                // Example: r = 0.1 and growNow = 0.002 give cbrt(0.001 + 0.000477), which is about
                // 0.114.
                float newRadius = Mathf.Pow(portionFactor * growNow + currentRadius * currentRadius * currentRadius, 1.0f / 3.0f);

                SetParticleRadius(actorIndex, newRadius);
            }
            //swap auxiliar with base list, so we don't build a new list on memory every frame
            var previousGrowing = _growingParticles;
            // The swap reuses both lists, and the old one is cleared to collect the particles for
            // the next step.
            _growingParticles = _growingParticlesAux;
            _growingParticlesAux = previousGrowing;

            _growingParticlesAux.Clear();

        }

        void OnDestroy()
        {
            _terrainAndContactsDB.Clear();
            _obiSolver.OnCollision -= OnSolverCollisionEvent;
            StopAllCoroutines();
        }

        IEnumerator EndOfFrameActions()
        {
            while (true)
            {
                // Terrain work happens after rendering each frame, in a fixed order: terrains
                // before modifiers, then modifiers, then terrains after modifiers.
                yield return new WaitForEndOfFrame();

                if(!_isInitialized)
                    yield return null;
                
                foreach (DeformableTerrain terrain in _deformableTerrains)
                    terrain.EndOfFrameActionsPreModifiers();

                foreach (TerrainModifier mod in _terrainModifiers)
                    mod.EndOfFrameActions();

                foreach (DeformableTerrain terrain in _deformableTerrains)
                    terrain.EndOfFrameActionsPostModifiers();
            }
        }

        public void ResetAllTerrains()
        {
            foreach (DeformableTerrain terrain in _deformableTerrains)
                terrain.Reset();
        }

        //A deformable terrain component should call autonomously to register/unregister from the Manager
        #region Terrains

        public void RegisterTerrain(DeformableTerrain terrain)
        {
            //give an Id to the terrain so we can sort them easily. Every added terrain id is higher than the last one
            terrain.Initialize(this, _obiSolver, _obiEmitter, ++lastTerrainId);
            _deformableTerrains.Add(terrain);
            UpdateTerrainLayer(terrain);
            
            // Each registration starts its own delayed neighbour pass over every terrain.
            StartCoroutine(UpdateNeighbourTerrains());

            // Only the first terrain sets up the emitter material, and later terrains are just
            // compared against the smallest radius seen so far.
            if (_deformableTerrains.Count > 1)
            {
                if(!Mathf.Approximately(terrain.SizeData.ParticleRadius, _maxCommonParticleRadius))
                    Debug.LogWarning("TODO: Particle Radius is different for each deformable terrain associated with the same Solver. This will give differences of volume calculation until this is fixed.");
            }
            else
            {
                //only setup the emitter material, resolution and commit changes when we add the first item
                //if we add this again later, eih, little waste of time.
                if (_obiEmitter.EmitterMaterial == null)
                {
                    Debug.LogError("No emitter material assigned. Cannot initialize the terrain " + terrain.name);
                    // Returning here skips the DB entry and the loaded event, so the terrain stays
                    // in the list without receiving contacts.
                    return;
                }

                //creates a new emitter resolution on instance (dynamically I mean)
                ObiEmitterMaterial newMat = Instantiate(_obiEmitter.EmitterMaterial);

                //make resolution based on world space sampling = practical diameter of the particles (distance between them)
                float finalResolution = Mathf.Pow((1f / (10f * terrain.SizeData.ParticleDiameter)), 3);
                newMat.resolution = finalResolution;

                //set it to the emitter
                _obiEmitter.EmitterMaterial = newMat;
                newMat.CommitChanges();
				
				_isInitialized = true;
				OnInitialized?.Invoke(null, null);
            }

            // The smallest radius is kept, so a later terrain with a different radius never raises
            // the common reference.
            _maxCommonParticleRadius = Mathf.Min(_maxCommonParticleRadius, terrain.SizeData.ParticleRadius); //keep the minimum reference common for all


            //begin a DB that links the terrain to the collider, and an accumulative count of the particles seen on this frame colliding with this terrain
            _terrainAndContactsDB.Add(new TerrainContactData(terrain, terrain.Collider));
            // Clearing again resets every slot, including the entry just added, before the next
            // collision event.
            ClearContactInfo();
			
			OnTerrainLoaded?.Invoke(terrain.Id);
        }

        public void UnregisterTerrain(DeformableTerrain terrain)
        {
            // If several entries hold the same terrain, only the last match is removed.
            TerrainContactData foundTerrain = null;
            foreach (TerrainContactData pair in _terrainAndContactsDB)
            {
                if (pair.terrain == terrain)
                    foundTerrain = pair;
            }

            if (foundTerrain != null)
                _terrainAndContactsDB.Remove(foundTerrain);

			OnTerrainUnloaded?.Invoke(terrain.Id);
            _deformableTerrains.Remove(terrain);
        }

        void UpdateTerrainLayer(DeformableTerrain terrain)
        {
            if (terrainsLayer == -1)
                terrainsLayer = terrain.gameObject.layer;
            //just if it is different
            else if (terrain.gameObject.layer != terrainsLayer)
                Debug.LogError("All deformable terrains registered in this Deformable Terrains Manager should have the same layer set. " + terrain.gameObject.name + " should have " + LayerMask.LayerToName(terrainsLayer));

        }
        /// <summary>
        /// Unity fills in terrain neighbour links a few frames after loading, so the search waits
        /// the configured number of seconds before reading them. Each link is set on both terrains.
        /// </summary>
        IEnumerator UpdateNeighbourTerrains()
        {
            if(!FindNeighboursAutomatically)
                yield break;

            yield return new WaitForSeconds(SecondsWaitToDetectNeighbours);
            
            foreach (DeformableTerrain currentTerrain in _deformableTerrains)
            {
                var terr = currentTerrain.GetComponent<Terrain>();

                //find deformable terrain elements of each direction of this terrain
                #region neighbours search
                #region vertical and horizontal
                //top case
                if (terr.topNeighbor != null)
                {
                    var neighbour = terr.topNeighbor.GetComponent<DeformableTerrain>();
                    
                    //it is a method of optimization, checking the terrains in the db if they are already initialized, to avoid unesesary triple GetComponent calls
                    //this is, do the search if found one Deformable Terrain attached to the native GO (we are certain that every DeformableTerrain has a Terrain)
                    //or if its manager is null (which set the flag IsInitialized to false), so we find it here
                    if(neighbour != null && neighbour.IsInitialized)
                    {
                        neighbour.BottomTerrain = currentTerrain;
                        currentTerrain.TopTerrain = neighbour;
                    }
                }
                //bottom case
                if (terr.bottomNeighbor != null)
                {
                    var neighbour = terr.bottomNeighbor.GetComponent<DeformableTerrain>();
                    
                    if(neighbour != null && neighbour.IsInitialized)
                    {
                        neighbour.TopTerrain = currentTerrain;
                        currentTerrain.BottomTerrain = neighbour;
                    }
                }
                //left case
                if (terr.leftNeighbor != null)
                {
                    var neighbour = terr.leftNeighbor.GetComponent<DeformableTerrain>();
                    
                    if(neighbour != null && neighbour.IsInitialized)
                    {
                        neighbour.RightTerrain = currentTerrain;
                        currentTerrain.LeftTerrain = neighbour;
                    }
                }
                //right case
                if (terr.rightNeighbor != null)
                {
                    var neighbour = terr.rightNeighbor.GetComponent<DeformableTerrain>();
                    
                    if(neighbour != null && neighbour.IsInitialized)
                    {
                        neighbour.LeftTerrain = currentTerrain;
                        currentTerrain.RightTerrain = neighbour;
                    }
                }
                #endregion

                #region diagonals
                //topleft case
                //top has left
                if (terr.topNeighbor != null && terr.topNeighbor.leftNeighbor != null)
                {
                    var neighbour = terr.topNeighbor.leftNeighbor.GetComponent<DeformableTerrain>();
                    
                    if(neighbour != null && neighbour.IsInitialized)
                    {
                        neighbour.BottomRightTerrain = currentTerrain;
                        currentTerrain.TopLeftTerrain = neighbour;
                    }
                }
                //it is left and has top
                if (terr.leftNeighbor != null && terr.leftNeighbor.topNeighbor != null)
                {
                    var neighbour = terr.leftNeighbor.topNeighbor.GetComponent<DeformableTerrain>();
                    
                    if(neighbour != null && neighbour.IsInitialized)
                    {
                        neighbour.BottomRightTerrain = currentTerrain;
                        currentTerrain.TopLeftTerrain = neighbour;
                    }
                }
                //topright case
                //top has right
                if (terr.topNeighbor != null && terr.topNeighbor.rightNeighbor != null)
                {
                    var neighbour = terr.topNeighbor.rightNeighbor.GetComponent<DeformableTerrain>();
                    
                    if(neighbour != null && neighbour.IsInitialized)
                    {
                        neighbour.BottomLeftTerrain = currentTerrain;
                        currentTerrain.TopRightTerrain = neighbour;
                    }
                }
                //it is right and has top
                if (terr.rightNeighbor != null && terr.rightNeighbor.topNeighbor != null)
                {
                    var neighbour = terr.rightNeighbor.topNeighbor.GetComponent<DeformableTerrain>();
                    
                    if(neighbour != null && neighbour.IsInitialized)
                    {
                        neighbour.BottomLeftTerrain = currentTerrain;
                        currentTerrain.TopRightTerrain = neighbour;
                    }
                }
                //bottomLeft case
                //bottom has left
                if (terr.bottomNeighbor != null && terr.bottomNeighbor.leftNeighbor != null)
                {
                    var neighbour = terr.bottomNeighbor.leftNeighbor.GetComponent<DeformableTerrain>();
                    
                    if(neighbour != null && neighbour.IsInitialized)
                    {
                        neighbour.TopRightTerrain = currentTerrain;
                        currentTerrain.BottomLeftTerrain = neighbour;
                    }
                }
                //it is left and had bottom
                if (terr.leftNeighbor != null && terr.leftNeighbor.bottomNeighbor != null)
                {
                    var neighbour = terr.leftNeighbor.bottomNeighbor.GetComponent<DeformableTerrain>();
                    
                    if(neighbour != null && neighbour.IsInitialized)
                    {
                        neighbour.TopRightTerrain = currentTerrain;
                        currentTerrain.BottomLeftTerrain = neighbour;
                    }
                }
                //bottom right case
                //bottom has right
                if (terr.bottomNeighbor != null && terr.bottomNeighbor.rightNeighbor != null)
                {
                    var neighbour = terr.bottomNeighbor.rightNeighbor.GetComponent<DeformableTerrain>();
                    
                    if(neighbour != null && neighbour.IsInitialized)
                    {
                        neighbour.TopLeftTerrain = currentTerrain;
                        currentTerrain.BottomRightTerrain = neighbour;
                    }
                }
                //it is right and has bottom
                if (terr.rightNeighbor != null && terr.rightNeighbor.bottomNeighbor != null)
                {
                    var neighbour = terr.rightNeighbor.bottomNeighbor.GetComponent<DeformableTerrain>();
                    
                    if(neighbour != null && neighbour.IsInitialized)
                    {
                        neighbour.TopLeftTerrain = currentTerrain;
                        currentTerrain.BottomRightTerrain = neighbour;
                    }
                }
                #endregion
                #endregion
            }
        }

        /// <summary>
        /// Returns the first terrain, in registration order, whose bounds overlap the collider, not
        /// the one closest to it.
        /// </summary>
        public DeformableTerrain GetNearestTerrain(UnityEngine.Collider collider)
        {
            foreach (var terrain in _deformableTerrains)
            {
                if (terrain.MaximumBounds.Intersects(collider.bounds))
                    return terrain;
            }
            return null;
        }

        public DeformableTerrain GetUnderneathTerrain(Vector3 position)
        {
            foreach (var terrain in _deformableTerrains)
            {
                if (terrain.IsPositionOverTerrain(position.x, position.z))
                    return terrain;
            }
            return null;
        }

        public DeformableTerrain GetTerrain(int id)
        {
            foreach (var terrain in _deformableTerrains)
            {
                if (terrain.Id == id)
                    return terrain;
            }
            return null;
        }
        #endregion

        #region TerrainModifier
        /// <summary>
        /// The modifier gets its manager and initialized flag here. Its cuts add pending particle
        /// data that is emitted in the next solver step.
        /// </summary>
        public void RegisterTerrainModifier(TerrainModifier modifier)
        {
            _terrainModifiers.Add(modifier);
            modifier.OnTerrainCut += OnTerrainCut;
            modifier.Manager = this;
            modifier.IsInitialized = true;
        }

        public void UnregisterTerrainModifier(TerrainModifier modifier)
        {
            _terrainModifiers.Remove(modifier);
        }

        //listeners
        void OnTerrainCut(DeformableTerrain terrain, int x, int z, float distance)
        {
            // Cut adds its output to PendingParticlesData, which EmitPendingParticles reads and
            // then clears.
            terrain.Cut(PendingParticlesData, x, z, distance, false);
        }
        #endregion
    }
}
