/*
 * Minimal ILogicCamera component that only takes an input service through Zenject method
 * injection. Every interface operation has an empty body, and nothing assigns the camera arrays,
 * setting, behaviour or perception controller, so they keep their default nulls.
 */
using System;
using UnityEngine;
using TellaDor.Services.AWSCamera;
using Zenject;

namespace TellaDor.Services
{
	public class SimpleLogicCamera : MonoBehaviour, ILogicCamera
	{
		public GameObject CameraGameObject { get; private set; }
		public LogicCameraSetting Setting  { get; private set; }
		public Camera[] EnvironmentCameras { get; private set; }
		public Camera[] EffectsCameras     { get; private set; }
		public Camera[] GlobalCameras      { get; private set; }
		public Camera[] VehicleCameras     { get; private set; }
		public ICameraBehaviourData CurrentBehaviour { get; private set; }
		public bool EnableFreeCameraInputEvents { get; set; }
		public bool EnableBehaviourUpdates { get; set; }
		
		private IInputService _inputService;
		
		[Inject]
		private void Construct(IInputService inputService)
		{
			this._inputService = inputService;
		}

		/// <summary>
		/// A getter-only auto-property with no initializer, so it is always null here.
		/// </summary>
		public global::Perception.ICameraPerceptionController PerceptionController { get; }

		public void ChangeBehaviour(ICameraBehaviourData behaviour) {}
		public void ChangePivot(Pivot pivot, PIVOT_TYPE type) {}
		/// <summary>
		/// The completion callback is never invoked.
		/// </summary>
		public void ChangeRenderMode(LogicCameraSetting setting, Action<ILogicCamera> changeRenderModeCompleteAction) {}

		public void EnableInstancedCameras(bool enable) {}
		public void ApplyBreathalyerLevel(BreathalyzerLevel level) {}
		public void ApplyTirednessLevel(TirednessLevel level) {}
		public void ApplyNextBreathalyerLevel(bool nextLevel) {}
		public void ApplyNextTirednessLevel(bool nextLevel) {}

	}
}
