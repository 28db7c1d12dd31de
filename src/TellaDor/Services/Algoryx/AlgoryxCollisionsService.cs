/*
 * Routes AGX contact events to game-level listeners. Scenery rigid bodies with a MultiTag are
 * indexed by the hash of their native UUID, and each listener registers enter, stay or exit
 * callbacks under the hash of its own rigid body. One CollisionListener, attached to the native
 * simulation in InitializeInScene, feeds impacts, contacts and separations back here. Each event
 * tries the first body as listener and the second as scenery, then the reverse, and calls back
 * only when the scenery's tags match the listener's CollisionWith list. The listener's
 * CanInvokeCallback is set only once the orchestrator's load has completed, whichever happens
 * first.
 */
namespace TellaDor.Services.Algoryx
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using AGXUnity;
    using VehicleDynamics.AGX;
    using TellaDor.Services.Orchestrator.Plugins;
    using TellaDor.Services.Orchestrator.Plugins.AlgorixPlugin;
    using UnityEngine;
    using Zenject;
    using Object = UnityEngine.Object;
    using TellaDor.Services.Algoryx.Plugins;

    public class AlgoryxCollisionsService : IAlgoryxCollisionsService
    {
        #region INIT
        /// <summary>
        /// The scenery index is not created here: it is built by InitializeInScene, so dynamic
        /// rigid body registration needs that call first.
        /// </summary>
        public AlgoryxCollisionsService()
        {
            _registeredListenersFromRigidbodies = new Dictionary<uint, ICollisionable>();
            _impactDictionary = new Dictionary<uint, CollisionCallbackInfo>();
            _contactDictionary = new Dictionary<uint, CollisionCallbackInfo>();
            _separationDictionary = new Dictionary<uint, SeparationCallbackInfo>();
            _collisionListeners = new List<CollisionListener>();
        }
        [Inject]
        void Construct(IOrchestrator orchestrator, [InjectOptional]IAlgorixEnablerPlugin algoryxEnablerPlugin, [InjectOptional] List<IAlgoryxCollisionPlugin> plugins)
        {
            _orchestrator = orchestrator;
            _algoryxEnablerPlugin = algoryxEnablerPlugin;
            _pluginList = plugins;
            // The handler unsubscribes itself, so it runs once.
            _orchestrator.OnLoadComplete += HandleOnSimulationReady;
        }
        #endregion

        #region SCENE / EXERCISE

        public event OrchestratorPluginEvent OnPluginInitialized;
        public event OrchestratorPluginEvent OnPluginDisposed;
        public event OrchestratorPluginErrorEvent OnPluginError;
        public string ServiceName => "AlgoryxCollisionService";
        public bool IsServiceReady { get; private set; }
        public event ServiceReady OnServiceReady;
        public event ServiceInitializationFailed OnServiceFailed;
        [SerializeField]
        private float _collisionMinSpeed = 0.01f;
        IAlgorixEnablerPlugin _algoryxEnablerPlugin;

        Simulation _simulation;

        private List<CollisionListener> _collisionListeners;

        /// <summary>
        /// Keyed by the listener body's UUID hash; a body holds one entry per dictionary, and a new
        /// registration replaces it.
        /// </summary>
        private Dictionary<uint, CollisionCallbackInfo> _impactDictionary;
        private Dictionary<uint, CollisionCallbackInfo> _contactDictionary;
        private Dictionary<uint, SeparationCallbackInfo> _separationDictionary;

        /// <summary>
        /// Shared by enter and stay registrations and read by separation handling, which needs an
        /// entry here to find the listener.
        /// </summary>
        private Dictionary<uint, ICollisionable> _registeredListenersFromRigidbodies;
        /// <summary>
        /// Scenery bodies keyed by UUID hash; created by RegisterSceneryShapes and set to null at
        /// exercise end.
        /// </summary>
        private Dictionary<uint, SceneRigidbody> _registeredSceneRigidbodies;
        private IEnumerable<IAlgoryxCollisionPlugin> _pluginList;
        private IOrchestrator _orchestrator;

        /// <summary>
        /// Struct to store info about a collision event
        /// </summary>
        private struct CollisionCallbackInfo
        {
            public ICollisionable Collisionable;
            public Func<double, GameObject, GameObject, agxCollide.GeometryContact, Tags[], agxSDK.ContactEventListener.KeepContactPolicy> Callback;

            public CollisionCallbackInfo(ICollisionable collisionable, Func<double, GameObject, GameObject, agxCollide.GeometryContact, Tags[], agxSDK.ContactEventListener.KeepContactPolicy> callback)
            {
                Collisionable = collisionable;
                Callback = callback;
            }
        }

        /// <summary>
        /// Struct to store info about a separation event
        /// </summary>
        private struct SeparationCallbackInfo
        {
            public agx.RigidBody RigidBodyAGXUnity;
            public Func<double, GameObject, GameObject, agxCollide.GeometryPair, bool> CallBack;

            public SeparationCallbackInfo(agx.RigidBody rb, Func<double, GameObject, GameObject, agxCollide.GeometryPair, bool> callback)
            {
                RigidBodyAGXUnity = rb;
                CallBack = callback;
            }
        }

        /// <summary>
        /// Pairs an AGXUnity body with its tags, for matching and for reporting its GameObject.
        /// </summary>
        private struct SceneRigidbody
        {
            public RigidBody RigidBody;
            public MultiTag Tags;

            public SceneRigidbody(RigidBody rigidBody, MultiTag tags)
            {
                RigidBody = rigidBody;
                Tags = tags;
            }
        }
        CollisionListener _agxCollisionListener;
        /// <summary>
        /// Remembers that loading completed before the listener existed.
        /// </summary>
        bool _canStartToListen;

        public void InitializeInScene(IExerciseConfiguration exerciseConfiguration)
        {
            // A present but disabled enabler signals ready without setting IsServiceReady or
            // attaching any listener.
            if (_algoryxEnablerPlugin != null && !_algoryxEnablerPlugin.IsEnabled)
            {
                OnServiceReady?.Invoke(this);
                return;
            }
            // With no enabler plugin the Simulation singleton is used.
            _simulation = _algoryxEnablerPlugin == null ? UniqueGameObject<Simulation>.Instance : _algoryxEnablerPlugin.AGXSimulation;
            RegisterSceneryShapes();
            _agxCollisionListener = new CollisionListener(ImpactCallback, SeparationCallback, ContactCallback);
            // Covers load completing before this call; HandleOnSimulationReady covers the other
            // order.
            if (_canStartToListen)
                _agxCollisionListener.CanInvokeCallback = true;

            // Listen for impacts, contacts and separations
            _agxCollisionListener.setMask((int)(agxSDK.ContactEventListener.ActivationMask.IMPACT | agxSDK.ContactEventListener.ActivationMask.CONTACT | agxSDK.ContactEventListener.ActivationMask.SEPARATION));
            // These may have been set to null by OnExerciseEndInScene, so a later exercise can
            // initialize again.
            _collisionListeners = _collisionListeners ?? new List<CollisionListener>();
            _registeredListenersFromRigidbodies = _registeredListenersFromRigidbodies ?? new Dictionary<uint, ICollisionable>();
            _collisionListeners.Add(_agxCollisionListener);

            _simulation.Native.addEventListener(_agxCollisionListener);
            IsServiceReady = true;
            OnServiceReady?.Invoke(this);
        }

        public void FinalizeInScene()
        {

        }

        public void OnExerciseEndInScene()
        {
            // Every listener is detached from the native simulation before the lists are dropped,
            // and the rigid body registries are set to null until the next InitializeInScene.
            IsServiceReady = false;
            if (_collisionListeners != null)
            {
                foreach (var collisionListener in _collisionListeners)
                {
                    _simulation.Native.removeEventListener(collisionListener);
                }
                _collisionListeners.Clear();
                _collisionListeners = null;
            }

            _registeredListenersFromRigidbodies?.Clear();
            _registeredSceneRigidbodies?.Clear();
            _registeredListenersFromRigidbodies = null;
            _registeredSceneRigidbodies = null;
        }

        private void RegisterSceneryShapes()
        {
            // Only bodies whose GameObject carries a MultiTag are indexed; a repeated hash
            // overwrites the earlier entry.
            RigidBody[] allRigidbodies = Object.FindObjectsOfType<RigidBody>();
            _registeredSceneRigidbodies = new Dictionary<uint, SceneRigidbody>();
            if (allRigidbodies.Length != 0)
            {
                for (int i = 0; i < allRigidbodies.Length; i++)
                {
                    // GetInitialized is used so that Native exists before its UUID is read.
                    RigidBody rigidBody = allRigidbodies[i].GetInitialized<RigidBody>();
                    uint id = rigidBody.Native.getUuid().hash();
                    MultiTag tags = rigidBody.GetComponent<MultiTag>();
                    if (tags != null)
                    {
                        _registeredSceneRigidbodies[id] = new SceneRigidbody(rigidBody, tags);
                        Debug.Log($"Registered go [{tags.gameObject.name}]");
                    }
                }
            }
        }
        #endregion

        #region Scene Rigidbodies Collisions

        public bool RegisterDynamicRigidBody(RigidBody rigidBody, MultiTag tags)
        {
            if (rigidBody == null || tags == null)
                return false;
            RigidBody newRigidBody = rigidBody.GetInitialized<RigidBody>();
            uint id = newRigidBody.Native.getUuid().hash();
            // Returns false on null arguments, otherwise the result of AddWithCheck.
            return _registeredSceneRigidbodies.AddWithCheck(id, new SceneRigidbody(newRigidBody, tags));
        }

        public void DesregisterDynamicRigidBody(RigidBody rigidBody)
        {
            if (rigidBody == null)
                return;
            RigidBody newRigidBody = rigidBody.GetInitialized<RigidBody>();
            var id = newRigidBody.Native.getUuid().hash();
            _registeredSceneRigidbodies.RemoveWithCheck(id);
        }

        /// <summary>
        /// Plugins are asked in list order and the first non-null answer is returned; null when no
        /// plugins were injected.
        /// </summary>
        public T GetPlugin<T>() where T : class
        {
            if (_pluginList == null)
                return null;

            foreach (var algoryxCollisionPlugin in _pluginList)
            {
                var plugin = algoryxCollisionPlugin.GetPlugin<T>();
                if (plugin != null)
                    return plugin;
            }

            return null;
        }

        /// <summary>
        /// Registers a function to be called to manage the collision event when it occurs.
        /// </summary>
        /// <param name="collisionable">Component whose rigidbody is listened to</param>
        /// <param name="callback">The function to call when a collision occurs at the rigidbody. 
        /// The function signature should be similar to the following:
        /// KeepContactPolicy Callback(double t, GameObject comp1, GameObject col1, GeometryContact contactInfo, Tags[] tags)
        /// </param>
        public void AddEnterListener(ICollisionable collisionable, Func<double, GameObject, GameObject, agxCollide.GeometryContact, Tags[], agxSDK.ContactEventListener.KeepContactPolicy> callback)
        {
            // Also records the listener in the shared map that separation handling reads.
            RegisterToDictionary(collisionable, callback, _impactDictionary);
        }

        public void RemoveEnterListener(ICollisionable collisionable)
        {
            // Only the enter callback is removed; the shared listener map keeps its entry.
            UnRegisterFromDictionary(collisionable, _impactDictionary);
        }

        public void AddStayListener(ICollisionable collisionable, Func<double, GameObject, GameObject, agxCollide.GeometryContact, Tags[], agxSDK.ContactEventListener.KeepContactPolicy> callback)
        {
            RegisterToDictionary(collisionable, callback, _contactDictionary);
        }

        public void RemoveStayListener(ICollisionable collisionable)
        {
            UnRegisterFromDictionary(collisionable, _contactDictionary);
        }

        /// <summary>
        /// One exit callback per body; a second call replaces the first.
        /// </summary>
        public void AddExitListener(ICollisionable collisionable, Func<double, GameObject, GameObject, agxCollide.GeometryPair, bool> callback)
        {
            var rigidBody = collisionable.Rigidbody.Native;
            var uid = rigidBody.getUuid().hash();

            _separationDictionary[uid] = new SeparationCallbackInfo
            (
                rb: rigidBody,
                callback: callback
            );
        }

        public void RemoveExitListener(ICollisionable collisionable)
        {
            var rigidBody = collisionable.Rigidbody.Native;
            if(rigidBody == null) return;
            var dictionary = _separationDictionary;
            if(dictionary == null) return;
            dictionary.RemoveWithCheck(rigidBody.getUuid().hash());
        }

        private agxSDK.ContactEventListener.KeepContactPolicy ImpactCallback(double t, agxCollide.GeometryContact contactInfo)
        {
            return CallCollisionCallback(t, contactInfo, _impactDictionary);
        }

        /// <summary>
        /// Contact events go through the contact dictionary, so stay listeners are read here.
        /// </summary>
        private agxSDK.ContactEventListener.KeepContactPolicy ContactCallback(double t, agxCollide.GeometryContact contactInfo)
        {
            return CallCollisionCallback(t, contactInfo, _contactDictionary);
        }

        /// <summary>
        /// The null checks log, and the separation is ignored when either geometry or rigidbody is
        /// missing.
        /// </summary>
        private bool SeparationCallback(double t, agxCollide.GeometryPair contactInfo)
        {
            if (contactInfo.first == null)
            {
                Debug.LogWarning(GetType() + " First geometry pair in separation is null");
            }
            else
            {
                if (contactInfo.first.getRigidBody() == null)
                {
                    Debug.LogWarning(GetType() + " Geometry pair in " + contactInfo.first.getName() + " does not have a rigid body");
                }
            }

            if (contactInfo.second == null)
            {
                Debug.LogWarning(GetType() + " Second geometry pair in separation is null");
            }
            else
            {
                if (contactInfo.second.getRigidBody() == null)
                {
                    Debug.LogWarning(GetType() + " Geometry pair in " + contactInfo.second.getName() + " does not have a rigid body");
                }
            }

            if (contactInfo.first?.getRigidBody() == null || contactInfo.second?.getRigidBody() == null)
                return true;
            // Both bodies are present here, so each can be looked up as listener or as scenery.
            uint firstRbUid = contactInfo.first.getRigidBody().getUuid().hash();
            uint secondRbUid = contactInfo.second.getRigidBody().getUuid().hash();

            // Every path returns true, so this value does not depend on whether a callback
            // matched.
            if (CheckSeparationAndInvoke(t, contactInfo, firstRbUid, secondRbUid))
                return true;

            if (CheckSeparationAndInvoke(t, contactInfo, secondRbUid, firstRbUid))
                return true;

            return true;
        }

        /// <summary>
        /// Calls the exit callback only when id has one and a registered listener, sceneRbId is
        /// indexed scenery, and the scenery tags include any of the listener's CollisionWith tags.
        /// Otherwise false, which lets the caller try the swapped order.
        /// </summary>
        private bool CheckSeparationAndInvoke(double t, agxCollide.GeometryPair contactInfo, uint id, uint sceneRbId)
        {
            if (_separationDictionary.ContainsKey(id) && _registeredListenersFromRigidbodies.TryGetValue(id, out var collisionable))
            {
                // Skipped if the id has a separation listener but no enter or stay registration.
                GameObject firstGameObject = collisionable.GameObject;
                GameObject secondGameObject = null;
                if (_registeredSceneRigidbodies.ContainsKey(sceneRbId))
                {
                    var sceneRigidbody = _registeredSceneRigidbodies[sceneRbId];
                    secondGameObject = sceneRigidbody.RigidBody.gameObject;
                    var tags = sceneRigidbody.Tags;
                    if (tags.ContainsAnyTagInList(collisionable.CollisionWith)) {
                        return _separationDictionary[id].CallBack.Invoke(t, firstGameObject, secondGameObject, contactInfo);
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Whichever order matches first decides the policy. For example, if body 0 is tagged
        /// scenery and body 1 the listener, the first try fails and the swapped one invokes.
        /// KEEP_CONTACT is returned when neither matches.
        /// </summary>
        private agxSDK.ContactEventListener.KeepContactPolicy CallCollisionCallback(double t, agxCollide.GeometryContact contactInfo, Dictionary<uint, CollisionCallbackInfo> callbacksDictionary)
        {
            var first = contactInfo.rigidBody(0);
            var second = contactInfo.rigidBody(1);

            if (ChecksRigidBodyAndInvoke(t, contactInfo, first, second, callbacksDictionary, out var keepContactPolicy)) return keepContactPolicy;

            if (ChecksRigidBodyAndInvoke(t, contactInfo, second, first, callbacksDictionary, out keepContactPolicy)) return keepContactPolicy;

            return agxSDK.ContactEventListener.KeepContactPolicy.KEEP_CONTACT;
        }

        /// <summary>
        /// Returns true once a listener, scenery entry and tag match are found, even when no
        /// callback runs; keepContactPolicy then stays KEEP_CONTACT and the swapped order is not
        /// tried.
        /// </summary>
        private bool ChecksRigidBodyAndInvoke(double t, agxCollide.GeometryContact contactInfo, agx.RigidBody componentRigidbody,
            agx.RigidBody sceneRigidbody, Dictionary<uint, CollisionCallbackInfo> callbacksDictionary, out agxSDK.ContactEventListener.KeepContactPolicy keepContactPolicy)
        {
            var isCargoCollision = false;
            CargoCollisionListenerAGX cargoListener = null;
            keepContactPolicy = agxSDK.ContactEventListener.KeepContactPolicy.KEEP_CONTACT;
            if (callbacksDictionary.ContainsKey(componentRigidbody.getUuid().hash()))
            {
                var collisionable = _registeredListenersFromRigidbodies[componentRigidbody.getUuid().hash()];
                isCargoCollision = collisionable is CargoCollisionListenerAGX;
                if (isCargoCollision)
                {
                    cargoListener = (CargoCollisionListenerAGX) collisionable;
                }
                GameObject firstGameObject = collisionable.GameObject;
                if (_registeredSceneRigidbodies.ContainsKey(sceneRigidbody.getUuid().hash()))
                {
                    var sceneObject = _registeredSceneRigidbodies[sceneRigidbody.getUuid().hash()];
                    GameObject secondGameObject = sceneObject.RigidBody.gameObject;

                    var tags = sceneObject.Tags;
                    // The matched tags are passed on to the callback.
                    var tagsMatched = tags.GetAnyTagInLists(collisionable.CollisionWith).ToArray();
                    if(tagsMatched?.Length > 0)
                    {
                        var relativeVelocityLength = contactInfo.calculateRelativeVelocity().length();
                        var geometry0 = contactInfo.geometry(0);
                        var geometry1 = contactInfo.geometry(1);
                        var isSensor0 = geometry0.isSensor();
                        var isSensor1 = geometry1.isSensor();

                        if (isCargoCollision)
                        {
                            // A cargo listener drops contacts touching any of its excluded shapes,
                            // with no callback.
                            for (var i = 0; i < cargoListener.ExcludedShapes.Count; i++)
                            {
                                if (contactInfo.getGeometryPair().contains(cargoListener.ExcludedShapes[i]
                                    .GetComponent<AGXUnity.Collide.Shape>().NativeGeometry))
                                {
                                    //if the object that is coliding is inside the excluded items just return and
                                    //tell it to ignore it
                                    return true;
                                }
                            }
                        }

                        // The single bars evaluate every operand but give the usual result. A
                        // relative speed of 0.005 with no sensor skips the callback; 0.02 invokes
                        // it.
                        if(relativeVelocityLength > _collisionMinSpeed | isSensor0 | isSensor1)
                            keepContactPolicy = callbacksDictionary[componentRigidbody.getUuid().hash()].Callback.Invoke(t, firstGameObject, secondGameObject, contactInfo, tagsMatched);
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Replaces any earlier callback for the body in the given dictionary. A body already in
        /// the shared map, including one registered in the other dictionary, logs errors before its
        /// mapping is overwritten.
        /// </summary>
        private void RegisterToDictionary(ICollisionable collisionable, Func<double, GameObject, GameObject, agxCollide.GeometryContact, Tags[], agxSDK.ContactEventListener.KeepContactPolicy> callback, IDictionary<uint, CollisionCallbackInfo> callbackInfos)
        {
            var rigidBody = collisionable.Rigidbody.Native;
            var uid = rigidBody.getUuid().hash();

            callbackInfos[uid] = new CollisionCallbackInfo
            (
                collisionable: collisionable,
                callback: callback
            );
            if (_registeredListenersFromRigidbodies.ContainsKey(uid))
            {
                Debug.LogError(GetType() + " uid already exists!!! (" + uid + ") This should NOT happen... EVER...");
                Debug.LogError(GetType() + " rb: " + rigidBody.getName());
                Debug.LogError(GetType() + " prev rb: " + _registeredListenersFromRigidbodies[uid].Rigidbody.Native.getName());
            }
            _registeredListenersFromRigidbodies[uid] = collisionable;
        }

        private void HandleOnSimulationReady()
        {
            _orchestrator.OnLoadComplete -= HandleOnSimulationReady;
            _canStartToListen = true;
            if(_agxCollisionListener!=null)
                _agxCollisionListener.CanInvokeCallback = true;
        }

        /// <summary>
        /// Null rigid bodies or dictionaries end the call without change; the shared listener map
        /// is not touched.
        /// </summary>
        private static void UnRegisterFromDictionary(ICollisionable collisionable, IDictionary<uint, CollisionCallbackInfo> collisionablesDict)
        {
            if (collisionable.Rigidbody == null) return;
            var rigidBody = collisionable.Rigidbody.Native;
            if (rigidBody == null) return;
            var dictionary = collisionablesDict;
            if (dictionary == null)
                return;
            dictionary.RemoveWithCheck(rigidBody.getUuid().hash());
        }

        #endregion
    }
}
