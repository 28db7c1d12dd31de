using AGXUnity.Collide;
using agxCollide;
using agxSDK;
using UnityEngine;
using Zenject;
using TellaDor.Services.Algoryx;

namespace VehicleDynamics.AGX
{
    public abstract class BaseAlgoryxImpactListener : Collisionable
    {
        /// <summary>
        /// These shapes are assigned in the inspector; their geometries are cached on the first
        /// read and never rebuilt, so later changes to _shapes are ignored.
        /// </summary>
        [SerializeField] private AGXUnity.Collide.Shape[] _shapes;

        public override Geometry[] NativeGeometries
        {
            get
            {
                if (_nativeGeometries == null)
                {
                    _nativeGeometries = new Geometry[_shapes.Length];

                    for (var i = 0; i < _shapes.Length; i++)
                    {
                        _nativeGeometries[i] = _shapes[i].NativeGeometry;
                    }
                }

                return _nativeGeometries;
            }
        }

        protected IAlgoryxCollisionsService CollisionsService;

        /// <summary>
        /// The service is optional; without it no listeners are registered and Initialize reports
        /// failure.
        /// </summary>
        [Inject]
        void Construct([InjectOptionalAttribute] IAlgoryxCollisionsService collisionsService)
        {
            CollisionsService = collisionsService;
        }

        protected override bool Initialize()
        {
            // Rigidbody is assigned before the service check, so it is set even when
            // initialization fails.
            Rigidbody = GetComponent<AGXUnity.RigidBody>();
            if (CollisionsService == null)
                return false;
            RegisterListeners();
            return base.Initialize();
        }

        protected void RegisterListeners()
        {
            // Activate the callback in case the mask ContactMask.ENTER is requested by the user.
            if (((int)ContactMask.ENTER & (int)ActivationMask) > 0)
                CollisionsService.AddEnterListener(this, DoEnterPolicy);

            // Activate the callback in case the mask ContactMask.EXIT is requested by the user.
            if (((int)ContactMask.EXIT & (int)ActivationMask) > 0)
                CollisionsService.AddExitListener(this, DoExitPolicy);

            // Activate the callback in case the mask ContactMask.STAY is requested by the user.
            if (((int)ContactMask.STAY & (int)ActivationMask) > 0)
                CollisionsService.AddStayListener(this, DoStayPolicy);
        }

        /// <summary>
        /// By default stay and enter keep the contact, and exit returns false; subclasses override
        /// these to react to impacts.
        /// </summary>
        protected virtual ContactEventListener.KeepContactPolicy DoStayPolicy(double arg1, GameObject gameObject1, GameObject gameObject2, GeometryContact arg2, Tags[] tags)
        {
            return ContactEventListener.KeepContactPolicy.KEEP_CONTACT;
        }

        protected virtual bool DoExitPolicy(double t, GameObject gameObject1, GameObject gameObject2, GeometryPair geometryPair)
        {
            return false;
        }

        protected virtual ContactEventListener.KeepContactPolicy DoEnterPolicy(
            double t, GameObject gameObject1, GameObject gameObject2, GeometryContact geometryContact, Tags[] tags)
        {
            return ContactEventListener.KeepContactPolicy.KEEP_CONTACT;
        }

        protected override void OnDisable()
        {
            // Listeners are removed with the same mask bits used to add them, so changing
            // ActivationMask while enabled can leave a listener registered.
            if (CollisionsService == null)
                return;

            // Deactivate the callback in case the mask ContactMask.ENTER is requested by the user.
            if (((int)ContactMask.ENTER & (int) ActivationMask) > 0)
                CollisionsService.RemoveEnterListener(this);

            // Deactivate the callback in case the mask ContactMask.EXIT is requested by the user.
            if (((int)ContactMask.EXIT & (int) ActivationMask) > 0)
                CollisionsService.RemoveExitListener(this);

            // Deactivate the callback in case the mask ContactMask.STAY is requested by the user.
            if (((int)ContactMask.STAY & (int) ActivationMask) > 0)
                CollisionsService.RemoveStayListener(this);

            base.OnDisable();
        }
    }
}
