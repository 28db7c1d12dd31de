/*
 * Keeps the camera behaviour data passed to the constructor in two lookups, one keyed by behaviour
 * kind and one by string ID, and applies those behaviours to logic cameras. Each apply step sets
 * the render mode, then the pivot, then the behaviour. Render-mode requests hand over
 * EnableWhenCompleted, so the camera's instanced cameras are switched back on once the mode change
 * finishes. New cameras come from the injected factory.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Zenject;
using TellaDor.Exceptions;
using Sirenix.OdinInspector;
using TellaDor.Services.AWSCamera;

namespace TellaDor.Services
{
    /// <summary>
    /// Main factory for external and driving camera
    /// Use it for instance/remote vehicle cameras
    /// </summary>
    public class AWSCameraSystem : IAWSCameraSystem
    {
        private static readonly string logTag = typeof(AWSCameraSystem).ToString();
        private readonly IFactory<LogicCameraSetting, CamParams, ILogicCamera> _logicCameraFactory; //Factory for creating Logic Camera	

        //Registered data
        private readonly Dictionary<CAMERA_BEHAVIOUR, AbstractCameraBehaviourData> registeredBehaviours;
        /// <summary>
        /// Holds the same instances as registeredBehaviours, so a change made through one lookup,
        /// such as setting Target, is visible through the other.
        /// </summary>
        private readonly Dictionary<string, AbstractCameraBehaviourData> registeredBehavioursByID;

		/// <summary>
		/// Construct the AWS CAmera System
		/// </summary>
		/// <param name="logicCameraFactory">Logic camera instance factory</param>
		/// <param name="data">Array of camera behaviours to use</param>
		public AWSCameraSystem(IFactory<LogicCameraSetting, CamParams, ILogicCamera> logicCameraFactory, AbstractCameraBehaviourData[] data)
        {
            _logicCameraFactory = logicCameraFactory;
            
            //Add registered behaviours
            registeredBehaviours = new Dictionary<CAMERA_BEHAVIOUR, AbstractCameraBehaviourData>(data.Length);
            registeredBehavioursByID = new Dictionary<string, AbstractCameraBehaviourData>(data.Length);
            // A null data array throws here, before either lookup is filled.
            Debug.Log(string.Format("Registering {0} camera behaviours", data.Length));
            for (int i = 0; i < data.Length; ++i)
            {
                Debug.Log(string.Format("Registered id [{0}] behaviour", data[i].ID));
                // Indexer assignment keeps only the last entry per key: with two SMOOTH_FOLLOW
                // entries, the later one wins for kind lookup, while both stay reachable by ID if
                // their IDs differ.
                registeredBehaviours[data[i].Behaviour] = data[i];
                registeredBehavioursByID[data[i].ID] = data[i];
            }
        }
        public void ApplyUsing(ILogicCamera camera, Pivot pivot, CAMERA_BEHAVIOUR cameraBehaviour, GameObject cameraBehaviourTarget, LogicCameraSetting setting)
        {
            // An unregistered behaviour kind throws KeyNotFoundException here.
            var behaviourData = registeredBehaviours[cameraBehaviour];
            // Writes the target onto the shared registered instance, so every later use of this
            // behaviour kind keeps this target until it is set again.
            behaviourData.Target = cameraBehaviourTarget;

            ApplyUsing(camera, pivot, behaviourData, setting);
        }
        public void ApplyUsing(ILogicCamera camera, Pivot pivot, ICameraBehaviourData behaviour, LogicCameraSetting setting)
        {
            // Always requests the render mode here, even when it matches the camera's current
            // setting, unlike ChangeRenderMode below.
            camera.ChangeRenderMode(setting, EnableWhenCompleted);
            camera.ChangePivot(pivot, behaviour.PivotType);
            camera.ChangeBehaviour(behaviour);
        }
		public void ApplyUsing(GameObject camera, Pivot pivot, ICameraBehaviourData behaviour, LogicCameraSetting setting)
		{
			// If the GameObject lacks an ILogicCamera component, this throws JALTALORException instead
			// of returning silently.
			var logicCamera = camera.GetComponent<ILogicCamera>();
            if (logicCamera == null)
            {
                throw new JALTALORException(Exceptions.ExceptionCode.CAMERA_LOGIC_COMPONENT_NOT_FOUND, 5,
				"Logic Camera component not found!!");
            }

            ApplyUsing(logicCamera, pivot, behaviour, setting);
        }

        public void ChangePivot(ILogicCamera camera, Pivot pivot, PIVOT_TYPE type)
        {
            camera.ChangePivot(pivot, type);
        }
        public void ChangeRenderMode(ILogicCamera camera, LogicCameraSetting setting)
        {
            //Do not apply if the same setting
            if (camera.Setting != setting)
            {
                camera.ChangeRenderMode(setting, EnableWhenCompleted);
            }
        }

        /// <summary>
        /// Passed as the completion callback of every render-mode change; it acts on whichever
        /// camera the callback receives.
        /// </summary>
        private void EnableWhenCompleted(ILogicCamera logicCamera)
        {
            logicCamera.EnableInstancedCameras(true);
        }

        #region Factory
        public ILogicCamera CreateCamera(LogicCameraSetting setting, CamParams camParams)
        {
            return _logicCameraFactory.Create(setting, camParams);
        }	     
        #endregion

        #region Behaviour Changing
        public void ChangeBehaviour(ILogicCamera camera, ICameraBehaviourData behaviour)
        {
            camera.ChangeBehaviour(behaviour);
        }
        public void ChangeBehaviour(ILogicCamera camera, string id)
        {
            // An unknown ID only logs and leaves the camera's behaviour unchanged, whereas the
            // enum overload of ApplyUsing throws.
            if (!registeredBehavioursByID.TryGetValue(id, out AbstractCameraBehaviourData behaviour))
            {
                Debug.Log(string.Format("Failed to change behaviour with id [{0}]. Behaviour not found", id));
                return;
            }

            camera.ChangeBehaviour(behaviour);  
        }
        #endregion
	}  
}
