using System;
using TellaDor.Services.VR;
using Zenject;
using UnityEngine;

namespace TellaDor.Services
{
	public class LogicCameraFactory : IFactory<LogicCameraSetting, CamParams, ILogicCamera>
	{
		private readonly DiContainer _container;
		private readonly GameObject _logicCameraTemplate;
		private readonly IGlobalVRService _vrService;

		public LogicCameraFactory (DiContainer container, GameObject logicCameraTemplate, IGlobalVRService vrService)
		{
			_container = container;
			_logicCameraTemplate = logicCameraTemplate;
			_vrService = vrService;
		}

		public ILogicCamera Create(LogicCameraSetting param, CamParams camParams)
		{
			// Each logic camera gets its own sub-container so the setting, VR flag and CamParams
			// bound below stay private to this instance.
			var newContainer = _container.CreateSubContainer ();
			// A null setting is left unbound; the name below then falls back to the template's
			// name.
			if (param != null)
				newContainer.BindInstance<LogicCameraSetting> (param);

			// Bound as a bare bool, so any bool injected inside this prefab receives the VR flag.
			newContainer.BindInstance<bool>(_vrService.IsVR());
			newContainer.BindInstance<CamParams>(camParams).WithId("CamParams");

			// The bindings must exist before instantiation, since Awake on the prefab's components
			// reads them.
			GameObject logicCamGO = newContainer.InstantiatePrefab(_logicCameraTemplate);

			// Some components are initialized on Awake and require the previous BindIntance() used.
			// Because of that we need to call InjectFsmActions() only when we already have the BindIntances
			logicCamGO.GetComponent<FsmInjector> ().InjectFsmActions ();

			logicCamGO.name = "LogicCamera [" + (param != null? param.Id.Trim(): _logicCameraTemplate.name) + "]";
			return logicCamGO.GetComponent<ILogicCamera> ();
		}
	}
}
