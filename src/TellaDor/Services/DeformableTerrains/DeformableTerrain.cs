/*
 * Keeps a heightmap terrain tile in sync with an Obi particle solver. Cutting lowers sample
 * heights and spawns particle columns, collisions with compactor modifiers drive compaction, and
 * per-sample status flags drive erosion, blocking and change notification. Height and status
 * writes go through shared set-operation objects. ExecuteSetOperation runs them on this tile or,
 * near an edge, on the neighbour tiles chosen by NeighbourUtils. Every write marks its sample
 * Modified, widens an active rectangle and sets a dirty flag that _FixedUpdate turns into a
 * collider refresh. A manager must call Initialize first, then each step
 * EndOfFrameActionsPreModifiers, the modifiers, and EndOfFrameActionsPostModifiers.
 */
using System;
using System.Collections.Generic;
using Obi;
using UnityEngine;

namespace TellaDor.Services.DeformableTerrains
{
    /// <summary>
    /// Awake reads ObiCollider and TerrainWrapper from this GameObject, so both are required.
    /// TerrainCollider and TerrainRenderer are read as well but are not required and may be null.
    /// </summary>
    [RequireComponent(typeof(ObiCollider))]
    [RequireComponent(typeof(TerrainWrapper))]
    public class DeformableTerrain : MonoBehaviour
    {
        /// <summary>
        /// Initialize overwrites this field with the solver it is given.
        /// </summary>
        [Tooltip("The obi particle emitter must be attached to a solver. There can be a several solvers in the scene but one must manage everything that wants to interact.")]
        public ObiSolver obiSolver;

        #region Delegates and events
        /// <summary>
        /// Raised only through NotifyParticlesImpact, which forwards its arguments unchanged;
        /// handlers should read contactIndices between start and end.
        /// </summary>
        public delegate void ParticleContactEventHandler(IParticleManager particleMgr, Manager.ContactData[] contactData, int[] contactIndices, int start, int end);

        public event ParticleContactEventHandler OnParticleContact;

        /// <summary>
        /// Handlers get the sample list by reference, and ProcessModifiedSamples clears that list
        /// right after the event returns, so a handler that keeps the indices must copy them during
        /// the call.
        /// </summary>
        public delegate void TerrainModifiedHandler(ModifiedTerrainData data);

        public event TerrainModifiedHandler OnTerrainModified;

        /// <summary>
        /// Raised once, at the very end of Initialize, after _isInitialized is true and the helper
        /// objects exist.
        /// </summary>
        public delegate void InitializeEvent();
        public event InitializeEvent InitializedEvent;
        #endregion

        #region Structs
        /// <summary>
        /// Filled in Initialize from the wrapper. For example, 513 samples per side at 0.5 units
        /// each give Width = 512 * 0.5 = 256 and ParticleRadius = 0.25.
        /// </summary>
        public struct SizeDataStruct
        {
            public int NumSamplesX;
            public int NumSamplesZ;
            public float MaxSizeY;
            public float Width;
            public float Depth;
            public float SampleSizeX;
            public float SampleSizeZ;
            public float ParticleDiameter;
            public float ParticleRadius;
        }
        /// <summary>
        /// Returns the field by reference, so callers can change the tile's sizes in place.
        /// </summary>
        public ref SizeDataStruct SizeData { get { return ref _sizeData; } }

        /// <summary>
        /// A null entry means there is no tile on that side; lookups that fall onto a missing
        /// neighbour return zero, false or a zero vector.
        /// </summary>
        public struct NeighbourDataStruct
        {
            public DeformableTerrain TopTerrain;
            public DeformableTerrain BottomTerrain;
            public DeformableTerrain LeftTerrain;
            public DeformableTerrain RightTerrain;
            public DeformableTerrain TopLeftTerrain;
            public DeformableTerrain TopRightTerrain;
            public DeformableTerrain BottomLeftTerrain;
            public DeformableTerrain BottomRightTerrain;
        }
        /// <summary>
        /// Returned by reference, so the public side setters and any caller writing through this
        /// property change the same struct.
        /// </summary>
        public ref NeighbourDataStruct NeighbourData { get { return ref _neighbourData; } }

        public struct ModifiedTerrainData
        {
            /// <summary>
            /// Holds flat indices computed as z * NumSamplesX + x; FromOneToTwoDimensionIndex turns
            /// them back into coordinates.
            /// </summary>
            public List<int> modifiedSamples;
            public int id { get; }

            public ModifiedTerrainData(int id, List<int> modifiedSamples)
            {
                this.id = id;
                this.modifiedSamples = modifiedSamples;
            }
        }
        #endregion


        #region Public variables
        /// <summary>
        /// Checked only by SetHeight_Internal, and only when a sample that is flagged Blocked is
        /// being raised.
        /// </summary>
        [Tooltip("Objects on this layers will stop ground growing completely when it arrives next to them. Warning: Lost volume and efficiency affected")]
        public LayerMask growStoppingLayers;

        /// <summary>
        /// When set, Cut rolls dustProbabilityOnCut against a uniform random value and spawns a
        /// copy at the cut sample.
        /// </summary>
        [Tooltip("Optional particle system to play when we destroy terrain")]
        [Header("DUST")]
        public ParticleSystem dustParticleSystem;
        [Range(0,1)]
        [Tooltip("The probability from 0 (0%) to 1 (100%) that when cutting the terrain dust appears")]
        public float dustProbabilityOnCut = 0.5f;

        [Header("EFFICIENCY AND STABILITY TWEAKS")]

        [Tooltip("LOD and vegetation calculation updates are delayed until this time has passed. It will make things faster. See if it affects.")]
        public float LODUpdateDelay = 3f;

        [Tooltip("Max distance at which the terrain is activated underneath, not allowing changes like particle merging. The smallest, the more efficient. Use debugUtils to debug this")]
        public float maxActiveDistance = 2;

        /// <summary>
        /// Radius, in samples, by which ProcessBlockedSamples grows the active rectangle before it
        /// dilates the blocked mask.
        /// </summary>
        [Tooltip("The number of samples to grow the area for each blocked samples by a terrain modifier. Blocked samples cannot erode, merge and such. Only be cut.")]
        [Range(0, 5)]
        public int blockedSamplesGrow = 2;

        [Header("PARTICLE MERGING")]

        [Tooltip("Disable merge to let particles flow over the terrain even if they touch it. Disable for testing purposes")]
        public bool enableMerge = true;

        [Tooltip("The threshold to the maximum cinetic energy of a particle to merge into the terrain. Set to negative value to disable merge")]
        public float mergeThreshold = 0.01f;

        [Range(0f, 1f)]
        [Tooltip("The amount of volume merged to the terrain on each frame. 0 is no merge at all")]
        public float mergeSpeed = 0.05f;

        /// <summary>
        /// Initialize lowers this to the particle radius, half a sample in X, if it is set larger.
        /// </summary>
        [Tooltip("The minimum particle size for a particle to be killed after merging")]
        public float mergeMinParticleRadius = 0.2f;

        [Header("EROSION")]

        [Tooltip("Enable or disable erosion (movement of soil by itself without the effect of any modifier)")]
        public bool enableErosion = true;

        [Tooltip("Number of seconds to wait until the terrain performs erosion on all samples marked for erosion.")]
        public float erosionWaitTime = 2f;

        [Tooltip("Degrees of inclination from which erosion is performed (higher will make terrain look more compact)")]
        [Range(0, 90)]
        public int slopeThreshold = 45;

        [Range(0f, 0.8f)]
        [Tooltip("The percentage of soil that is moved each step. A very high number Near 1 will make the system unstable. Use lower values")]
        public float erosionSpeed = 0.1f;

        /// <summary>
        /// enableCompaction is checked on every collision before the Compactor is involved.
        /// </summary>
        [Header("COMPACTION")]

        [Tooltip("Enable compaction if the soil can be pressed down to make it more compact. Otherwise it will not be changed unless cut")]
        public bool enableCompaction = true;

        /// <summary>
        /// Passed once to the Compactor constructor in Initialize; later changes have no effect on
        /// an initialized tile.
        /// </summary>
        [Tooltip("Initial value from 0 to 1 of the void ratio. 0 means maximum compaction. It can never be 1 (meaning all is void! impossible)")]
        [Range(0.0f, 0.9f)]
        public float initialVoidRatio = 0.5f;

        [Min(0)]
        [Tooltip("How deep on each sample of the terrain compaction is taken into account. Otherwise different depths will behave differently for the same compact force")]
        public float compactionDepth = 1.0f;
        
        [Min(0)]
        [Tooltip("Compaction happens at the same speed of the compator, but we can clamp that speed.If it is slower, will set to this value")]
        public float minimumDistanceOnContact = 0.1f;

        [Range(0.1f, 0.9f)]
        [Tooltip("The maximum void percentage allowed in this terrain. 1 would mean all terrain is voids, which is impossible")]
        public float maximumVoidRatio = 0.7f;

        [Range(0f,1f)]
        [Tooltip("The percentage of voids added by each particle merged with the ground. 0 will add no voids, so compaction will not change. 1 will only add voids.")]
        public float growVoidRatio = 0.7f;
        #endregion

        #region Accessor methods
        /// <summary>
        /// Both bounds properties read straight from the wrapper on each access, so they reflect
        /// the current heights.
        /// </summary>
        public Bounds MaximumBounds
        {
            get { return _internalTerrain.GetMaximumBounds(); }
        }
        public Bounds Bounds
        {
            get { return _internalTerrain.GetBounds(); }
        }
        public TerrainCollider Collider { get { return _collider; } }
        public bool IsInitialized { get { return _isInitialized; } }
        public int Id { get { return _id; } }
        /// <summary>
        /// Returns the same neighbour struct as NeighbourData, also by reference.
        /// </summary>
        public ref NeighbourDataStruct TerrainData { get { return ref _neighbourData; } }
        public DeformableTerrain TopTerrain { set { _neighbourData.TopTerrain = value; } }
        public DeformableTerrain BottomTerrain { set { _neighbourData.BottomTerrain = value; } }
        public DeformableTerrain LeftTerrain { set { _neighbourData.LeftTerrain = value; } }
        public DeformableTerrain RightTerrain { set { _neighbourData.RightTerrain = value; } }
        public DeformableTerrain TopLeftTerrain { set { _neighbourData.TopLeftTerrain = value; } }
        public DeformableTerrain TopRightTerrain { set { _neighbourData.TopRightTerrain = value; } }
        public DeformableTerrain BottomLeftTerrain { set { _neighbourData.BottomLeftTerrain = value; } }
        public DeformableTerrain BottomRightTerrain { set { _neighbourData.BottomRightTerrain = value; } }

        /// <summary>
        /// The public setters let other code widen or shrink the active rectangle that
        /// ClearBlockedSamplesList, ProcessBlockedSamples and UpdateGradients iterate over.
        /// </summary>
        public int ActiveAreaMaxZ { get => _activeAreaMaxZ; set => _activeAreaMaxZ = value; }
        public int ActiveAreaMinZ { get => _activeAreaMinZ; set => _activeAreaMinZ = value; }
        public int ActiveAreaMaxX { get => _activeAreaMaxX; set => _activeAreaMaxX = value; }
        public int ActiveAreaMinX { get => _activeAreaMinX; set => _activeAreaMinX = value; }
        #endregion

        #region Protected variables
        /// <summary>
        /// These four are assigned only in Initialize and stay null until it runs.
        /// </summary>
        protected internal ObiEmitter _obiEmitter;

        protected internal ParticleMerger _particleMerger;
        protected internal ParticleGenerator _particleGenerator;
        protected internal Eroder _eroder;
        protected internal Compactor _compactor;
        #endregion

        #region Private Variables
        private ObiCollider _obiCollider;
        private TerrainCollider _collider;
        private bool _isInitialized = false;
        private int _id = 0;

        private TerrainWrapper _internalTerrain;

        /// <summary>
        /// Set by every height write and consumed by _FixedUpdate, so collider data refreshes at
        /// most once per fixed step, however many samples changed.
        /// </summary>
        private bool _isDirty;
        private TerrainRenderer _terrainRenderer;

        private SizeDataStruct _sizeData;
        private NeighbourDataStruct _neighbourData;
        /// <summary>
        /// Captured once in Initialize from the wrapper's bounds and used only by
        /// IsPositionOverTerrain, so later bound changes are not seen here.
        /// </summary>
        private float _minX;
        private float _minZ;
        private float _maxX;
        private float _maxZ;
        /// <summary>
        /// Equals SampleSizeX / Width, that is 1 / (NumSamplesX - 1); with 513 samples this is
        /// 1/512.
        /// </summary>
        private float _particleDiameterNormalized;

        /// <summary>
        /// Bit flags per sample, indexed [x, z]; SetStatusOperation is what keeps these in step
        /// with the lists and masks below.
        /// </summary>
        private SampleData<SampleStatus> _statuses;
        /// <summary>
        /// _blocked is the mask MathUtils.Dilate grows; _blockedAux is the second buffer handed to
        /// it alongside.
        /// </summary>
        private SampleData<bool> _blocked;
        private SampleData<bool> _blockedAux;
        /// <summary>
        /// Written only through SetAccumulatedHeightPercentageOperation with the value the particle
        /// generator returns from a cut, and read back on the next cut of that sample.
        /// </summary>
        private SampleData<float> _accumulatedCutPercentages;

        /// <summary>
        /// x holds the slope along X and y the slope along Z, both from UpdateGradients.
        /// </summary>
        private SampleData<Vector2> _gradients;

        /// <summary>
        /// Each list gets an entry only when its flag goes from unset to set, so no sample appears
        /// twice while its flag stays set.
        /// </summary>
        private List<Sample> _needErosionSamples;
        private List<Sample> _blockedSamples;
        private List<int>    _modifiedSamples;

        /// <summary>
        /// Both counters are advanced by Time.fixedDeltaTime inside the end-of-frame step, not by
        /// frame time.
        /// </summary>
        private float _LODUpdateDelayCounter = 0f;
        private float _erosionTimeCounter = 0f;

        //Active area variables
        private int _activeAreaMinX;
        /// <summary>
        /// After ResetActiveArea the minimums exceed the maximums, which marks the rectangle empty;
        /// loops over it then run zero times.
        /// </summary>
        private int _activeAreaMaxX;
        private int _activeAreaMinZ;
        private int _activeAreaMaxZ;

        #endregion
        #region Set operations private variables
        /// <summary>
        /// These instances are shared by every call on this tile; ExecuteSetOperation takes them by
        /// ref but only calls Execute on them.
        /// </summary>
        private ITerrainSetOperation setStatusOp = new SetStatusOperation();
        private ITerrainSetOperation setHeightOp = new SetHeightOperation();
        private ITerrainSetOperation setHeightOffsetOp = new SetHeightOffsetOperation();
        private ITerrainSetOperation setAccumulatedHeightPercentageOp = new SetAccumulatedHeightPercentageOperation();
        #endregion

        #region Initialization methods
        /// <summary>
        /// Must run after Awake, because it reads the wrapper fetched there. Order matters: sizes
        /// and per-sample arrays come first, then a full gradient pass and a collider push, then
        /// the helper objects, which get this tile, and last the initialized flag and event.
        /// </summary>
        protected internal void Initialize(Manager manager, ObiSolver solver, ObiEmitter emitter, int id)
        {
            obiSolver = solver;
            this._obiEmitter = emitter;
            _obiEmitter.speed = 0f;

            _id = id;

            _sizeData.NumSamplesX = _internalTerrain.GetWidthResolution();
            _sizeData.NumSamplesZ = _internalTerrain.GetHeightResolution();
            _sizeData.SampleSizeX = _internalTerrain.GetSampleSizeX();
            _sizeData.SampleSizeZ = _internalTerrain.GetSampleSizeZ();
            _sizeData.MaxSizeY = _internalTerrain.GetMaxHeight();
            // Width and depth span from the first sample to the last, so there is one interval
            // fewer than samples: 513 samples at 0.5 give 256.
            _sizeData.Width = (_sizeData.NumSamplesX - 1) * _sizeData.SampleSizeX;
            _sizeData.Depth = (_sizeData.NumSamplesZ - 1) * _sizeData.SampleSizeZ;
            // Particle size comes from the X sample spacing only; SampleSizeZ does not affect it.
            _sizeData.ParticleRadius = _sizeData.SampleSizeX / 2f;
            _sizeData.ParticleDiameter = _sizeData.SampleSizeX;

            // Because the spacing cancels out, this depends only on the sample count: 1 /
            // (NumSamplesX - 1).
            _particleDiameterNormalized = _sizeData.SampleSizeX / ((_sizeData.NumSamplesX - 1) * _sizeData.SampleSizeX);

            // Merging needs a particle to shrink below this radius, so a value above the particle
            // radius is logged and reduced to it.
            if (mergeMinParticleRadius > _sizeData.ParticleRadius)
            {
                Debug.LogError("Particle minimum radius setting is bigger than particle radius. It has to be smaller. Please fix. Set to the same size. No merge animation will be performed.");
                mergeMinParticleRadius = _sizeData.ParticleRadius;
            }

            Bounds bounds = _internalTerrain.GetBounds();
            _minX = bounds.min.x;
            _minZ = bounds.min.z;
            _maxX = bounds.max.x;
            _maxZ = bounds.max.z;

            // Starts the active rectangle empty so that the first ActivateSample call sets both of
            // its corners.
            ResetActiveArea();

            _statuses = new SampleData<SampleStatus>(_sizeData.NumSamplesX, _sizeData.NumSamplesZ);
            _accumulatedCutPercentages = new SampleData<float>(_sizeData.NumSamplesX, _sizeData.NumSamplesZ);
            _gradients = new SampleData<Vector2>(_sizeData.NumSamplesX, _sizeData.NumSamplesZ);

            _blocked = new SampleData<bool>(_sizeData.NumSamplesX, _sizeData.NumSamplesZ);
            _blockedAux = new SampleData<bool>(_sizeData.NumSamplesX, _sizeData.NumSamplesZ);

            // Loop names are swapped, with y running over X and x over Z, but indexing stays
            // [x-index, z-index] as elsewhere.
            for (int y = 0; y < _sizeData.NumSamplesX; ++y)
            {
                for (int x = 0; x < _sizeData.NumSamplesZ; ++x)
                {
                    _statuses[y, x] = SampleStatus.None;
                    _accumulatedCutPercentages[y, x] = 0f;
                    _gradients[y, x] = Vector2.zero;
                    _blocked[y, x] = false;
                    _blockedAux[y, x] = false;
                }
            }

            _needErosionSamples = new List<Sample>();
            _blockedSamples = new List<Sample>();
            _modifiedSamples = new List<int>();

            // Forces the first _FixedUpdate to push the loaded heights into both colliders.
            // Gradients need a full pass because the active rectangle is empty at this point.
            _isDirty = true;
            UpdateGradients(true);
            _FixedUpdate();

            // The helpers are built only after size data and arrays exist, since each one is given
            // this tile.
            _particleGenerator = new ParticleGenerator(obiSolver, this, _obiEmitter);
            _particleMerger = new ParticleMerger(this, manager);
            _eroder = new Eroder(this);
            _compactor = new Compactor(this, initialVoidRatio);

            _isInitialized = true;
            if (InitializedEvent != null)
            {
                InitializedEvent();
            }
        }
        #endregion

        /// <summary>
        /// Row-major by Z. With 513 samples per row, (x 3, z 2) gives 2 * 513 + 3 = 1029.
        /// </summary>
        public int FromTwoToOneDimensionIndex(int sampleX, int sampleZ)
        {
            return sampleZ * _sizeData.NumSamplesX + sampleX;
        }

        /// <summary>
        /// Reverses the flat index: 1029 / 513 = 2 for z and 1029 % 513 = 3 for x.
        /// </summary>
        public void FromOneToTwoDimensionIndex(int index, out int sampleX, out int sampleZ)
        {
            sampleZ = index / _sizeData.NumSamplesX;
            sampleX = index % _sizeData.NumSamplesX;
        }

        /// <summary>
        /// Samples that NeighbourUtils says cannot touch other tiles run once, on this tile.
        /// Otherwise the operation runs on each non-null tile that GetAffectedNeighbours returns,
        /// with coordinates remapped into that tile. The result is the last executed call's value,
        /// or 0 if none ran. Every call receives this tile's size and neighbour structs, not the
        /// target's.
        /// </summary>
        public float ExecuteSetOperation(ref ITerrainSetOperation operation, ref TerrainSetOperationData data)
        {
            if (!NeighbourUtils.CanAffectNeighbours(ref _sizeData, data.sampleX, data.sampleZ))
                return operation.Execute(this, ref _sizeData, ref _neighbourData, data);

            float retValue = 0;
            int originalSampleX = data.sampleX;
            int originalSampleZ = data.sampleZ;
            NeighbourUtils.AffectedNeighbours neighbours = NeighbourUtils.GetAffectedNeighbours(this, ref _sizeData, ref _neighbourData, data.sampleX, data.sampleZ);
            if (neighbours.terrain != null)
            {
                data.sampleX = neighbours.sampleX;
                data.sampleZ = neighbours.sampleZ;
                retValue = operation.Execute(neighbours.terrain, ref _sizeData, ref _neighbourData, data);
            }
            if (neighbours.terrain1 != null)
            {
                data.sampleX = neighbours.sample1X;
                data.sampleZ = neighbours.sample1Z;
                retValue = operation.Execute(neighbours.terrain1, ref _sizeData, ref _neighbourData, data);
            }
            if (neighbours.terrain2 != null)
            {
                data.sampleX = neighbours.sample2X;
                data.sampleZ = neighbours.sample2Z;
                retValue = operation.Execute(neighbours.terrain2, ref _sizeData, ref _neighbourData, data);
            }
            if (neighbours.terrain3 != null)
            {
                data.sampleX = neighbours.sample3X;
                data.sampleZ = neighbours.sample3Z;
                retValue = operation.Execute(neighbours.terrain3, ref _sizeData, ref _neighbourData, data);
            }

            // data is passed by ref, so the caller's coordinates are put back; Cut reuses the same
            // data for a second operation right after this returns.
            data.sampleX = originalSampleX;
            data.sampleZ = originalSampleZ;
            return retValue;
        }

        /// <summary>
        /// Each clear goes through SetStatusOperation with newStatus false, and with erosion
        /// enabled that also queues a NeedsErosionCheck on the sample. The mask is then cleared
        /// only inside the active rectangle, so this must run before ResetActiveArea.
        /// </summary>
        void ClearBlockedSamplesList()
        {
            TerrainSetOperationData data = new TerrainSetOperationData(0, 0, 0, false, SampleStatus.Blocked, false);
            foreach (Sample samplePos in _blockedSamples)
            {
                data.sampleX = samplePos.x;
                data.sampleZ = samplePos.z;
                ExecuteSetOperation(ref setStatusOp, ref data);
            }
            _blockedSamples.Clear();
            for (int y = _activeAreaMinZ; y <= _activeAreaMaxZ; ++y)
            {
                for (int x = _activeAreaMinX; x <= _activeAreaMaxX; ++x)
                    _blocked[x, y] = false;
            }
        }
        /// <summary>
        /// Decodes each flat index back into x and z; clearing Modified with erosion enabled queues
        /// each sample for an erosion check, which the erosion timer handles later.
        /// </summary>
        void ClearModifiedSamplesList()
        {
            TerrainSetOperationData data = new TerrainSetOperationData(0, 0, 0, false, SampleStatus.Modified, false);
            foreach (int samplePos in _modifiedSamples)
            {
                data.sampleX = samplePos % _sizeData.NumSamplesX;
                data.sampleZ = samplePos / _sizeData.NumSamplesX;
                ExecuteSetOperation(ref setStatusOp, ref data);
            }
            _modifiedSamples.Clear();
        }
        /// <summary>
        /// Strips the Modified and Blocked bits from every sample in the grid but keeps
        /// NeedsErosionCheck; unlike the list-based clears, it queues no erosion checks and touches
        /// no lists.
        /// </summary>
        void ClearSampleStatuses()
        {
            SampleStatus[] statuses = _statuses.Data;
            SampleStatus statusesErase = SampleStatus.Modified | SampleStatus.Blocked;
            for (int i = 0; i < statuses.Length; ++i)
            {
                ref SampleStatus status = ref statuses[i];
                status &= ~statusesErase;
            }
        }
        /// <summary>
        /// Clearing NeedsErosionCheck does not queue anything new, because only Modified and
        /// Blocked clears trigger an erosion check.
        /// </summary>
        void ClearNeedErosionSamples()
        {
            TerrainSetOperationData data = new TerrainSetOperationData(0, 0, 0, false, SampleStatus.NeedsErosionCheck, false);
            foreach (Sample samplePos in _needErosionSamples)
            {
                data.sampleX = samplePos.x;
                data.sampleZ = samplePos.z;
                ExecuteSetOperation(ref setStatusOp, ref data);
            }
            _needErosionSamples.Clear();
        }

        #region Public methods
        /// <summary>
        /// Does nothing unless a height write since the last call set _isDirty. Otherwise it
        /// refreshes the terrain collider, then the Obi tracker's height data, then the Obi
        /// collider, and only after that swaps the wrapper's height buffers.
        /// </summary>
        public void _FixedUpdate()
        {
            if (_isDirty)
            {
                _internalTerrain.UpdateCollider(0f);
                ((_obiCollider.Tracker) as ObiTerrainShapeTracker).UpdateHeightData();
                _obiCollider.UpdateIfNeeded(this, null);
                _isDirty = false;
                _internalTerrain.SwapHeightBuffers();
            }
        }

        /// <summary>
        /// Inclusive on all four edges and uses world X and Z against the bounds captured in
        /// Initialize.
        /// </summary>
        public bool IsPositionOverTerrain(float x, float z)
        {
            return x >= _minX && x <= _maxX && z >= _minZ && z <= _maxZ;
        }

        /// <summary>
        /// Like the other getters, coordinates outside this tile are remapped by ref and answered
        /// by the neighbour, or with 0 if there is none. With normalized height 0.25 and MaxSizeY
        /// 40 the column is 10 units tall; a depth of 4 caps it, giving 4 * 0.5 * 0.5 = 1 at 0.5
        /// spacing.
        /// </summary>
        public float GetSampleVolume(int sampleX, int sampleZ, float depth = float.MaxValue)
        {
            DeformableTerrain neighbour;
            if (NeighbourUtils.GetNeighbourFromSample(ref _sizeData, ref _neighbourData, ref sampleX, ref sampleZ, out neighbour))
                return neighbour != null ? neighbour.GetSampleVolume(sampleX, sampleZ, depth) : 0;

            float height = _internalTerrain.GetHeight(sampleX, sampleZ) * _sizeData.MaxSizeY;
            if (height > depth)
                height = depth;

            return height * _sizeData.SampleSizeX * _sizeData.SampleSizeZ;
        }
        public float GetAccumulatedCutPercentage(int sampleX, int sampleZ)
        {
            DeformableTerrain neighbour;
            if (NeighbourUtils.GetNeighbourFromSample(ref _sizeData, ref _neighbourData, ref sampleX, ref sampleZ, out neighbour))
                return neighbour != null ? neighbour.GetAccumulatedCutPercentage(sampleX, sampleZ) : 0;

            return _accumulatedCutPercentages[sampleX, sampleZ];
        }

        public Vector2 GetGradient(int sampleX, int sampleZ)
        {
            DeformableTerrain neighbour;
            if (NeighbourUtils.GetNeighbourFromSample(ref _sizeData, ref _neighbourData, ref sampleX, ref sampleZ, out neighbour))
                return neighbour != null ? neighbour.GetGradient(sampleX, sampleZ) : Vector2.zero;

            return _gradients[sampleX, sampleZ];
        }

        /// <summary>
        /// Gives the local position (x * SampleSizeX, height, z * SampleSizeZ), with height from
        /// GetNewHeight in world units. World space adds transform.position only, with no rotation
        /// or scale, and a missing neighbour yields Vector3.zero even in world space.
        /// </summary>
        public Vector3 GetPositionFromSample(int sampleX, int sampleZ, bool worldSpace = false)
        {
            DeformableTerrain neighbour;
            if (NeighbourUtils.GetNeighbourFromSample(ref _sizeData, ref _neighbourData, ref sampleX, ref sampleZ, out neighbour))
                return neighbour != null? neighbour.GetPositionFromSample(sampleX, sampleZ, worldSpace) : Vector3.zero;

            Vector3 position = new Vector3(sampleX * _sizeData.SampleSizeX, 0.0f, sampleZ * _sizeData.SampleSizeZ);
            position.y = GetNewHeight(sampleX, sampleZ, false);
            if (worldSpace) position += transform.position;

            return position;
        }

        /// <summary>
        /// Get the terrain (rounded up, since it starts at 0) sample and offset in coordinates inside the terrain for a concrete position. 
        /// </summary>
        public void GetSampleFromPosition(float posX, float posZ, out int sampleX, out int sampleZ, out float xOffset, out float zOffset)
        {
            // Adding half a sample before flooring picks the nearest sample, and the offsets are
            // measured from that sample, so they fall roughly between -0.5 and 0.5. At 0.5
            // spacing, local x 1.3 gives (1.3 + 0.25) / 0.5 = 3.1, so sample 3 with offset 2.6 - 3
            // = -0.4. Results are not clamped to the grid.
            float sampleCoordinateX = posX - transform.position.x;
            sampleCoordinateX += _sizeData.SampleSizeX / 2;
            sampleCoordinateX /= _sizeData.SampleSizeX;
            sampleX = Mathf.FloorToInt(sampleCoordinateX);
            float sampleCoordinateZ = posZ - transform.position.z;
            sampleCoordinateZ += _sizeData.SampleSizeZ / 2;
            sampleCoordinateZ /= _sizeData.SampleSizeZ;
            sampleZ = Mathf.FloorToInt(sampleCoordinateZ);

            xOffset = (posX - transform.position.x) / _sizeData.SampleSizeX - sampleX;
            zOffset = (posZ - transform.position.z) / _sizeData.SampleSizeZ - sampleZ;
        }

        #region Heights
        /// <summary>
        /// Returns the height actually stored, which may be lower than requested after clamping or
        /// a raycast stop; SetHeightOperation and SetHeightOffsetOperation pass this back to their
        /// callers.
        /// </summary>
        float SetHeight_Internal(int sampleX, int sampleZ, float height)
        {
            height = Mathf.Clamp(height, 0f, 1f);
            float originalHeight = GetNewHeight(sampleX, sampleZ);
            float offset = height - originalHeight;
            // A change below 1e-6 returns without writing, so it neither sets the dirty flag,
            // widens the active area nor marks the sample Modified.
            if (offset > -0.000001f && offset < 0.000001f) return height;

            float reducedOffset = offset * _sizeData.MaxSizeY;

            // The upward ray starts at the sample's current world position and is as long as the
            // rise. For example, with MaxSizeY 40, rising from 0.5 to 0.6 casts 4 units; a hit at
            // 1.5 stores 0.5 + 1.499 / 40 = 0.537475.
            if (offset > 0 && growStoppingLayers != 0 && GetSampleStatus(sampleX, sampleZ, SampleStatus.Blocked))
            {
                Ray ray = new Ray(GetPositionFromSample(sampleX, sampleZ, true), Vector3.up);
                if (Physics.Raycast(ray, out var hit, reducedOffset, growStoppingLayers))
                {
                    reducedOffset = hit.distance - 0.001f;
                    height = originalHeight + reducedOffset / _internalTerrain.GetMaxHeight();
                }
            }

            // The write, dirty flag, active-area growth and Modified flag happen together, so
            // every stored change reaches the colliders, gradients and OnTerrainModified.
            _internalTerrain.SetHeight(sampleX, sampleZ, height);
            _isDirty = true;

            ActivateSample(sampleX, sampleZ);

            // The Modified flag goes through ExecuteSetOperation, so for samples near an edge
            // NeighbourUtils decides which tiles get flagged.
            TerrainSetOperationData data = new TerrainSetOperationData(sampleX, sampleZ, 0, false, SampleStatus.Modified, true);
            ExecuteSetOperation(ref setStatusOp, ref data);

            return height;
        }
        #endregion
        
        /// <summary>
        /// Widens the rectangle to cover the sample. After a reset (min = count, max = -1) the
        /// first call at (5, 7) makes it exactly 5..5 by 7..7.
        /// </summary>
        public void ActivateSample(int sampleX, int sampleZ)
        {
            if (sampleX < _activeAreaMinX) _activeAreaMinX = sampleX;
            if (sampleX > _activeAreaMaxX) _activeAreaMaxX = sampleX;
            if (sampleZ < _activeAreaMinZ) _activeAreaMinZ = sampleZ;
            if (sampleZ > _activeAreaMaxZ) _activeAreaMaxZ = sampleZ;
        }
        #region Sample custom systems
        public bool GetSampleStatus(int sampleX, int sampleZ, SampleStatus flag)
        {
            DeformableTerrain neighbour;
            if (NeighbourUtils.GetNeighbourFromSample(ref _sizeData, ref _neighbourData, ref sampleX, ref sampleZ, out neighbour))
                return neighbour != null ? neighbour.GetSampleStatus(sampleX, sampleZ, flag) : false;
            
            // True only when all bits of flag are set, so passing None always returns true.
            return (_statuses[sampleX, sampleZ] & flag) == flag;
        }
        
        /// <summary>
        /// Setting Blocked through SetStatusOperation also marks the mask, records the sample in
        /// the list and activates it. MathUtils.Dilate receives this method as its callback.
        /// </summary>
        public void BlockSample(int sampleX, int sampleZ)
        {

            TerrainSetOperationData data = new TerrainSetOperationData(sampleX, sampleZ, 0, false, SampleStatus.Blocked, true);
            ExecuteSetOperation(ref setStatusOp, ref data);
            
        }
        #endregion

        /// <summary>
        /// Get the terrain height of a given sample within the terrain.
        /// </summary>
        public float GetHeight(int sampleX, int sampleZ, bool normalized = true, bool worldSpace = false)
        {
            // Reads the wrapper's GetHeight, while GetNewHeight, used by the writers, reads
            // GetNewHeight. Unnormalized values are scaled by MaxSizeY, and world space adds only
            // the transform's Y.
            DeformableTerrain neighbour;
            if (NeighbourUtils.GetNeighbourFromSample(ref _sizeData, ref _neighbourData, ref sampleX, ref sampleZ, out neighbour))
                return neighbour != null ? neighbour.GetHeight(sampleX, sampleZ, normalized, worldSpace) : 0;

            float height = _internalTerrain.GetHeight(sampleX, sampleZ);
            if (!normalized) height *= _sizeData.MaxSizeY;
            if (worldSpace) height += transform.position.y;
            return height;
        }
        /// <summary>
        /// Get the terrain height of a given sample within the terrain.
        /// </summary>
        public float GetNewHeight(int sampleX, int sampleZ, bool normalized = true, bool worldSpace = false)
        {
            DeformableTerrain neighbour;
            if (NeighbourUtils.GetNeighbourFromSample(ref _sizeData, ref _neighbourData, ref sampleX, ref sampleZ, out neighbour))
                return neighbour != null ?neighbour.GetNewHeight(sampleX, sampleZ, normalized, worldSpace) : 0;

            // SetHeight_Internal and the offset operation read this accessor, so they see heights
            // written earlier in the same step.
            float height = _internalTerrain.GetNewHeight(sampleX, sampleZ);
            if (!normalized) height *= _sizeData.MaxSizeY;
            if (worldSpace) height += transform.position.y;
            return height;
        }
        public float GetTerrainTopPos(bool worldPosition = false)
        {
            float topPos = _internalTerrain.GetBounds().max.y;
            if (worldPosition) topPos += transform.position.y;
            
            // When the renderer has visual merge enabled, the reported top is lowered by its
            // visual merge distance; without a TerrainRenderer the raw bounds top is used.
            if(_terrainRenderer != null && _terrainRenderer.enableVisualMerge)
                topPos -= _terrainRenderer.visualMergeDistance;
            
            return topPos;
        }
        /// <summary>
        /// Cut only lowers ground: it returns at once if the current height is already at or below
        /// the target. The removed thickness becomes a particle column, and the generator's
        /// returned percentage is stored for the sample's next cut.
        /// </summary>
        public void Cut(List<Manager.BornParticleData> pendingParticlesData, int sampleX, int sampleZ, float height, bool isNormalized = true)
        {
            float currentHeight = GetHeight(sampleX, sampleZ, isNormalized);

            if (currentHeight <= height)
                return;

            TerrainSetOperationData data = new TerrainSetOperationData(sampleX, sampleZ, height, isNormalized, SampleStatus.None, false);
            // The height operation returns the stored height in the caller's units, not an offset.
            // Cutting from 10 to 6 returns 6, so the column below is built for 10 - 6 = 4.
            float heightOffset = ExecuteSetOperation(ref setHeightOp, ref data);
            if (dustParticleSystem)
                if (UnityEngine.Random.Range(0f, 1f) < dustProbabilityOnCut)
                    CreateDust(sampleX, sampleZ);

            float accumulatedHeightPercentage = _particleGenerator.CreateParticleColumn(pendingParticlesData, sampleX, sampleZ, currentHeight - heightOffset, GetAccumulatedCutPercentage(sampleX, sampleZ), isNormalized, 0f);
            // Reuses data, whose coordinates ExecuteSetOperation restored, so the percentage lands
            // on the same sample.
            data.value = accumulatedHeightPercentage;
            ExecuteSetOperation(ref setAccumulatedHeightPercentageOp, ref data);
        }

        /// <summary>
        /// Each call creates a new copy of the dust system, parented to this tile at the sample's
        /// world position.
        /// </summary>
        public void CreateDust(int sampleX, int sampleZ)
        {
            ParticleSystem dust = Instantiate(dustParticleSystem, GetPositionFromSample(sampleX, sampleZ, true), Quaternion.identity, transform);
            ParticleSystem.MainModule mainModule = dust.main;
            // Jitters the lifetime by up to one second either way, around the template's constant
            // lifetime.
            mainModule.startLifetime = mainModule.startLifetime.constant + UnityEngine.Random.Range(-1f, 1f);
            dust.Play();
        }

        /// <summary>
        /// Unlike Cut, this leaves the height and the stored percentage unchanged. It reads
        /// _accumulatedCutPercentages directly without neighbour lookup, so the sample must lie
        /// inside this tile.
        /// </summary>
        public void CreateParticleColumn(List<Manager.BornParticleData> particleData, int sampleX, int sampleZ, float height, bool isNormalized = true, float heightOffset = 0.0f)
        {
            _particleGenerator.CreateParticleColumn(particleData, sampleX, sampleZ, height, _accumulatedCutPercentages[sampleX,sampleZ], isNormalized, heightOffset);
        }

        public void NotifyParticlesImpact(IParticleManager particleMgr, Manager.ContactData[] contactData, int[] contactIndices, int start, int end)
        {
            if (OnParticleContact != null)
                OnParticleContact(particleMgr, contactData, contactIndices, start, end);
        }

        #endregion

        #region ProcessMethods
        /// <summary>
        /// The wait is checked before the timer advances. With a wait of 2 and steps of 0.02,
        /// erosion runs about once every 2 seconds plus one step, and only when samples are queued.
        /// The timer resets even when the queue is empty.
        /// </summary>
        void ProcessNeedErosionSamples()
        {
            if (!enableErosion) return;

            if (_erosionTimeCounter > erosionWaitTime)
            {
                _erosionTimeCounter = 0f;
                if (_needErosionSamples.Count > 0)
                {
                    _eroder.ErodeTerrain(_needErosionSamples);
                    ClearNeedErosionSamples();
                }
            }
            _erosionTimeCounter += Time.fixedDeltaTime;
        }

        /// <summary>
        /// Raises the event only when samples changed, then clears the list and their Modified
        /// flags, which also queues erosion checks when erosion is enabled.
        /// </summary>
        void ProcessModifiedSamples()
        {
            //We have to notify the manager so it can recraft the terrains at the end of the frame
            if (_modifiedSamples.Count > 0)
            {
                ModifiedTerrainData modifiedData = new ModifiedTerrainData(Id, _modifiedSamples);
                if (OnTerrainModified != null)
                    OnTerrainModified.Invoke(modifiedData);
            }
            ClearModifiedSamplesList();
        }

        /// <summary>
        /// Runs after the modifiers, so it sees the samples they blocked this step. The active
        /// rectangle is grown by blockedSamplesGrow and clamped to the grid: X 10..12 with a grow
        /// of 2 becomes 8..14. It is then dilated with BlockSample as the callback.
        /// </summary>
        void ProcessBlockedSamples()
        {
            if (_blockedSamples.Count <= 0) return;

            // Grow min and max sample positions
            int minX = Mathf.Max(_activeAreaMinX - blockedSamplesGrow, 0);
            int maxX = Mathf.Min(_activeAreaMaxX + blockedSamplesGrow, _sizeData.NumSamplesX - 1);
            int minZ = Mathf.Max(_activeAreaMinZ - blockedSamplesGrow, 0);
            int maxZ = Mathf.Min(_activeAreaMaxZ + blockedSamplesGrow, _sizeData.NumSamplesZ - 1);

            // Guards against an empty rectangle; when it is empty the clamped minimum can exceed
            // the maximum.
            if (minX <= maxX && minZ <= maxZ)
                MathUtils.Dilate(ref _blocked, ref _blockedAux, minX, minZ, maxX, maxZ, blockedSamplesGrow, BlockSample);
        }

        /// <summary>
        /// Central differences scaled by 1 / (2 * SampleSizeX), with SampleSizeX used for the Z
        /// direction too. Left minus right at 0.5 spacing: 3 and 2 give (3 - 2) * 1 = 1. A partial
        /// update covers only the active rectangle and does nothing when it is empty.
        /// </summary>
        void UpdateGradients(bool fullUpdate = false)
        {
            float leftHeight, middleHeight, rightHeight, topHeight, bottomHeight;
            Vector2 gradient;

            float increment = 1f / (_sizeData.SampleSizeX * 2);


            // Calculate x gradients
            for (int y = fullUpdate ? 0 : _activeAreaMinZ; y <= (fullUpdate ? _sizeData.NumSamplesZ - 1 : _activeAreaMaxZ); ++y)
            {
                // The window starts one sample outside the range. GetNewHeight answers that sample
                // from a neighbour tile, or with 0 where none exists, which makes border slopes
                // steep.
                leftHeight = GetNewHeight((fullUpdate ? 0 : _activeAreaMinX) - 1, y, false);
                middleHeight = GetNewHeight(fullUpdate ? 0 : _activeAreaMinX, y, false);
                for (int x = fullUpdate ? 0 : _activeAreaMinX; x <= (fullUpdate ? _sizeData.NumSamplesX - 1 : _activeAreaMaxX); ++x)
                {
                    rightHeight = GetNewHeight(x + 1, y, false);
                    float newGradient = (leftHeight - rightHeight) * increment;
                    gradient = _gradients[x, y];
                    gradient.x = newGradient;
                    _gradients[x, y] = gradient;
                    // Slides the three-sample window one step along, so each height is read once
                    // per row.
                    leftHeight = middleHeight;
                    middleHeight = rightHeight;
                }
            }

            // Calculate z gradients
            for (int x = fullUpdate ? 0 : _activeAreaMinX; x <= (fullUpdate ? _sizeData.NumSamplesX - 1 : _activeAreaMaxX); ++x)
            {
                // The same sliding window runs along Z, with row -1 and row NumSamplesZ answered
                // by neighbours or as 0.
                topHeight = GetNewHeight(x, (fullUpdate ? 0 : _activeAreaMinZ) - 1, false);
                middleHeight = GetNewHeight(x, fullUpdate ? 0 : _activeAreaMinZ, false);
                for (int y = fullUpdate ? 0 : _activeAreaMinZ; y <= (fullUpdate ? _sizeData.NumSamplesZ - 1 : _activeAreaMaxZ); ++y)
                {
                    bottomHeight = GetNewHeight(x, y + 1, false);

                    float newGradient = (topHeight - bottomHeight) * increment;
                    gradient = _gradients[x, y];
                    gradient.y = newGradient;
                    _gradients[x, y] = gradient;
                    topHeight = middleHeight;
                    middleHeight = bottomHeight;
                }
            }
        }

        void ResetActiveArea()
        {
            _activeAreaMinX = _sizeData.NumSamplesX;
            _activeAreaMinZ = _sizeData.NumSamplesZ;
            _activeAreaMaxX = -1;
            _activeAreaMaxZ = -1;
        }

        /// <summary>
        /// Erosion runs before the Modified and Blocked clears, so checks queued by those clears
        /// wait for the next timer period. The Blocked clear uses the active rectangle, so the
        /// reset has to come last.
        /// </summary>
        public void EndOfFrameActionsPreModifiers()
        {
            ProcessNeedErosionSamples();
            ProcessModifiedSamples();

            ClearBlockedSamplesList();
            // Catches Modified and Blocked bits that were not reached through the lists and drops
            // them without queuing erosion.
            ClearSampleStatuses();

            _LODUpdateDelayCounter -= Time.fixedDeltaTime;
            if (_LODUpdateDelayCounter <= 0)
            {
                _LODUpdateDelayCounter = LODUpdateDelay;
                _internalTerrain.UpdateLODandVegetation();
            }

            ResetActiveArea();
        }
        /// <summary>
        /// Must follow the modifiers and precede the next pre-modifier step, which clears the
        /// blocked list this depends on.
        /// </summary>
        public void EndOfFrameActionsPostModifiers()
        {
            ProcessBlockedSamples();
        }
        #endregion

        #region Behaviours methods
        /// <summary>
        /// Only caches components; the terrain is unusable until Initialize runs.
        /// </summary>
        void Awake()
        {
            _obiCollider = GetComponent<ObiCollider>();
            _collider = GetComponent<TerrainCollider>();
            _internalTerrain = GetComponent<TerrainWrapper>();
            _terrainRenderer = GetComponent<TerrainRenderer>();
        }
        /// <summary>
        /// Editor-side clamping that backs up the Min and Range attributes for values typed in or
        /// set by script.
        /// </summary>
        void OnValidate()
        {
            if (compactionDepth < 0f) compactionDepth = 0f;
            if (minimumDistanceOnContact < 0f) minimumDistanceOnContact = 0f;
            if (growVoidRatio < 0f) growVoidRatio = 0f;
        }

        /// <summary>
        /// Unity also calls a method named Reset in the editor when the component is added or
        /// reset, possibly before Awake, so the null-conditional call skips a missing wrapper.
        /// </summary>
        internal void Reset()
        {
            _internalTerrain?.Reset();
        }

        /// <summary>
        /// Enter and stay both route to OnCollision, so a compactor keeps compacting every physics
        /// step it stays in contact.
        /// </summary>
        void OnCollisionEnter(Collision collision)
        {
            OnCollision(collision);
        }

        void OnCollisionStay(Collision collision)
        {
            OnCollision(collision);
        }
        /// <summary>
        /// Ignores contacts until Initialize has run, while compaction is disabled, or when the
        /// other collider has no TerrainModifier of type COMPACTOR.
        /// </summary>
        void OnCollision(Collision collision)
        {
            if (!_isInitialized)
                return;

            if (!enableCompaction)
                return;

            TerrainModifier modifier = collision.collider.GetComponent<TerrainModifier>();

            if (modifier == null || modifier.ModifierType != TerrainModifier.Type.COMPACTOR)
                return;

            _compactor.OnContact(modifier, collision);
        }
        /// <summary>
        /// Recomputes gradients each rendered frame, but only over the active rectangle, which the
        /// end-of-frame step resets.
        /// </summary>
        void Update()
        {
            if (!_isInitialized)
                return;

            UpdateGradients();
        }

        /// <summary>
        /// Destroys the emitter's material together with this tile.
        /// </summary>
        void OnDestroy()
        {
            if (_obiEmitter != null && _obiEmitter.EmitterMaterial != null)
                DestroyImmediate(_obiEmitter.EmitterMaterial);
        }
        #endregion

        public struct Sample
        {
            public int x;
            public int z;
            public Sample(int x, int z)
            {
                this.x = x;
                this.z = z;
            }
        }

        /// <summary>
        /// Flags combine, so one sample can be Modified, Blocked and awaiting erosion at once;
        /// GetSampleStatus tests each bit separately.
        /// </summary>
        [Flags]
        public enum SampleStatus
        {
            None = 0,
            Modified = 1 << 0,
            NeedsErosionCheck = 1 << 1,
            Blocked = 1 << 2
        }

        #region Set operations
        /// <summary>
        /// Always returns 0. A request that matches the current bit does nothing, which keeps
        /// duplicates out of the lists. Setting Blocked or NeedsErosionCheck also records and
        /// activates the sample, and setting Modified records its flat index. Clearing Modified or
        /// Blocked with erosion enabled sets NeedsErosionCheck on the same tile, without neighbour
        /// routing.
        /// </summary>
        public class SetStatusOperation : ITerrainSetOperation
        {
            public float Execute(DeformableTerrain terrain, ref SizeDataStruct sizes, ref NeighbourDataStruct neighbours, TerrainSetOperationData data)
            {
                bool setOperation = data.newStatus != terrain.GetSampleStatus(data.sampleX, data.sampleZ, data.statusFlag);
                if (!setOperation) return 0f;

                if (data.newStatus)
                {
                    terrain._statuses[data.sampleX, data.sampleZ] |= data.statusFlag;

                    switch (data.statusFlag)
                    {
                        case SampleStatus.Blocked:
                            terrain._blocked[data.sampleX, data.sampleZ] = true;
                            terrain._blockedSamples.Add(new Sample(data.sampleX, data.sampleZ));
                            terrain.ActivateSample(data.sampleX, data.sampleZ);
                            break;
                        case SampleStatus.NeedsErosionCheck:
                            // For samples NeighbourUtils says touch the top or right neighbour,
                            // the bit just set is XORed back off, so this tile neither keeps the
                            // flag nor queues the sample.
                            if (NeighbourUtils.IsAffectingTopOrRightNeighbours(ref sizes, ref neighbours, data.sampleX, data.sampleZ))
                                terrain._statuses[data.sampleX, data.sampleZ] ^= data.statusFlag;
                            else
                            {
                                terrain._needErosionSamples.Add(new Sample(data.sampleX, data.sampleZ));
                                terrain.ActivateSample(data.sampleX, data.sampleZ);
                            }
                            break;
                        case SampleStatus.Modified:
                            terrain._modifiedSamples.Add(data.sampleZ * terrain.SizeData.NumSamplesX + data.sampleX);
                            break;
                    }
                }
                else
                {
                    // Only clears the bit; list entries are removed by the Clear methods that call
                    // this.
                    terrain._statuses[data.sampleX, data.sampleZ] &= ~data.statusFlag;

                    if (terrain.enableErosion && (data.statusFlag == SampleStatus.Modified || data.statusFlag == SampleStatus.Blocked))
                    {
                        TerrainSetOperationData newData = new TerrainSetOperationData(data.sampleX, data.sampleZ, 0f, false, SampleStatus.NeedsErosionCheck, true);
                        Execute(terrain, ref sizes, ref neighbours, newData);
                    }
                }

                return 0f;
            }
        }

        public class SetAccumulatedHeightPercentageOperation : ITerrainSetOperation
        {
            public float Execute(DeformableTerrain terrain, ref SizeDataStruct sizes, ref NeighbourDataStruct neighbours, TerrainSetOperationData data)
            {
                if (data.sampleX < 0 || data.sampleX > sizes.NumSamplesX ||
                    data.sampleZ < 0 || data.sampleZ > sizes.NumSamplesZ)
                    return 0;

                // Stores the value as given; there is no clamping or neighbour lookup here.
                terrain._accumulatedCutPercentages[data.sampleX, data.sampleZ] = data.value;
                return 0;
            }
        }

        /// <summary>
        /// Converts a world height to normalized units, stores it through SetHeight_Internal, and
        /// returns the height actually written in the caller's units. With MaxSizeY 40, a value of
        /// 6 becomes 0.15 and comes back as 6 unless clamped or stopped.
        /// </summary>
        public class SetHeightOperation : ITerrainSetOperation
        {
            public float Execute(DeformableTerrain terrain, ref SizeDataStruct sizes, ref NeighbourDataStruct neighbours, TerrainSetOperationData data)
            {
                if (data.sampleX < 0 || data.sampleX > sizes.NumSamplesX ||
                    data.sampleZ < 0 || data.sampleZ > sizes.NumSamplesZ)
                    return 0;

                float height = data.value;
                if (!data.normalized) height /= sizes.MaxSizeY;

                height = terrain.SetHeight_Internal(data.sampleX, data.sampleZ, height);
                return data.normalized ? height : height * sizes.MaxSizeY;
            }
        }
        /// <summary>
        /// Returns the offset actually applied after clamping and any raycast stop. From 0.95, an
        /// offset of +0.1 clamps to 1, so 0.05 comes back, or 2 units at MaxSizeY 40 when
        /// unnormalized.
        /// </summary>
        public class SetHeightOffsetOperation : ITerrainSetOperation
        {
            public float Execute(DeformableTerrain terrain, ref SizeDataStruct sizes, ref NeighbourDataStruct neighbours, TerrainSetOperationData data)
            {
                if (data.sampleX < 0 || data.sampleX > sizes.NumSamplesX ||
                    data.sampleZ < 0 || data.sampleZ > sizes.NumSamplesZ)
                    return 0;


                float offset = data.value;

                // A near-zero offset returns as is, without reading or writing the height.
                if (offset < 0.000001f && offset > -0.0000001f)
                    return offset;

                if (!data.normalized)
                    offset /= sizes.MaxSizeY;

                float height = terrain.GetNewHeight(data.sampleX, data.sampleZ);
                float newHeight = terrain.SetHeight_Internal(data.sampleX, data.sampleZ, height + offset);

                offset = newHeight - height;

                return !data.normalized ? offset * sizes.MaxSizeY : offset;
            }
        }

        /// <summary>
        /// Treats data.value as a height reduction. It computes a void ratio for going from the
        /// current height down by that amount and hands it to the Compactor; the stored height is
        /// not changed here.
        /// </summary>
        public class SetVoidRatioOperation : ITerrainSetOperation
        {
            public float Execute(DeformableTerrain terrain, ref SizeDataStruct sizes, ref NeighbourDataStruct neighbours, TerrainSetOperationData data)
            {
                if (data.sampleX < 0 || data.sampleX > sizes.NumSamplesX ||
                    data.sampleZ < 0 || data.sampleZ > sizes.NumSamplesZ)
                    return 0;

                float height = terrain.GetNewHeight(data.sampleX, data.sampleZ);
                float reduceHeight = data.value;
                if (!data.normalized) reduceHeight /= sizes.MaxSizeY;

                float newVoidRatio = Compactor.CalculateNewVoidRatio(terrain, data.sampleX, data.sampleZ, height - reduceHeight, height);

                terrain._compactor.SetVoidRatio(data.sampleX, data.sampleZ, newVoidRatio);

                return 0;
            }
        }
        #endregion
    }
}
